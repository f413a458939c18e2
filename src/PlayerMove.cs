using UnityEngine;

/// <summary>
/// Studio platformer control for the player scriptable: runs left and right and jumps, from the
/// arrow keys and Space or from the three on-screen buttons. It drives the Rigidbody, and plays the
/// jump and land sounds.
/// </summary>
public class PlayerMove : MonoBehaviour
{
	public float moveSpeed = 5.0f;
	public float jumpSpeed = 8.0f;

	public AudioClip jumpSound;
	public AudioClip landSound;
	public Animator animator;

	public UIWidget jumpButton;
	public UIWidget leftButton;
	public UIWidget rightButton;

	private bool mLeftHeld;
	private bool mRightHeld;
	private bool mJumpRequested;
	private bool mWasGrounded = true;

	private Rigidbody mBody;
	private CSScriptableController mController;

	/// <summary>
	/// The buttons are assigned right after AddComponent, so they are hooked up here, not in Awake.
	/// </summary>
	void Start()
	{
		mBody = GetComponent<Rigidbody>();
		mController = GetComponent<CSScriptableController>();

		if (leftButton != null)
		{
			UIEventListener.Get(leftButton.gameObject).onPress += OnLeftPress;
		}
		if (rightButton != null)
		{
			UIEventListener.Get(rightButton.gameObject).onPress += OnRightPress;
		}
		if (jumpButton != null)
		{
			UIEventListener.Get(jumpButton.gameObject).onPress += OnJumpPress;
		}
	}

	void OnDestroy()
	{
		if (leftButton != null)
		{
			UIEventListener.Get(leftButton.gameObject).onPress -= OnLeftPress;
		}
		if (rightButton != null)
		{
			UIEventListener.Get(rightButton.gameObject).onPress -= OnRightPress;
		}
		if (jumpButton != null)
		{
			UIEventListener.Get(jumpButton.gameObject).onPress -= OnJumpPress;
		}
	}

	void OnLeftPress(GameObject button, bool pressed)
	{
		mLeftHeld = pressed;
	}

	void OnRightPress(GameObject button, bool pressed)
	{
		mRightHeld = pressed;
	}

	void OnJumpPress(GameObject button, bool pressed)
	{
		if (pressed)
		{
			mJumpRequested = true;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			mJumpRequested = true;
		}
	}

	void FixedUpdate()
	{
		if (mBody == null || mBody.isKinematic)
		{
			return;
		}

		// The arrow keys or the buttons; left and right together cancel out.
		float direction = 0.0f;
		if (mLeftHeld || Input.GetKey(KeyCode.LeftArrow))
		{
			direction -= 1.0f;
		}
		if (mRightHeld || Input.GetKey(KeyCode.RightArrow))
		{
			direction += 1.0f;
		}

		Vector3 velocity = mBody.velocity;
		velocity.x = direction * moveSpeed;

		// Face the way the player runs.
		if (direction != 0.0f)
		{
			transform.rotation = Quaternion.LookRotation(new Vector3(direction, 0.0f, 0.0f));
		}

		// Landing is touching ground again while not rising, so the step that leaves the ground
		// after a jump does not count.
		bool grounded = mController.IsGrounded();
		if (grounded && !mWasGrounded && velocity.y <= 0.0f && landSound != null)
		{
			AudioSource.PlayClipAtPoint(landSound, transform.position);
		}

		// A jump is taken only from the ground; one asked for in the air is dropped.
		if (mJumpRequested && grounded)
		{
			velocity.y = jumpSpeed;
			grounded = false;
			if (jumpSound != null)
			{
				AudioSource.PlayClipAtPoint(jumpSound, transform.position);
			}
			if (animator != null)
			{
				animator.SetTrigger("jump");
			}
		}
		mJumpRequested = false;
		mWasGrounded = grounded;

		mBody.velocity = velocity;
	}
}

/*
 * Shows health as a row of heart icons: SetMaxHealth rebuilds one heart per health point and
 * SetCurrentHealth marks each heart full or empty. GetTargetPosAtHealth returns a chosen heart's
 * world position.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSPlayerHealthUI : MonoBehaviour 
{
	[HideInInspector]
	private List<GameObject> mHearts;

	public static string HeartPrefabName = "Studio/GUI/PlayerHealthIconPrefab";

	private static string SpriteHeartFull = "FSHeartFull";
	private static string SpriteHeartEmpty = "FSHeartEmpty";
	private static string SpriteHeartBroken = "FSHeartBroken";

	private void ClearHearts()
	{
		for (int i = 0, listCount = mHearts.Count; i < listCount; ++i)
		{
			GameObject heartObj = mHearts[i];
			Object.Destroy(heartObj);
		}

		mHearts = new List<GameObject>();
	}

	public void SetMaxHealth(int healthAmt)
	{
		ClearHearts();
		
		for (int i = 0; i < healthAmt; ++i)
		{
			GameObject heart = Instantiate(Resources.Load(HeartPrefabName)) as GameObject;
			heart.transform.parent = this.gameObject.transform;
			heart.transform.localScale = new Vector3(1f, 1f, 1f);

			// Hearts sit 0.21 world units apart, starting at this object's position, so the third
			// heart is 0.42 to the right.
			float xOffset = i * 0.21f;
			Vector3 newPos = new Vector3(transform.position.x + xOffset,
			                             transform.position.y, 
			                             0);

			heart.transform.position = newPos;
			mHearts.Add(heart);
		}
	}

	public void SetCurrentHealth(int healthAmt)
	{
		for (int i = 0, listCount = mHearts.Count; i < listCount; ++i)
		{
			GameObject heartObj = mHearts[i];
			UISprite heartSprite = heartObj.GetComponent<UISprite>();
			// With five hearts and health 3, hearts 0 to 2 show full and hearts 3 to 4 show empty.
			bool lessThanOurHealth = (i < healthAmt);
			heartSprite.spriteName = lessThanOurHealth ? SpriteHeartFull : SpriteHeartEmpty;
		}
	}

	public Vector3 GetTargetPosAtHealth(int healthAmt)
	{
		// healthAmt is one-based and must be between 1 and the heart count.
		GameObject heartObj = mHearts[healthAmt-1];
		return (heartObj.transform.position);
	}

	void Awake()
	{
		mHearts = new List<GameObject>();
	}

}

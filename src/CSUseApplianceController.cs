/*
 * Moves a character through a fetch-and-cook sequence: walk to the fridge, pause while its door
 * opens, walk to an appliance, put the model's ingredient in and cook it. StartExecution sets the
 * first destination and the WalkToFridge state. Each Execute call moves the character only while
 * the model is in a walking state. Arrival hands control to a coroutine on the view, which
 * advances the state and the destination. Cook places the resulting food and sets the flag that
 * IsDone reports. If the appliance object is missing, the command ends at once after a confused
 * animation.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CSUseApplianceController : CSCommandController
{
	/// <summary>
	/// Scene object looked up by this name in StartExecution; it must carry a CSFridgeView, which
	/// supplies the first destination and the door calls.
	/// </summary>
	private static string FRIDGE_GAME_OBJECT = "Fridge";

	public override CSExecutableModel model {
		get {
			return mModel;
		}
	}
	
	/// <summary>
	/// Largest velocity change, in either direction along x, applied in one walking step.
	/// </summary>
	protected const float MAX_VELOCITY = 0.4f;
	protected string mApplianceGameObjectName;
	protected Vector3 mDestination;
	protected bool mIsDone;
	protected CSKitchenApplianceView appliance; // Inited in Start, controllers don't have Awake or Start
	protected GameObject fridge;
	protected CSUseApplianceModel mModel;
	
	protected float mRotateSpeed = 10f;
	/// <summary>
	/// Arrival tolerance along x, in world units, checked against the predicted next position.
	/// </summary>
	protected float mArrivalRadius = 0.05f;
	/// <summary>
	/// Seconds GetPercentDone measures against; progress reaches 1 after 4 seconds whether or not
	/// cooking has finished.
	/// </summary>
	private float mAnimTime = 4.0f;
	
	public CSUseApplianceController(CSUseApplianceModel model, CSScriptableView view, CSEventLinkController eventLinkController) 
		: base(model, view, eventLinkController)
	{
		mModel = model;
	}

	public override void StartExecution ()
	{
		base.StartExecution ();
		
		fridge = GameObject.Find(FRIDGE_GAME_OBJECT);

		GameObject obj = GameObject.Find(mApplianceGameObjectName);
		// Setting mIsDone here makes IsDone end the command right away, so Execute never walks
		// because the state is never moved to a walking one.
		if (obj == null) 
		{
			// fail silently for levels that have no appliance
			mScriptableView.animator.SetTrigger("confused");
			mIsDone = true;
			return;
		}
		appliance = obj.GetComponent<CSKitchenApplianceView>();

		mModel.currentState = CSUseApplianceModel.CookingState.Idle;
	
		CSFridgeView fridgeView = fridge.GetComponent<CSFridgeView>();
		mDestination = fridgeView.fooPositioning.transform.position;
		// Switching to WalkToFridge is what lets Execute start calling WalkToDestination.
		mModel.currentState = CSUseApplianceModel.CookingState.WalkToFridge;
	}
		
	private void WalkToDestination() {
		// Velocity is the remaining x gap clamped to ±0.4: destination 3.0 from 1.0 gives 0.4,
		// from 2.9 gives 0.1, and from 3.5 gives -0.4.
		float velocity = Mathf.Clamp(mDestination.x - mScriptableView.gameObject.transform.position.x, -MAX_VELOCITY, MAX_VELOCITY);
		Vector3 velocityVector = new Vector3(velocity, 0f, 0f);
		mScriptableView.GetComponent<Rigidbody>().AddForce(velocityVector, ForceMode.VelocityChange);
		
		// Only the y heading of the x-only velocity is kept, and Slerp turns the character part of
		// the way each call instead of snapping.
		Quaternion rot = Quaternion.LookRotation(velocityVector);
		float faceHeading = rot.eulerAngles.y;
		Quaternion finalRot = Quaternion.Euler(0f, faceHeading, 0f);
		mScriptableView.gameObject.transform.localRotation = Quaternion.Slerp(mScriptableView.gameObject.transform.localRotation, finalRot, Time.deltaTime * mRotateSpeed);
			
		// Arrival is judged on where the next step would land: position 2.9 plus velocity 0.1
		// against destination 3.0 gives distance 0, which is within 0.05.
		float distanceX = Mathf.Abs(mScriptableView.transform.position.x + velocity - mDestination.x);

		if (distanceX <= mArrivalRadius)
		{
			// Velocity is zeroed and x snapped so no leftover motion carries the character past
			// the target.
			mScriptableView.GetComponent<Rigidbody>().velocity = Vector3.zero;
			
			// snap to desired position
			Vector3 originalPos = mScriptableView.transform.position;
			mScriptableView.transform.position = new Vector3(mDestination.x, originalPos.y, originalPos.z);
			
			// Set new state based on whether you've been to fridge or app
			switch (mModel.currentState) {
			case CSUseApplianceModel.CookingState.WalkToFridge:
				// StartCoroutine runs WaitAtFridge until its first yield before the state changes.
				// AtFridge then stops Execute from walking until the coroutine sets
				// WalkToAppliance.
				mScriptableView.StartCoroutine(WaitAtFridge());
				mModel.currentState = CSUseApplianceModel.CookingState.AtFridge;
				break;
				
			case CSUseApplianceModel.CookingState.WalkToAppliance:
				// Turns the character toward the appliance while the ingredient goes in; the Cook
				// coroutine then takes over, and AtAppliance stops further walking.
				mScriptableView.transform.DORotate(new Vector3(0, -135, 0), .35f);
				appliance.AddIngredient(mModel.ingredient);
				
				mScriptableView.StartCoroutine(Cook());
				mModel.currentState = CSUseApplianceModel.CookingState.AtAppliance;
				break;
			}
		}
	}
	
	private IEnumerator WaitAtFridge()
	{
		// Both the door-open pause and the turn toward the fridge last half a second.
		float waitTime = 0.5f; 
		CSFridgeView fridgeView = fridge.GetComponent<CSFridgeView>();
		fridgeView.OpenDoor();
		mScriptableView.transform.DORotate(new Vector3(0, 56, 0), waitTime);
		yield return new WaitForSeconds(waitTime);

		Vector3 offset = new Vector3(.5f, 0f, 0f);
		// The next target sits 0.5 units to the right of the appliance on x. The state change at
		// the end of this coroutine restarts walking in Execute.
		mDestination = appliance.transform.position + offset;		
		fridgeView.CloseDoor();
		
		mModel.currentState = CSUseApplianceModel.CookingState.WalkToAppliance;
	}
	
	private IEnumerator Cook()
	{
		// One second of slam-dunk animation, then DoCook, then one more second of cooking, so the
		// result appears 2 seconds after arrival.
		float cookTime = 1f;
		mScriptableView.animator.SetTrigger("slamDunk");
		yield return new WaitForSeconds(1f);
		appliance.DoCook();
		yield return new WaitForSeconds(cookTime);
		Chapter5Base sceneController = CSFacade.Global.processor.scene as Chapter5Base;
		CSRecipeType matchingFood = sceneController.GetMatchingRecipe(appliance.ingredients, appliance.applianceType);
		GameObject newOrderPrefab = null;
		
		// A full recipe match wins. Otherwise a single ingredient that starts a valid recipe
		// yields no food, and the ingredients stay as they are. Any other mix becomes the garbage
		// order.
		if (matchingFood != null)
		{
			newOrderPrefab = matchingFood.prefab;
		}
		else if ((appliance.ingredients.Count == 1) && sceneController.GetIsPartialRecipe(appliance.ingredients[0], appliance.applianceType))
		{
			newOrderPrefab = null;
		}
		else
		{
			newOrderPrefab = sceneController.garbageOrderPrefab;
		}
		
		if (newOrderPrefab != null)
		{
			bool shouldTween = true;
			// Food already on the appliance is replaced in place, and the new food then appears at
			// full size without the scale-up tween.
			if (appliance.foodOrder)
			{
				GameObject.Destroy(appliance.foodOrder);				
				appliance.foodOrder = null;
				shouldTween = false;
			}
			
			GameObject food = GameObject.Instantiate<GameObject>(newOrderPrefab);
			
			food.transform.position = appliance.foodPlacement.position;
			// Setting the parent after the position keeps the food at the placement point while it
			// moves with the appliance.
			food.transform.parent = appliance.transform;
			appliance.foodOrder = food;
			if (shouldTween) {
				Vector3 foodScale = food.transform.localScale;
				food.transform.localScale = Vector3.zero;
				food.transform.DOScale(foodScale, .5f);
			}
			appliance.HideIngredients();

			GameObject smokeFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.GroundSmokeFxPrefab, true);
			Vector3 foodPos = food.transform.position;
			// The smoke is placed at the food, 0.2 lower on z.
			smokeFx.transform.position = new Vector3(foodPos.x, foodPos.y, foodPos.z - .2f);
		}
		
		// Reached on every path, including the partial-recipe case where no food is placed.
		mIsDone = true;
	}
	
	public override void Execute ()
	{
		// AtFridge and AtAppliance have no case, so Execute idles while the coroutines run.
		switch (mModel.currentState) {
		case CSUseApplianceModel.CookingState.Idle:
			break;
			
		case CSUseApplianceModel.CookingState.WalkToFridge:
		case CSUseApplianceModel.CookingState.WalkToAppliance:
			WalkToDestination();
			break;
		}
		
	}
	
	public override void Reset ()
	{
		base.Reset ();
		// Only the done flag is cleared; StartExecution sets the model's state again on the next
		// run.
		mIsDone = false;
	}
	
	public override bool IsDone ()
	{
		return mIsDone;
	}
	
	public override float GetPercentDone ()
	{
		// Elapsed sim time over 4 seconds, clamped to 0–1: 2 seconds in gives 0.5, and 6 seconds
		// in gives 1.
		return Mathf.Clamp01((CSProcessor.simTime - mStartTime)/mAnimTime);
	}
}

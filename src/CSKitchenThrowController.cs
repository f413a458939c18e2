/*
 * Kitchen chef command. It finds the nearest appliance and the nearest one holding a cooked food
 * order, and walks to the latter if the two differ. It then clears that appliance's ingredients,
 * plays the serve animation and throws the food along a ballistic arc to the target for the
 * matching recipe. mThrowing stays true through the walk, the throw and a 2.5 s pause after
 * OnFoodServed, and IsDone reports its inverse. If no appliance has food, the chef plays the
 * confused animation and finishes at once. The code relies on the processor's scene being a
 * Chapter5Base.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CSKitchenThrowController : CSCommandController {
	/// <summary>
	/// 4 × 0.1 = 0.4, the largest velocity change added per frame while walking.
	/// </summary>
	protected const float MAX_VELOCITY = 4 * 0.1f;
	private Chapter5Base sceneController;
	private bool mThrowing;

	private CSKitchenThrowModel mModel;

	protected float mRotateSpeed = 10;

	public float firingAngle = 45.0f;
	public float gravity = 19.2f;
	private float mAnimTime = 4f;
	
	public CSKitchenThrowController(CSKitchenThrowModel model, CSScriptableView view, CSEventLinkController eventLinkController): base(model, view, eventLinkController) {
		mModel = model;
	}

	public override CSExecutableModel model {
		get { return mModel; }
	}

	private CSKitchenApplianceView FindClosestAppliance(CSKitchenApplianceView[] appliances, bool requireCookedFood) {
		Vector3 pos = mScriptableView.transform.position;

		CSKitchenApplianceView closestAppliance = null;
		float minDist = float.PositiveInfinity;
		foreach (CSKitchenApplianceView appliance in appliances) {
			float dist = Vector3.Distance(appliance.transform.position, pos);
			// Ties go to the later appliance because of <=. With requireCookedFood, only
			// appliances whose foodOrder is set compete, and an empty array yields null.
			if (dist <= minDist) {
				if (requireCookedFood) {
					if (appliance.foodOrder != null) {
						closestAppliance = appliance;
						minDist = dist;
					}
				}
				else {
					closestAppliance = appliance;
					minDist = dist;
				}
			}
		}

		return closestAppliance;
	}

	public override void StartExecution() {
		base.StartExecution();
		mThrowing = true;

		sceneController = CSFacade.Global.processor.scene as Chapter5Base;

		// Find the closest appliance
		mModel.currentAppliance = FindClosestAppliance(sceneController.appliances, false);

		// Find the closest appliance with cooked food
		CSKitchenApplianceView closestApplianceWithFood = FindClosestAppliance(sceneController.appliances, true);

		if (closestApplianceWithFood == null) {
			// Can't find any cooked food, so end throw.
			mScriptableView.animator.SetTrigger("confused");
			mThrowing = false;
		}
		else {
			if (mModel.currentAppliance != closestApplianceWithFood) {
				mScriptableView.StartCoroutine(WalkToAppliance(closestApplianceWithFood));
			}
			else {
				ArrivedAtAppliance(mModel.currentAppliance);
			}
		}
	}

	private void ArrivedAtAppliance(CSKitchenApplianceView appliance) {
		mScriptableView.transform.DORotate(new Vector3(0f, -135f, 0f), 0.5f);
		mModel.currentAppliance = appliance;
		
		// Find the order that corresponds to the appliance's ingredients.
		mModel.recipe = sceneController.GetMatchingRecipe(mModel.currentAppliance.ingredients, mModel.currentAppliance.applianceType);
		
		if (mModel.currentAppliance.foodOrder != null) {
			mModel.currentAppliance.ClearIngredients();
			mScriptableView.StartCoroutine(ThrowAndWait());
		}
		else {
			mScriptableView.animator.SetTrigger("confused");
			mThrowing = false;
		}
	}
	
	private IEnumerator WalkToAppliance(CSKitchenApplianceView appliance) {
		// The walk stops within 0.5 units of a point 0.25 to the right of the appliance, then
		// snaps exactly onto that point.
		float destinationXPos = appliance.transform.position.x + 0.25f;
		while (Mathf.Abs(mScriptableView.transform.position.x - destinationXPos) > 0.5f) {
			// The loop runs only while the chef is more than 0.5 away, so this clamp always yields
			// ±0.4 here.
			float xVel = Mathf.Clamp(destinationXPos - mScriptableView.gameObject.transform.position.x, -MAX_VELOCITY, MAX_VELOCITY);
			Vector3 velocity = new Vector3(xVel, 0, 0);

			mScriptableView.GetComponent<Rigidbody>().AddForce(velocity, ForceMode.VelocityChange);
			
			Quaternion rot = Quaternion.LookRotation(velocity);
			float faceHeading = rot.eulerAngles.y;
			Quaternion finalRot = Quaternion.Euler(0, faceHeading, 0);
			
			mScriptableView.gameObject.transform.localRotation = Quaternion.Slerp (mScriptableView.gameObject.transform.localRotation, finalRot, Time.deltaTime * mRotateSpeed);
			yield return null;
		}

		mScriptableView.GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		Vector3 chefPos = mScriptableView.transform.position;
		mScriptableView.transform.position = new Vector3(destinationXPos, chefPos.y, chefPos.z);
		
		ArrivedAtAppliance(appliance);
	}

	private IEnumerator ThrowAndWait() {
		mScriptableView.transform.DORotate(new Vector3(0f, -135f, 0f), 0.5f);

		GameObject firstCustomer = sceneController.GetFirstCustomer();
		if (firstCustomer != null) {
			firstCustomer.transform.DORotate(new Vector3(0f, 45f, 0f), 0.35f);
		}
		
		// Trigger the animation
		mScriptableView.animator.SetTrigger("serveFood");
		yield return new WaitForSeconds(1.65f);
		
		// The order is taken off the appliance before the flight, so a later throw no longer finds
		// it.
		GameObject projectile = mModel.currentAppliance.foodOrder;

		mModel.currentAppliance.foodOrder = null;
		
		Vector3 targetPos = sceneController.GetThrowTarget(mModel.recipe);
		
		float target_Distance = Vector3.Distance(projectile.transform.position, targetPos);

		// Follows from range = v² sin(2θ) / g, so v² = d·g / sin(2θ). With θ = 45°, g = 19.2 and d
		// = 4.8: v² = 92.16, v = 9.6, Vx = Vy ≈ 6.79, and flightDuration ≈ 4.8 / 6.79 ≈ 0.71 s.
		float velocitySquared = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

		// Extract the X  Y componenent of the velocity
		float Vx = Mathf.Sqrt(velocitySquared) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
		float Vy = Mathf.Sqrt(velocitySquared) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

		// Calculate flight time.
		float flightDuration = target_Distance / Vx;
		// Facing the target points local z at it, so the Translate below moves forward by Vx and
		// up by the falling vertical speed in the projectile's own space.
		projectile.transform.rotation = Quaternion.LookRotation(targetPos - projectile.transform.position);
		
		float elapse_time = 0;
			
		// Play a fun "Swoosh" sound!
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.Throw), mScriptableView.transform.position);
		
		while (elapse_time < flightDuration)
		{
			projectile.transform.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);
			
			elapse_time += Time.deltaTime;
			yield return null;
		}
		
		sceneController.OnFoodServed(mModel.recipe, mScriptableView.controller, projectile);
		
		yield return new WaitForSeconds(2.5f);
		mThrowing = false;
	}

	public override void Reset() {
		base.Reset();
		mThrowing = false;
	}

	
	public override bool IsDone() {
		return !mThrowing;
	}

	public override float GetPercentDone() {
		// Progress spreads over a fixed 4 s, whatever the length of the walk or the flight.
		return Mathf.Clamp01((CSProcessor.simTime - mStartTime)/mAnimTime);
	}
}

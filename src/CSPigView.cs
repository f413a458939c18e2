/*
 * Moves a pig to a piece of food and plays oink and eat sounds with a hit effect. It then removes
 * the food, turns, and walks back to where it stood at Start.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CSPigView : MonoBehaviour
{
	private bool mIsEating;
	private Vector3 mOriginalPos;
	private Vector3 mTargetPos;
	private GameObject mFoodObj;
	private float mSpeed = 4f;

	void Start()
	{
		mIsEating = false;
		// The home point EatFood returns to.
		mOriginalPos = transform.position;
	}

	private IEnumerator EatFood()
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.PigOink), transform.position);
		// Moves at mSpeed units per second each frame until within 0.05 of the target.
		while(Mathf.Abs(Vector3.Distance(transform.position, mTargetPos)) > 0.05f)
		{
			float step = mSpeed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, mTargetPos, step);
			yield return null;
		}
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.PigEat), transform.position);

		GameObject fightFx = CFX_SpawnSystem.GetNextObject(CSFacade.Global.fxSpawner.FightFxPrefabSmall, true);
		Vector3 foodPos = mFoodObj.transform.position;
		// The effect is placed 0.2 nearer on z than the food.
		fightFx.transform.position = new Vector3(foodPos.x, foodPos.y, foodPos.z - 0.2f);

		yield return new WaitForSeconds(1f);
		Destroy(mFoodObj);
		transform.DORotate(new Vector3(0, 90, 0), 0.35f);

		yield return new WaitForSeconds(1f);
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.PigOink), transform.position);
		while(Mathf.Abs(Vector3.Distance(transform.position, mOriginalPos)) > 0.05f)
		{
			float step = mSpeed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, mOriginalPos, step);
			yield return null;
		}
		transform.DORotate(new Vector3(0, -90, 0), 0.35f);

		yield return new WaitForSeconds(1f);
	}

	public void EatFood(GameObject obj)
	{
		mFoodObj = obj;
		Vector3 foodPos = mFoodObj.transform.position;
		// The pig stops 0.5 to the +x side of the food and keeps its own height. Example: food at
		// (2,0,5) with the pig at y 1 gives the target (2.5,1,5).
		mTargetPos = new Vector3(foodPos.x + 0.5f, transform.position.y, foodPos.z);
		StartCoroutine(EatFood());
	}

	/// <summary>
	/// Any click on the pig only plays an oink where it stands.
	/// </summary>
	private void OnClick()
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(CSFacade.Global.fxSpawner.PigOink), transform.position);
	}
}

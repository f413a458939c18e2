/*
 * Reacts to a click by reading the fooType from this object's CSFooModel, then per type either
 * toggles the sibling SandboxButton's alternate state or drives the first Animator found among the
 * children through a trigger or a bool.
 */
using UnityEngine;

public class CSLevelSelectFoo : MonoBehaviour
{
	private bool mCooking = false;

	void OnClick()
	{
		CSFooType fooType = GetComponent<CSFooModel>().fooType;
		switch (fooType)
		{
		case CSFooType.Ninja:
			CSSandboxBtn sandboxBtn = transform.parent.Find("SandboxButton").GetComponent<CSSandboxBtn>();
			sandboxBtn.ToggleAlternate();
			break;
		case CSFooType.Construction:
			GetComponentInChildren<Animator>().SetTrigger("boxing");
			break;
		case CSFooType.Police:
			GetComponentInChildren<Animator>().SetTrigger("danceTrigger");
			break;
		case CSFooType.Astronaut:
			Animator golfiAnim = GetComponentInChildren<Animator>();
			golfiAnim.transform.localRotation = Quaternion.identity; // Reset rotation
			golfiAnim.SetTrigger("golfing");
			break;
		case CSFooType.Chef:
			// Chef clicks alternate: the first one starts cooking, and the next resets any pending
			// start trigger and clears the cooking flag.
			if (mCooking)
			{
				GetComponentInChildren<Animator>().ResetTrigger("startCooking");
				GetComponentInChildren<Animator>().SetBool("cooking", false);
			}
			else
			{
				GetComponentInChildren<Animator>().SetTrigger("startCooking");
				GetComponentInChildren<Animator>().SetBool("cooking", true);
			}
			mCooking = !mCooking;
			break;

		}
	}
}

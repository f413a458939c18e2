/*
 * Shows a multiplication question and gives each answer button a distinct random wrong number,
 * then writes the true product onto one randomly chosen button. Only a press on that button
 * broadcasts the unlock message. A wrong press plays a sound and closes the gate through the base
 * popup's close path.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSParentalGate : CSPopupBase {

	public static string ParentalGateUnlock = "ParentalGateUnlock";

	public AudioClip WrongSfx;
	public GameObject[] AnswerButtons;
	public UILabel QuestionLabel;

	private int mCorrectIndex = -1;

	public override void Start()
	{
		RandomizeQuestion();
		base.Start();
	}

	private void RandomizeQuestion()
	{
		// Random.Range with ints excludes the maximum, so both factors are 3 to 9. Example: 4 and
		// 7 give "4 X 7 = ?" and answer 28.
		int n1 = Random.Range(3, 10);
		int n2 = Random.Range(3, 10);
		int answer = n1 * n2;
		QuestionLabel.text = n1.ToString() + " X " + n2.ToString() + " = ?";

		List<int> wrongAnswers = new List<int>();
		foreach(GameObject button in AnswerButtons)
		{
			UILabel label = button.transform.Find("Label").GetComponent<UILabel>();
			int wrong;
			// Draws from 0 to 98 until the number differs from the answer and from every earlier
			// wrong value.
			do
			{
				wrong = Random.Range(0, 99);
			} while(wrong == answer || wrongAnswers.Contains(wrong));
			wrongAnswers.Add(wrong);
			label.text = wrong.ToString();
		}

		// Overwrites one wrong label with the answer; the index is kept so CheckAnswer can compare
		// presses against it.
		mCorrectIndex = Random.Range(0, AnswerButtons.Length);
		GameObject correctButton = AnswerButtons[mCorrectIndex];
		UILabel correctLabel = correctButton.transform.Find("Label").GetComponent<UILabel>();
		correctLabel.text = answer.ToString();
	}

	public void CheckAnswer(int guessIndex)
	{
		if(guessIndex == mCorrectIndex)
		{
			CSAnalytics.SendEvent("ParentalGateOpen");
			Messenger.Broadcast(ParentalGateUnlock);
			Destroy(gameObject);
		}
		else
		{
			WrongCallback();
		}
	}

	private void WrongCallback()
	{
		// play sfx
		GetComponent<AudioSource>().PlayOneShot(WrongSfx);

		// close
		CloseButtonCallback();
	}

	public void Button0Pressed() {
		CheckAnswer(0);
	}
	public void Button1Pressed() {
		CheckAnswer(1);
	}
	public void Button2Pressed() {
		CheckAnswer(2);
	}
	public void Button3Pressed() {
		CheckAnswer(3);
	}
	public void Button4Pressed() {
		CheckAnswer(4);
	}
}

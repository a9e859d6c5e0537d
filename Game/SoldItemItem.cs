/*
 * Plays optional tween components forward from their start to show a sold-item effect, and on
 * request reverses them 0.5 seconds later; isForward decides whether a reverse gets scheduled.
 */
using UnityEngine;

public class SoldItemItem : MonoBehaviour
{
	public TweenColor uiTweenColor;
	public TweenPosition uiTweenPosition;
	public TweenScale uiTweenScale;
	public TweenRotation uiTweenRotation;
	public TweenAlpha uiTweenAlpha;

	/// <summary>
	/// Each tween is rewound first, so a repeated call restarts the effect; unassigned tweens are
	/// skipped.
	/// </summary>
	public void ForwardUITween() {

		Debug.Log("Sold");
		if (uiTweenColor != null) {
			uiTweenColor.ResetToBeginning();
			uiTweenColor.PlayForward();
		}
		if (uiTweenPosition != null) {
			uiTweenPosition.ResetToBeginning();
			uiTweenPosition.PlayForward();
		}
		if (uiTweenScale != null) {
			uiTweenScale.ResetToBeginning();
			uiTweenScale.PlayForward();
		}
		if (uiTweenRotation != null) {
			uiTweenRotation.ResetToBeginning();
			uiTweenRotation.PlayForward();
		}
		if (uiTweenAlpha != null) {
			uiTweenAlpha.ResetToBeginning();
			uiTweenAlpha.PlayForward();
		}

		isForward = true;
	}

	public bool isForward = true;
	/// <summary>
	/// A call while isForward is true schedules one reverse; the next call only sets the flag back,
	/// so every second call reverses nothing.
	/// </summary>
	public void PlayReverseUItween() {
		if (isForward) {
			isForward = false;
			// The method is looked up by its name, so renaming ReverseUITween breaks this call.
			Invoke("ReverseUITween", 0.5f);
		}
		else
			isForward = true;
	}

	public void ReverseUITween() {

		if (uiTweenColor != null) {
			uiTweenColor.PlayReverse();
		}
		if (uiTweenPosition != null) {
			uiTweenPosition.PlayReverse();
		}
		if (uiTweenScale != null) {
			uiTweenScale.PlayReverse();
		}
		if (uiTweenRotation != null) {
			uiTweenRotation.PlayReverse();
		}
		if (uiTweenAlpha != null) {
			uiTweenAlpha.PlayReverse();
		}
	}

	public void HideUITween() {
		gameObject.SetActive(false);
	}
}

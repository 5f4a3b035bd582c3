/*
 * Base for each mini-game. A subclass starts a countdown with CountDown and must let base Update
 * run, which ticks the timer and refreshes the label; subclasses supply pause, resume and revive.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
public abstract class Game : MonoBehaviour
{
	[SerializeField]
	private float countDownDuration = 3f;
	[SerializeField]
	private UILabel countDownLabel;

	private float countDownTimeRemaining;

	public bool countingDown {
		get {
			return (countDownTimeRemaining > 0f);
		}
	}

	protected virtual void Update() {
		if (countingDown) {
			countDownTimeRemaining -= Time.deltaTime;
			UpdateCountDownLabel();
		}
	}

	protected void CountDown() {
		countDownTimeRemaining = countDownDuration;
		countDownLabel.enabled = true;
	}

	private void UpdateCountDownLabel() {
		if (countingDown) {
			// Shows the whole seconds left, rounded up: 2.3 left shows "3" and 0.4 shows "1". The
			// label is hidden on the frame the timer drops to zero or below.
			countDownLabel.text = string.Format("{0:n0}", (int)countDownTimeRemaining + 1);
		} else {
			countDownLabel.enabled = false;
		}
	}

	public abstract void Pause();
	public abstract void Resume();
	public abstract void OnRevive();

}

}

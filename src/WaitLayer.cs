using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Counts the operations the player must wait for (purchases, restores). While the count is above
/// 0 the overlay shows and touches are off; the last decrement turns them back on.
/// </summary>
public class WaitLayer : MonoBehaviour {
	public GameObject overlay;

	int waitingCount;

	public void IncrementWaiting() {
		waitingCount++;
		if (waitingCount == 1) {
			SetWaiting(true);
		}
	}

	/// <summary>
	/// An unmatched decrement is ignored, so the count never drops below 0.
	/// </summary>
	public void DecrementWaiting() {
		if (waitingCount == 0) {
			return;
		}
		waitingCount--;
		if (waitingCount == 0) {
			SetWaiting(false);
		}
	}

	void SetWaiting(bool waiting) {
		EasyTouch.SetEnabled(!waiting);
		if (overlay != null) {
			overlay.SetActive(waiting);
		}
	}
}

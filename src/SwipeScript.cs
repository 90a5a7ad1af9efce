using UnityEngine;

/// <summary>
/// Touch input for the hero, as HowToScreen teaches: tap fires, swipe up jumps (jets when
/// airborne), swipe down lands, hold raises the shield until release, swipe right dashes until
/// release (held longer, dashes longer). One gesture per touch. HeroControl disables this at
/// death, and a disabled script gets no Update.
/// </summary>
public class SwipeScript : MonoBehaviour {

	public float SwipeDistance = 50f; // pixels a touch must travel to be a swipe
	public float HoldTime = 0.2f; // seconds a touch must stay (without swiping) to be a hold

	HeroControl heroControlRef;
	bool touching;
	bool gestureDone;
	bool shielding;
	bool dashing;
	Vector2 startPos;
	float startTime;

	void Start () {
		heroControlRef = GetComponent<HeroControl> ();
	}

	void Update () {
		// While paused the touches belong to the pause menu.
		if (Input.touchCount == 0 || Time.timeScale == 0) {
			return;
		}
		Touch touch = Input.GetTouch (0);
		switch (touch.phase) {
		case TouchPhase.Began:
			touching = true;
			gestureDone = false;
			startPos = touch.position;
			startTime = Time.time;
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (touching && !gestureDone && !CheckSwipe (touch) && Time.time - startTime >= HoldTime) {
				gestureDone = true;
				shielding = true;
				heroControlRef.HeroActivateShield (true);
			}
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if (!touching) {
				break;
			}
			// A quick flick may only show its move here; anything else short is a tap.
			if (!gestureDone && !CheckSwipe (touch)) {
				heroControlRef.HeroFire ();
			}
			Release ();
			break;
		}
	}

	bool CheckSwipe (Touch touch) {
		Vector2 move = touch.position - startPos;
		if (move.magnitude < SwipeDistance) {
			return false;
		}
		gestureDone = true;
		if (Mathf.Abs (move.y) >= Mathf.Abs (move.x)) {
			if (move.y > 0) {
				heroControlRef.HeroJump ();
			} else {
				heroControlRef.HeroStomp ();
			}
		} else if (move.x > 0) {
			dashing = true;
			heroControlRef.HeroDash ();
		}
		return true;
	}

	void Release () {
		if (shielding) {
			heroControlRef.HeroActivateShield (false);
		}
		// Only a dash still running is ended: no fuel means none started, and HeroControl ends
		// one itself when the fuel runs out (the same guard as its Update).
		if (dashing && !heroControlRef.CanDash && heroControlRef.CanDashOff) {
			heroControlRef.HeroDashOff ();
		}
		touching = false;
		shielding = false;
		dashing = false;
	}
}

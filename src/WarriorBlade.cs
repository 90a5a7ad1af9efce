/*
 * Gives the blade a looping idle bob between two local positions, 0.5 s each way. Slash and
 * ShieldActivate snap it to a fixed pose and pause the bob. Each action runs under its own
 * coroutine tag, so a new call replaces a pending one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MovementEffects;

public class WarriorBlade : MonoBehaviour {
	private Sequence bladeMoveSequence;

	void Start() {
		bladeMoveSequence = DOTween.Sequence().SetLoops(-1);
		bladeMoveSequence.Append(transform.DOLocalMove(new Vector3(0.33f, 0.045f, -0.01f), 0.5f)).SetEase(Ease.Linear)
			.Append(transform.DOLocalMove(new Vector3(0.00f, -0.06f, -0.01f), 0.5f)).SetEase(Ease.Linear);
	}

	public void Slash() {
		// Killing the tagged coroutine first means repeated slashes restart the 0.3 s hold instead
		// of stacking.
		Timing.KillCoroutines("SlashCoroutines");
		Timing.RunCoroutine(IESlash().CancelWith(this.gameObject), "SlashCoroutines");
	}

	public void ShieldActivate() {
		Timing.KillCoroutines("ShieldCoroutines");
		Timing.RunCoroutine(IEShieldActivate().CancelWith(this.gameObject), "ShieldCoroutines");
	}
	IEnumerator<float> IEShieldActivate() {
		gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.03f);
		gameObject.transform.localEulerAngles = Vector3.zero;
		// The bob stays paused after the shield pose; only a later Slash restarts it.
		bladeMoveSequence.Pause();
		yield return Timing.WaitForSeconds(0.2f);
		yield return 0f;
	}
	IEnumerator<float> IESlash() {
		gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.03f);
		gameObject.transform.localEulerAngles = Vector3.zero;
		bladeMoveSequence.Pause();
		yield return Timing.WaitForSeconds(0.3f);
		// Restart resumes the bob from its first step, not from where it paused.
		bladeMoveSequence.Restart();
	}
}

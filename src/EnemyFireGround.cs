/*
 * A spinning ground fire. Its animator starts at a random phase, a looping tween turns it, and it
 * is recycled after 6 seconds. Touching a platform or the hero spawns Particle and destroys the
 * object instead.
 */
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class EnemyFireGround : MonoBehaviour
{
	private Animator thisAnimator;

	public GameObject Particle;

	private Tween spinTween;

	private void Awake()
	{
		this.thisAnimator = base.GetComponent<Animator>();
	}

	private void OnEnable()
	{
		// A random normalized start time keeps several fires from animating in step.
		this.thisAnimator.Play(this.thisAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash, -1, UnityEngine.Random.Range(0f, 1f));
		// Adds one full turn per second, looping until OnDisable kills it.
		this.spinTween = base.transform.DOLocalRotate(Vector3.zero + new Vector3(0f, 0f, 360f), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
		// Tied to this object via CancelWith, so the timeout is abandoned if the object goes away
		// first.
		Timing.RunCoroutine(this.DestroyMe().CancelWith(base.gameObject));
	}

	private void OnDisable()
	{
		// Stops the endless spin loop when the object is disabled.
		this.spinTween.Kill();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Platform"))
		{
			this.Particle.Spawn(base.transform.position, Quaternion.Euler(270f, 270f, 0f));
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (other.CompareTag("Hero"))
		{
			this.Particle.Spawn(base.transform.position, Quaternion.Euler(270f, 270f, 0f));
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private IEnumerator<float> DestroyMe()
	{
		yield return Timing.WaitForSeconds(6f);
		this.gameObject.Recycle();
		yield return 0f;
	}
}

/*
 * Animates a shield object with DOTween sequences that set its local position and rotation, and
 * runs its timed steps as MovementEffects coroutines tied to the game object with CancelWith.
 * Start puts the shield at local (0, 0, 0.1) and builds the activate sequence, which swings it out
 * in 0.2 seconds to (0.2, 0, -0.45), turned 180 degrees about Y. shieldMove builds an endless sway
 * around that pose. shieldDeactivate swings the shield back to its start pose, rewinds the
 * activate sequence and after 0.2 seconds restarts the sway, while IESpriteFlash flickers the
 * renderer's material color.
 */
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;


public class HeroShield : MonoBehaviour
	{
		// Instance
		private Renderer thisRender;
		private Vector3 originRotation;
		/// <summary>
		/// Assigned only in shieldMove; the deactivate coroutine restarts it and ShieldDeflect
		/// pauses it.
		/// </summary>
		private Sequence shieldMoveSequence;
		/// <summary>
		/// Built once in Start; the deactivate coroutine rewinds it and ShieldDeflect pauses it.
		/// </summary>
		private Sequence shieldActivateSequence;
		public float timeAll = 3f;


		private void Awake()
		{

			// Cached for SpriteFlash, which changes this renderer's material color.
			this.thisRender = this.GetComponent<Renderer>();

		}
		private void Start()
		{
			// Same pose that the pull-back sequences end on, with zero rotation.
			this.transform.localPosition = new Vector3(0f, 0f, 0.1f);
			// Two 0.1-second steps, each a move joined with a rotation: first to (0.4, 0, -0.1) at
			// 90 degrees about Y, then to (0.2, 0, -0.45) at 180 degrees.
			this.shieldActivateSequence = DOTween.Sequence()
					.Append(this.transform.DOLocalMove(new Vector3(0.4f, 0f, -0.1f), 0.1f)).SetEase(Ease.Linear)
					.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.up * 90, 0.1f)).SetEase(Ease.Linear)
					.Append(this.transform.DOLocalMove(new Vector3(0.2f, 0f, -0.45f), 0.1f)).SetEase(Ease.Linear)
					.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.up * 180, 0.1f)).SetEase(Ease.Linear);
		}
		private void shieldMove()
		{
			// SetLoops(-1) repeats without end; four 0.4-second steps give 1.6 seconds per loop,
			// tilting 10 degrees each way about Z and returning to (0.2, 0, -0.45), the pose the
			// activate sequence ends on.
			this.shieldMoveSequence = DOTween.Sequence()
					.SetLoops(-1)
					.Append(this.transform.DOLocalMove(new Vector3(0.3f, 0.1f, -0.45f), 0.4f)).SetEase(Ease.Linear)
					.Join(this.transform.DOLocalRotate(Vector3.zero - Vector3.forward * 10 + Vector3.up * 180f, 0.4f)).SetEase(Ease.Linear)
					.Append(this.transform.DOLocalMove(new Vector3(0.2f, 0f, -0.45f), 0.4f)).SetEase(Ease.Linear)
					.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.up * 180, 0.4f)).SetEase(Ease.Linear)
					.Append(this.transform.DOLocalMove(new Vector3(0.1f, -0.1f, -0.45f), 0.4f)).SetEase(Ease.Linear)
					.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.forward * 10 + Vector3.up * 180f, 0.4f)).SetEase(Ease.Linear)
					.Append(this.transform.DOLocalMove(new Vector3(0.2f, 0f, -0.45f), 0.4f)).SetEase(Ease.Linear)
					.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.up * 180, 0.4f)).SetEase(Ease.Linear);
		}
		public void shieldDeactivate()
		{
		 	Timing.RunCoroutine(IEShieldDeactivate().CancelWith(gameObject));
		}

		private IEnumerator<float> IEShieldDeactivate()
		{
			// The pull-back is a sequence of its own: the activate sequence has already started,
			// and a started sequence takes no more steps. Rewind stops one still playing.
			DOTween.Sequence()
					.Append(this.transform.DOLocalMove(new Vector3(0.4f, 0f, -0.1f), 0.1f)).SetEase(Ease.Linear)
					.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.up * 90, 0.1f)).SetEase(Ease.Linear)
					.Append(this.transform.DOLocalMove(new Vector3(-0f, 0f, 0.1f), 0.1f)).SetEase(Ease.Linear)
					.Join(this.transform.DOLocalRotate(Vector3.zero, 0.1f)).SetEase(Ease.Linear);
			this.shieldActivateSequence.Rewind(true);
			// Matches the pull-back's two 0.1-second steps.
			yield return Timing.WaitForSeconds(0.2f);
			// Restart(true) plays the sway again from its first step.
			this.shieldMoveSequence.Restart(true);
			
			yield return 0f;
		}
		private IEnumerator<float> SpriteFlash()
		{
			// Alternates bright and normal colors twice, 0.02 seconds apart, ending on plain
			// white.
			this.thisRender.material.color = new Color(10f, 10f, 10f, 10f);
			yield return Timing.WaitForSeconds(0.02f);
			this.thisRender.material.color = new Color(1f, 1f, 1f, 1f);
			yield return Timing.WaitForSeconds(0.02f);
			this.thisRender.material.color = new Color(10f, 10f, 10f, 10f);
			yield return Timing.WaitForSeconds(0.02f);
			this.thisRender.material.color = new Color(1f, 1f, 1f, 1f);
			yield return 0f;
		}
		private IEnumerator<float> ShieldDeflect()
		{
			// Pausing both keeps them from moving the transform while the deflect sequence runs.
			this.shieldMoveSequence.Pause();
			this.shieldActivateSequence.Pause();


			Sequence mySequence = DOTween.Sequence()
				.Append(this.transform.DOLocalMove(new Vector3(0.4f, 0f, -0.1f), 0.1f)).SetEase(Ease.Linear)
				.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.up * 90, 0.1f)).SetEase(Ease.Linear)
				.Append(this.transform.DOLocalMove(new Vector3(-0f, 0f, 0.1f), 0.1f)).SetEase(Ease.Linear)
				.Join(this.transform.DOLocalRotate(Vector3.zero, 0.1f)).SetEase(Ease.Linear);

			// Lets the 0.2-second pull-back finish.
			yield return Timing.WaitForSeconds(0.2f);

			this.shieldActivateSequence
				.Append(this.transform.DOLocalMove(new Vector3(0.4f, 0f, -0.1f), 0.1f)).SetEase(Ease.Linear)
				.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.up * 90, 0.1f)).SetEase(Ease.Linear)
				.Append(this.transform.DOLocalMove(new Vector3(0.2f, 0f, -0.45f), 0.1f)).SetEase(Ease.Linear)
				.Join(this.transform.DOLocalRotate(Vector3.zero + Vector3.up * 180, 0.1f)).SetEase(Ease.Linear);

			yield return Timing.WaitForSeconds(0.2f);

			yield return 0f;
		}
		
		/// <summary>
		/// Public entry point that starts the SpriteFlash coroutine.
		/// </summary>
		public void IESpriteFlash()
		{
		 	Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
		}

	}

/*
 * Plays the slash animation each time the object is enabled, then calls Recycle on its game object
 * after 0.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;


public class HeroSlash : MonoBehaviour
	{
		Animator thisAnimator;
		private void OnEnable()
		{
			this.thisAnimator = this.GetComponent<Animator>();

			Timing.RunCoroutine(DestroyMe().CancelWith(gameObject));
		}
		private void OnDisable()
		{
			// Clearing the bool lets the next enable start the slash again.
			this.thisAnimator.SetBool("Slash", false);
		}
		private IEnumerator<float> DestroyMe()
		{
			this.thisAnimator.SetBool("Slash", true);

			yield return Timing.WaitForSeconds(0.5f);

			this.gameObject.Recycle();

			yield return 0f;
		}
		private void Update()
		{
		}
	}

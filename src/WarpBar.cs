/*
 * Drives a fill bar of 50 spawned segments from PowerCount (0 to specialLength) and runs the
 * frenzy cycle that hangs off it. Coin pickups raise PowerCount and nudge and flash the bar frame.
 * Reaching specialLength starts frenzy: the hero is told, and the health and fuel bars and the
 * frame flash in loops. During frenzy, Update drains PowerCount one point per short timed step
 * until it hits zero, then ends frenzy and restores the resting colors. The skill button empties
 * the bar and teleports the hero.
 */
using UnityEngine;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Awake must run before Update or PickUpCoins, since both use the cached renderers and the
/// whiteRef segments built there.
/// </summary>
public class WarpBar : MonoBehaviour {
	public float PowerCount;
	private HeroControl heroRef;
	private GameObject cameraRef;
	public GameObject WhiteLeft;
	/// <summary>
	/// One entry per fill segment, specialLength / 2 of them, filled in spawn order.
	/// </summary>
	private GameObject[] whiteRef;
	private Sequence flashSequence;
	public GameObject WarpFullFX;
	public GameObject SpecialBarLeft;
	public GameObject SpecialBarRight;
	public GameObject SpecialBarMid;
	public GameObject HealthBar;
	public GameObject FuelBar;
	public GameObject HealthShadowBar;
	public GameObject FuelShadowBar;
	private Image healthBarImage;
	private Image fuelBarImage;
	private Image healthBarShadowImage;
	private Image fuelBarShadowImage;
	private Sequence healthBarSequence;
	private Sequence fuelBarSequence;
	private Sequence healthBarShadowSequence;
	private Sequence fuelBarShadowSequence;
	private SpriteRenderer SpecialBarLeftRender;
	private SpriteRenderer SpecialBarRightRender;
	private SpriteRenderer SpecialBarMidRender;
	private Sequence SpecialBarLeftSequece;
	private Sequence SpecialBarRightSequece;
	private Sequence SpecialBarMidSequece;
	private bool isFrenzyActivated;
	/// <summary>
	/// True when no drain step is pending, so Update starts at most one FrenzyBarDropCo at a time.
	/// </summary>
	private bool isDroppedOne;
	private Tweener tween;
	private int specialLength;

	void Awake() {
		heroRef = GameObject.Find("Hero").GetComponent<HeroControl>();
		cameraRef = GameObject.Find("Main Camera");
		SpecialBarLeftRender = SpecialBarLeft.GetComponent<SpriteRenderer>();
		SpecialBarRightRender = SpecialBarRight.GetComponent<SpriteRenderer>();
		SpecialBarMidRender = SpecialBarMid.GetComponent<SpriteRenderer>();
		SpecialBarLeftRender.material.color = new Vector4(1f, 1f, 1f, 1f);
		SpecialBarRightRender.material.color = new Vector4(1f, 1f, 1f, 1f);
		SpecialBarMidRender.material.color = new Vector4(1f, 1f, 1f, 1f);
		healthBarImage = HealthBar.GetComponent<Image>();
		fuelBarImage = FuelBar.GetComponent<Image>();
		healthBarShadowImage = HealthShadowBar.GetComponent<Image>();
		fuelBarShadowImage = FuelShadowBar.GetComponent<Image>();
		healthBarImage.color = new Vector4(255f / 255f, 122f / 255f, 122f / 255f, 1f);
		fuelBarImage.color = new Vector4(255f / 255f, 157f / 255f, 0f, 1f);
		healthBarShadowImage.color = new Vector4(207f / 255f, 68f / 255f, 68f / 255f, 1f);
		fuelBarShadowImage.color = new Vector4(255f / 255f, 96f / 255f, 0f, 1f);
		isFrenzyActivated = false;
		isDroppedOne = true;
		PowerCount = 0;
		specialLength = 100;
		// With specialLength 100 this gives 3.125, so the left cap lands at x 0, the middle at
		// 3.125 and the right cap at 6.25.
		float halfLength = 3.125f * specialLength / 100;
		SpecialBarMid.transform.localScale = new Vector3(specialLength - 4, 1, 1);
		SpecialBarLeft.transform.localPosition = new Vector3(halfLength * -1 + 3.125f, 0, 0);
		SpecialBarMid.transform.localPosition = new Vector3(3.125f, 0, 0);
		SpecialBarRight.transform.localPosition = new Vector3(halfLength + 3.125f, 0, 0);
		whiteRef = new GameObject[specialLength / 2];
		for (int i = 1; i <= specialLength / 2; i++) {
			GameObject segment = WhiteLeft.Spawn(new Vector3(6.4f, 11.8f + (i * 0.1f), 45), Quaternion.Euler(0, 0, 0));
			segment.transform.SetParent(this.gameObject.transform);
			// Takes child i-1 rather than the spawned object, so the segments are expected to be
			// this object's first children, in spawn order.
			whiteRef[i - 1] = transform.GetChild(i - 1).transform.gameObject;
			whiteRef[i - 1].layer = 5;
			whiteRef[i - 1].transform.localScale = new Vector3(2, 1, 1);
			// Segments sit 0.125 apart from -halfLength: segment 1 is at -3.125 and segment 50 at
			// 3.0.
			whiteRef[i - 1].transform.localPosition = new Vector3(halfLength * -1 + ((i - 1) * 0.125f / 2) * 2, -6, -150);
			SpriteRenderer render = whiteRef[i - 1].transform.GetComponent<SpriteRenderer>();
			// Red stays full while green falls from 248 by 218 per 44 steps and blue rises by 14
			// per 44 steps. Segment 45 gets green 30 and blue 14, and segment 50 about 5 and 15.6.
			render.color = new Vector4 (255f / 255f, (248f - ((i - 1f) / 44 * 218)) / 255, ((((i - 1f) / 44) * 14)) / 255, 1f);
			flashSequence = DOTween.Sequence().SetLoops(-1);
			// Each segment loops forever: it brightens by 0.01 times its index over 0.3 s, then
			// returns to its base color. Higher segments flash harder.
			flashSequence.Append(render.DOColor(new Vector4(render.color.r + 0.01f * i, render.color.g + 0.01f * i, render.color.b + 0.01f * i, 1f), 0.3f)).SetEase(Ease.Linear).Append(render.DOColor(new Vector4(render.color.r, render.color.g, render.color.b, 1f), 0.3f)).SetEase(Ease.Linear);
		}
		for (int i = 1; i <= specialLength / 2; i++) {
			if (i <= PowerCount / specialLength * specialLength / 2) whiteRef[i - 1].SetActive(true);
			else whiteRef[i - 1].SetActive(false);
		}
	}

	void Update() {

		for (int i = 1; i <= specialLength / 2; i++) {
			// PowerCount is a float, so this reduces to PowerCount / 2. At 37 the limit is 18.5,
			// so segments 1 to 18 show and the rest hide.
			if (i <= PowerCount / specialLength * specialLength / 2) whiteRef[i - 1].SetActive(true);
			else whiteRef[i - 1].SetActive(false);
		}
		if (isFrenzyActivated && isDroppedOne) {
			FrenzyBarDrop();
			// This check runs before the just-started step lowers the count, so ending frenzy
			// waits for a later frame.
			if (PowerCount <= 0) {
				isFrenzyActivated = false;
				FrenzyDeactivated();
				heroRef.HeroFrenzyDeactivate();
			}
		}
	}



	private void FrenzyBarDrop() {
		Timing.RunCoroutine(FrenzyBarDropCo().CancelWith(this.gameObject));
	}

	IEnumerator<float> FrenzyBarDropCo() {
		// One point drains per 0.05 s wait plus a frame, so a full bar of 100 takes a little over
		// 5 s to empty.
		isDroppedOne = false; yield return Timing.WaitForSeconds(0.05f);
		PowerCount--; isDroppedOne = true; yield return 0f;
	}

	public void PickUpCoins(int coins) {
		// Adding only happens at or below specialLength, so the total can overshoot. At 98, five
		// coins give 103.
		if (PowerCount <= specialLength) {
			// In frenzy, coins count triple and slow the drain.
			if (isFrenzyActivated) { PowerCount += coins * 3; Timing.RunCoroutine(PickUpFXCo().CancelWith(this.gameObject)); }
			else { PowerCount += coins; Timing.RunCoroutine(PickUpFXCo().CancelWith(this.gameObject)); }
		}
		// The isFrenzyActivated guard stops a full bar from re-triggering activation on every
		// pickup.
		if (PowerCount >= specialLength && isFrenzyActivated == false) {
			heroRef.HeroFrenzyActivate();
			FrenzyActivated();
		}
	}
	IEnumerator<float> PickUpFXCo() {
		// Drops the parent 0.1 units and raises it back after the wait, giving a short jolt.
		// Overlapping pickups each undo their own offset.
		transform.parent.transform.position = transform.parent.transform.position - Vector3.up * 0.1f;
		// Values above 1 render the frame overbright for 0.05 s.
		SpecialBarLeftRender.material.color = new Color(10f, 10f, 10f, 10f);
		SpecialBarRightRender.material.color = new Color(10f, 10f, 10f, 10f);
		SpecialBarMidRender.material.color = new Color(10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds(0.05f);
		transform.parent.transform.position = transform.parent.transform.position + Vector3.up * 0.1f;
		SpecialBarLeftRender.material.color = new Color(1f, 1f, 1f, 1f);
		SpecialBarRightRender.material.color = new Color(1f, 1f, 1f, 1f);
		SpecialBarMidRender.material.color = new Color(1f, 1f, 1f, 1f);
		yield return 0f;
	}

	void BarFlash() {
		// Each loop blinks white for 0.02 s and returns to the resting color from Awake for 0.05
		// s. All four loops run until FrenzyDeactivated kills them.
		healthBarSequence = DOTween.Sequence().SetLoops(-1);
		fuelBarSequence = DOTween.Sequence().SetLoops(-1);
		healthBarShadowSequence = DOTween.Sequence().SetLoops(-1);
		fuelBarShadowSequence = DOTween.Sequence().SetLoops(-1);
		healthBarSequence.Append(healthBarImage.DOColor(new Vector4(1f, 1f, 1f, 1f), 0.02f)).Append(healthBarImage.DOColor(new Vector4(255f / 255f, 122f / 255f, 122f / 255f, 1f), 0.05f));
		healthBarShadowSequence.Append(healthBarShadowImage.DOColor(new Vector4(1f, 1f, 1f, 1f), 0.02f)).Append(healthBarShadowImage.DOColor(new Vector4(207f / 255f, 68f / 255f, 68f / 255f, 1f), 0.05f));
		fuelBarSequence.Append(fuelBarImage.DOColor(new Vector4(1f, 1f, 1f, 1f), 0.02f)).Append(fuelBarImage.DOColor(new Vector4(255f / 255f, 157f / 255f, 0f, 1f), 0.05f));
		fuelBarShadowSequence.Append(fuelBarShadowImage.DOColor(new Vector4(1f, 1f, 1f, 1f), 0.02f)).Append(fuelBarShadowImage.DOColor(new Vector4(255f / 255f, 96f / 255f, 0f, 1f), 0.05f));
	}

	void SpecialBarFlash() {
		Timing.RunCoroutine(SpecialBarFlashCo().CancelWith(this.gameObject));
	}
	IEnumerator<float> SpecialBarFlashCo() {
		SpecialBarLeftRender.material.color = new Color(10f, 10f, 10f, 10f);
		SpecialBarRightRender.material.color = new Color(10f, 10f, 10f, 10f);
		SpecialBarMidRender.material.color = new Color(10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds(0.05f);
		SpecialBarLeftRender.material.color = new Color(1f, 1f, 1f, 1f);
		SpecialBarRightRender.material.color = new Color(1f, 1f, 1f, 1f);
		SpecialBarMidRender.material.color = new Color(1f, 1f, 1f, 1f);
		yield return 0f;
	}

	public void OnSkillButton() {// warp
		// Empties the bar without clearing isFrenzyActivated. In frenzy, the next Update sees
		// PowerCount at or below zero and ends frenzy.
		PowerCount = 0;
		heroRef.HeroTeleport();
	}
	void FrenzyActivated() {
		isFrenzyActivated = true;
		BarFlash();
		// Repeats every 0.05 s, the same length as the flash coroutine's wait, so the frame
		// flickers continuously.
		InvokeRepeating("SpecialBarFlash", 0f, 0.05f);
	}

	void FrenzyDeactivated() {
		CancelInvoke("SpecialBarFlash");
		healthBarSequence.Kill();
		fuelBarSequence.Kill();
		healthBarShadowSequence.Kill();
		fuelBarShadowSequence.Kill();
		// Restores the same resting colors that Awake sets, because the killed loops may stop
		// mid-blink.
		healthBarImage.color = new Vector4(255f / 255f, 122f / 255f, 122f / 255f, 1f);
		fuelBarImage.color = new Vector4(255f / 255f, 157f / 255f, 0f, 1f);
		healthBarShadowImage.color = new Vector4(207f / 255f, 68f / 255f, 68f / 255f, 1f);
		fuelBarShadowImage.color = new Vector4(255f / 255f, 96f / 255f, 0f, 1f);
		SpecialBarLeftSequece.Kill();
		SpecialBarRightSequece.Kill();
		SpecialBarMidSequece.Kill();
		SpecialBarLeftRender.material.color = new Vector4(1f, 1f, 1f, 1f);
		SpecialBarRightRender.material.color = new Vector4(1f, 1f, 1f, 1f);
		SpecialBarMidRender.material.color = new Vector4(1f, 1f, 1f, 1f);
	}

}

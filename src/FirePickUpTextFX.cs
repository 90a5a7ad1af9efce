/*
 * Shows a pooled pick-up label that pops up, flashes and recycles itself. Enabling starts an
 * endless colour-cycling sequence, flattens the label to zero height and records its position; the
 * caller then passes a pick-up number to CheckFirePickUpNo, which picks that number's sprite and
 * runs the pop-up. The pop-up rises 1.5 units above the recorded position, grows to full height,
 * shrinks flat again and recycles after about one second. Numbers other than 1, 3, 5, 7, 9 and 11
 * change nothing and start no pop-up.
 */
using DG.Tweening;
using MovementEffects;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirePickUpTextFX : MonoBehaviour
{
    SpriteRenderer thisRender;
    public Sprite FireVTextSprite;
    public Sprite FireShortTextSprite;
    public Sprite FireLaserTextSprite;
    public Sprite FireDoubleTextSprite;
    public Sprite FireWideTextSprite;
    public Sprite FireBasicTextSprite;
    Sprite thisSprite;
    int firePickUpNoRef;
    Vector3 spawnPos;
    Sequence textFlash;
    // Use this for initialization
    void Awake()
    {
        thisRender = gameObject.GetComponent<SpriteRenderer>();
        thisRender.sprite = thisSprite;
    }


    private void OnEnable()
    {
        // Three 0.02-second steps, each halving one colour channel, repeat forever, giving a
        // 0.06-second tint cycle until OnDisable kills it.
        textFlash = DOTween.Sequence().SetLoops(-1).Append(thisRender.DOColor(new Color(0.5f,1.0f,1.0f,1.0f), 0.02f)).SetEase(Ease.Linear).Append(thisRender.DOColor(new Color(1.0f,0.5f,1.0f,1.0f), 0.02f)).SetEase(Ease.Linear).Append(thisRender.DOColor(new Color(1.0f, 1.0f, 0.5f, 1.0f), 0.02f)).SetEase(Ease.Linear);
        transform.localScale = new Vector3(0.75f, 0.0f, 0.75f);
        // The rise target is measured from this position, so the label should already be placed
        // when it is enabled.
        spawnPos = gameObject.transform.position;
    }

    private void OnDisable()
    {
        // The endless flash is made anew on each enable, so the recycled label's one ends here.
        textFlash.Kill();
    }

    public void CheckFirePickUpNo(int firePickUpNo)
    {
        switch (firePickUpNo)
        {
            //Fire V
            case 3:
                thisRender.sprite = FireVTextSprite;
                firePickUpNoRef = firePickUpNo;
                Timing.RunCoroutine(PopUpFX().CancelWith(gameObject));
                break;
            //Fire Short
            case 5:
                thisRender.sprite = FireShortTextSprite;
                firePickUpNoRef = firePickUpNo;
                Timing.RunCoroutine(PopUpFX().CancelWith(gameObject));
                break;

            //Fire Laser
            case 7:
                thisRender.sprite = FireLaserTextSprite;
                firePickUpNoRef = firePickUpNo;
                Timing.RunCoroutine(PopUpFX().CancelWith(gameObject));
                break;

            //Fire Double
            case 9:
                thisRender.sprite = FireDoubleTextSprite;
                firePickUpNoRef = firePickUpNo;
                Timing.RunCoroutine(PopUpFX().CancelWith(gameObject));
                break;

            //Fire Wide
            case 11:
                thisRender.sprite = FireWideTextSprite;
                firePickUpNoRef = firePickUpNo;
                Timing.RunCoroutine(PopUpFX().CancelWith(gameObject));
                break;

            //Fire Basic
            case 1:
                thisRender.sprite = FireBasicTextSprite;
                firePickUpNoRef = firePickUpNo;
                Timing.RunCoroutine(PopUpFX().CancelWith(gameObject));
                break;
        }
    }

    IEnumerator<float> PopUpFX()
    {
        transform.DOMoveY(spawnPos.y + 1.5f, 0.5f).SetEase(Ease.OutExpo);
        transform.DOScale(new Vector3(0.75f, 0.75f, 0.75f), 0.3f).SetEase(Ease.OutElastic);
        // The 0.3-second grow ends within this wait; the shrink then gets its own 0.5 seconds
        // before recycling, about one second after the call.
        yield return Timing.WaitForSeconds(0.5f);
        transform.DOScale(new Vector3(0.75f, 0f, 0.75f), 0.3f).SetEase(Ease.OutElastic);
        yield return Timing.WaitForSeconds(0.5f);
        gameObject.Recycle();
        yield return 0f;
    }
}

/*
 * Animates the hero's head alongside the hands. A looping up-and-down DOTween bob runs until a
 * slash or shield call pauses it. Each action runs as an MEC coroutine tagged HeadCoroutines, and
 * that tag is killed first so only one head routine is active at a time. Slashes copy the hands'
 * PunchStyle into the Animator's State, while the shield path switches the Animator on and off and
 * sets its Head State integer. Shield activation leaves the bob paused until deactivation restarts
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using MovementEffects;


public class HeroHead : MonoBehaviour
{
    Sequence headMoveSequence;
    HeroHands heroHandsScriptRef;
    public Sprite headIdle;
    public Sprite headPunch;
    Animator thisAnimator;

    const int STATE_FWD = 1;
    const int STATE_UP = 2;
    const int STATE_IDLE = 0;
    SpriteRenderer thisRenderer;

    void Start()
    {
        headMoveSequence = DOTween.Sequence().SetLoops(-1);
        thisAnimator = gameObject.GetComponent<Animator>();
        thisRenderer = gameObject.GetComponent<SpriteRenderer>();
        // This expects a sibling named Hero Hands that carries a HeroHands component.
        heroHandsScriptRef = gameObject.transform.parent.Find("Hero Hands").GetComponent<HeroHands>();


        // The bob rises to y 0.03 and then drops to y -0.06, taking 0.5 s for each step, and it
        // loops.
        headMoveSequence.Append(transform.DOLocalMove(new Vector3(0.00f, 0.03f, -0.01f), 0.5f)).SetEase(Ease.InOutExpo)
        .Append(transform.DOLocalMove(new Vector3(0f, -0.06f, -0.01f), 0.5f)).SetEase(Ease.InOutExpo);

    }


    void changeState(int state)
    {
        switch (state)
        {
            case STATE_FWD:
                thisAnimator.SetInteger("State", STATE_FWD);
                break;
            case STATE_UP:
                thisAnimator.SetInteger("State", STATE_UP);
                break;
            case STATE_IDLE:
                thisAnimator.SetInteger("State", STATE_IDLE);
                break;
        }
    }

    public void Slash()
    {
        // While the Animator reports its idle state the slash is ignored, so the head reacts only
        // when the Animator is in some other state.
        if (thisAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hero Head Idle"))
        {
            return;
        }

        else
        {
            thisRenderer.sprite = headPunch;
            // Killing the tag first cancels any shield or slash routine still waiting, so that
            // routine's delayed restore cannot override this one.
            Timing.KillCoroutines("HeadCoroutines");
            Timing.RunCoroutine(IESlash().CancelWith(gameObject), "HeadCoroutines");
        }


    }

    public void ShieldActivate()
    {
        thisRenderer.sprite = headPunch;
        Timing.KillCoroutines("HeadCoroutines");
        Timing.RunCoroutine(IEShieldActivate().CancelWith(gameObject), "HeadCoroutines");
    }

    public void ShieldDeactivate()
    {
        Timing.KillCoroutines("HeadCoroutines");
        Timing.RunCoroutine(IEShieldDeactivate().CancelWith(gameObject), "HeadCoroutines");
    }

    IEnumerator<float> IEShieldActivate()
    {
        gameObject.transform.localPosition = new Vector3(0f, 0f, -0.03f);
        gameObject.transform.localEulerAngles = Vector3.zero;
        headMoveSequence.Pause();

        // The Animator is enabled only after the 0.2 s wait, so the punch sprite shows first; Head
        // State 1 then drives the shield animation.
        yield return Timing.WaitForSeconds(0.2f);
        thisAnimator.enabled = true;
        thisAnimator.SetInteger("Head State", 1);
        yield return 0f;
    }
    IEnumerator<float> IEShieldDeactivate()
    {
        // Head State 2 is sent only if activation got far enough to enable the Animator.
        if (thisAnimator.enabled == true)
        {
            thisAnimator.SetInteger("Head State", 2);
        }

        // After 0.4 s the Animator is switched off so the sprite can be set directly, and then the
        // bob resumes.
        yield return Timing.WaitForSeconds(0.4f);
        thisAnimator.enabled = false;
        thisRenderer.sprite = headIdle;
        headMoveSequence.Restart(true, -1);
    }

    IEnumerator<float> IESlash()
    {
        // This reads whatever PunchStyle the hands hold at this moment. At 0, before any hand
        // slash, neither branch runs and the Animator state stays as it was.
        if (heroHandsScriptRef.PunchStyle == 2)
        {
            changeState(STATE_UP);
        }

        else if (heroHandsScriptRef.PunchStyle == 1)
        {
            changeState(STATE_FWD);
        }


        gameObject.transform.localPosition = new Vector3(0f, 0f, -0.03f);
        gameObject.transform.localEulerAngles = Vector3.zero;
        headMoveSequence.Pause();



        yield return Timing.WaitForSeconds(0.3f);

        changeState(STATE_IDLE);
        thisRenderer.sprite = headIdle;
        headMoveSequence.Restart(true, -1);




    }
}

/*
 * Drives the hero's hand sprite. Start begins a looping DOTween bob that runs until Shoot or
 * Slash. Each of those starts an MEC coroutine that snaps the hands into a pose, pauses the bob,
 * waits 0.3 s and then restarts the bob. Slash picks a random PunchStyle, which is public so the
 * head can mirror it, and drives the Animator's State integer through changeState.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using MovementEffects;


public class HeroHands : MonoBehaviour
{
    /// <summary>
    /// This sequence is created once in Start and is only paused and restarted afterward, so Shoot
    /// and Slash assume Start has already run.
    /// </summary>
    Sequence handsMoveSequence;
    Sequence handsSlashSequence;
    Sequence handsShootSequence;
    public Sprite handsIdle;
    public Sprite handsPunch;
    Animator thisAnimator;
    SpriteRenderer thisRenderer;

    /// <summary>
    /// These values are written to the Animator's State integer, and HeroHead uses the same numbers
    /// for its own constants.
    /// </summary>
    const int STATE_FWD = 1;
    const int STATE_UP = 2;
    const int STATE_IDLE = 0;
    Vector3 randomRotation;
    Vector3 randomPosition;

    /// <summary>
    /// Each slash sets this to 1 or 2, and HeroHead reads it to choose a matching pose.
    /// </summary>
    public int PunchStyle;

    void Start()
    {
        // SetLoops(-1) repeats the bob indefinitely: over 0.5 s the hands move up and tilt 20
        // degrees on z, then over the next 0.5 s they move back and straighten.
        handsMoveSequence = DOTween.Sequence().SetLoops(-1);
        thisAnimator = gameObject.GetComponent<Animator>();
        thisRenderer = gameObject.GetComponent<SpriteRenderer>();
        thisRenderer.sprite = handsIdle;


        handsMoveSequence.Append(transform.DOLocalMove(new Vector3(0.1f, 0.1f, -0.03f), 0.5f)).SetEase(Ease.InOutExpo)
        .Join(transform.DOLocalRotate(Vector3.zero + (Vector3.forward * 20.0f), 0.5f)).SetEase(Ease.InOutExpo)
        .Append(transform.DOLocalMove(new Vector3(-0.05f, 0, -0.03f), 0.5f)).SetEase(Ease.InOutExpo)
        .Join(transform.DOLocalRotate(Vector3.zero, 0.5f)).SetEase(Ease.InOutExpo);

    }



    public void Shoot()
    {
        // Shooting keeps the idle sprite, whereas Slash swaps to the punch sprite.
        thisRenderer.sprite = handsIdle;
        StopCoroutine("HandsCoroutines");
        // The coroutine is tagged HandsCoroutines, and CancelWith ties its lifetime to this
        // GameObject.
        Timing.RunCoroutine(IEShoot().CancelWith(gameObject), "HandsCoroutines");
    }

    /// <summary>
    /// Any value other than 0, 1 or 2 matches no case and leaves the Animator untouched.
    /// </summary>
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
        thisRenderer.sprite = handsPunch;
        StopCoroutine("HandsCoroutines");
        Timing.RunCoroutine(IESlash().CancelWith(gameObject), "HandsCoroutines");

    }

    IEnumerator<float> IEShoot()
    {
        // The hands snap to a fixed start so the recoil always begins from the same spot, wherever
        // the bob had reached.
        gameObject.transform.localPosition = new Vector3(-0.1f, 0f, -0.02f);
        gameObject.transform.localEulerAngles = Vector3.zero;
        handsMoveSequence.Pause();

        // A new one-shot sequence is built for each shot: forward to x 0.1 over 0.1 s, then back
        // to x -0.1 over 0.1 s, which finishes inside the 0.3 s wait below.
        handsShootSequence = DOTween.Sequence();
        handsShootSequence.Append(transform.DOLocalMove(new Vector3(0.1f, 0f, -0.03f), 0.1f)).SetEase(Ease.InOutExpo)
        .Append(transform.DOLocalMove(new Vector3(-0.1f, 0f, -0.03f), 0.1f)).SetEase(Ease.InOutExpo);

        yield return Timing.WaitForSeconds(0.3f);

        // Restart replays the bob from its beginning rather than resuming from where it was
        // paused.
        handsMoveSequence.Restart(true, -1);




    }


    IEnumerator<float> IESlash()
    {
        // The integer overload of Range excludes its maximum, so this yields only 1 or 2.
        PunchStyle = UnityEngine.Random.Range(1, 3);

        // Style 2 raises the hands to y 0.3 with the up animation, while style 1 pulls them to x
        // -0.1 with the forward animation.
        if (PunchStyle == 2)
        {
            randomRotation = new Vector3(0f, 0f, 0f);
            randomPosition = new Vector3(0.05f, 0.3f, -0.05f);
            changeState(STATE_UP);
        }

        else if (PunchStyle == 1)
        {
            randomRotation = new Vector3(0f, 0f, 0f);
            randomPosition = new Vector3(-0.1f, 0f, -0.05f);
            changeState(STATE_FWD);
        }


        gameObject.transform.localPosition = randomPosition;
        gameObject.transform.localEulerAngles = randomRotation;
        handsMoveSequence.Pause();



        // The punch pose is held for 0.3 s before the idle sprite, Animator state 0 and the bob
        // are restored.
        yield return Timing.WaitForSeconds(0.3f);

        changeState(STATE_IDLE);
        thisRenderer.sprite = handsIdle;
        handsMoveSequence.Restart(true, -1);




    }
}

/*
 * Shows one of eight tutorial pages on this object's UI Image, chosen by demoDisplayCount. Each
 * page sets a demo sprite, a title and instruction text, and places a thumb icon, a swipe arrow
 * and two cost labels. Start caches components and shows page 1. demoDisplayCount is public, so
 * other code can change it and then call checkDemoDisplay to redraw. Objects a page does not use
 * are parked at anchoredPosition (-1000, 1000). Each page kills the current looping thumb tween
 * before building its own, so one thumb animation runs at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HowToScreen : MonoBehaviour
{
    /// <summary>
    /// Image on this GameObject; each page swaps its sprite.
    /// </summary>
    Image thisRender;
    /// <summary>
    /// Holds the last page sprite; it is only copied into thisRender.sprite.
    /// </summary>
    Sprite selectedSprite;
    public Sprite DemoFireSprite, DemoJumpSprite, DemoLandSprite, DemoShieldSprite, DemoThrustSprite, DemoDashSprite, DemoMeleeSprite, DemoFrenzySprite,
        SwipeUp, SwipeDown, SwipeRight;
    /// <summary>
    /// Found by name in Start. GameObject.Find returns null when nothing matches, and the next line
    /// would then throw.
    /// </summary>
    GameObject swipeRef;
    SpriteRenderer swipeRender;

    /// <summary>
    /// Page selector. Only 1 to 8 match a branch in checkDemoDisplay; any other value leaves the
    /// screen unchanged.
    /// </summary>
    public int demoDisplayCount;
    public GameObject DemoTitleRef;
    Text demoTitleText;
    /// <summary>
    /// The looping thumb tween for the current page, kept so the next page can kill it.
    /// </summary>
    Sequence thumbSequence;
    public GameObject ThumbRef, InstructionTextRef, ThrustCost, DashCost;
    // Start is called before the first frame update
    void Start()
    {
        thisRender = GetComponent<Image>();

        swipeRef = GameObject.Find("Swipe Arrow");
        swipeRender = swipeRef.GetComponent<SpriteRenderer>();

        // These lookups must run before checkDemoDisplay, which uses every cached reference.
        demoTitleText = DemoTitleRef.GetComponent<Text>();
        demoDisplayCount = 1;
        checkDemoDisplay();
    }

    /// <summary>
    /// Rebuilds the whole screen from demoDisplayCount. Every branch resets the thumb, arrow and
    /// both cost labels, so no state carries over from the previous page. Branches test for
    /// equality, so their order (5 and 6 before 4) does not matter.
    /// </summary>
    public void checkDemoDisplay()
    {
        if (demoDisplayCount == 1) // fire
        {
            selectedSprite = DemoFireSprite;
            thisRender.sprite = selectedSprite;
            demoTitleText.text = "Plasma Shot";
            // Start pose for the tap loop: y -86 at -50 degrees, tweened below to y -106 at -70
            // degrees.
            ThumbRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -86, 0);
            ThumbRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -50);

            // No swipe on this page, so the arrow is parked off screen and its rotation reset.
            swipeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            swipeRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);

            ThrustCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            DashCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);

            thumbSequence.Kill();
            // SetLoops(-1) loops forever. Each loop restarts from the start values set just above,
            // so the thumb snaps back to y -86 and -50 degrees.
            thumbSequence = DOTween.Sequence().SetLoops(-1);
            // Join runs the rotation alongside the move, so one loop lasts 0.3 s. The outer
            // SetEase applies to the whole sequence.
            thumbSequence.Append(ThumbRef.GetComponent<RectTransform>().DOAnchorPosY(-106, 0.3f).SetEase(Ease.OutSine))
                .Join(ThumbRef.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, -70), 0.3f, RotateMode.Fast))
                .SetEase(Ease.OutSine);

            InstructionTextRef.GetComponent<Text>().text = "Tap";
        }
        else if (demoDisplayCount == 2) // jump
        {
            selectedSprite = DemoJumpSprite;
            thisRender.sprite = selectedSprite;
            demoTitleText.text = "Jump";
            // The thumb starts at y -170 and moves up 80 units to -90, next to the upward arrow.
            ThumbRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -170, 0);
            ThumbRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);

            swipeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(90, -15, 0);
            swipeRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
            swipeRender.sprite = SwipeUp;

            ThrustCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            DashCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);

            thumbSequence.Kill();
            thumbSequence = DOTween.Sequence().SetLoops(-1);
            // 0.25 s move plus a 0.5 s pause gives a 0.75 s loop before the thumb snaps back.
            thumbSequence.Append(ThumbRef.GetComponent<RectTransform>().DOAnchorPosY(-90, 0.25f).SetEase(Ease.OutSine))
                
                .AppendInterval(0.5f);

            // The arrow is a separate object placed by anchoredPosition, so the text does not draw
            // it.
            InstructionTextRef.GetComponent<Text>().text = "Swipe   ";
        }
        else if (demoDisplayCount == 3) // thruster jump
        {
            selectedSprite = DemoThrustSprite;
            thisRender.sprite = selectedSprite;
            demoTitleText.text = "Thrust Jump";
            // Same 80 unit upward swipe as Jump, moved lower: -260 to -180.
            ThumbRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -260, 0);
            ThumbRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);

            swipeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(87, -63, 0);
            swipeRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
            swipeRender.sprite = SwipeUp;

            // Thrust Jump is the only page that shows the thrust cost label; DashCost stays
            // parked.
            ThrustCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(80, -112, 0);
            DashCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);

            thumbSequence.Kill();
            thumbSequence = DOTween.Sequence().SetLoops(-1);
            thumbSequence.Append(ThumbRef.GetComponent<RectTransform>().DOAnchorPosY(-180, 0.25f).SetEase(Ease.OutSine))

                .AppendInterval(0.5f);

            InstructionTextRef.GetComponent<Text>().text = "While Airboune,\nSwipe   \nCost :    ";
        }
        else if (demoDisplayCount == 5) // melee
        {
            selectedSprite = DemoMeleeSprite;
            thisRender.sprite = selectedSprite;
            demoTitleText.text = "Melee Attack";
            // Melee has no gesture, so the thumb is parked. The rotation goes through transform,
            // the same component as its RectTransform.
            ThumbRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            ThumbRef.transform.eulerAngles = new Vector3(0, 0, 0);

            swipeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            swipeRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
            swipeRender.sprite = SwipeUp;

            ThrustCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            DashCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);

            // Killed without a replacement, so no thumb tween runs on this page.
            thumbSequence.Kill();

            InstructionTextRef.GetComponent<Text>().text = "When Player\napproaching Enemy";
        }
        else if (demoDisplayCount == 6)
        { // shield
            selectedSprite = DemoShieldSprite;
            thisRender.sprite = selectedSprite;
            demoTitleText.text = "Shield";
            ThumbRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -130, 0);
            // Same tilted start as the tap page, but lower.
            ThumbRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -50);

            swipeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            swipeRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);

            ThrustCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            DashCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);

            thumbSequence.Kill();
            thumbSequence = DOTween.Sequence().SetLoops(-1);
            // A 0.3 s press to y -150 and -75 degrees, then a 1.5 s hold, gives a 1.8 s loop that
            // reads as a long press.
            thumbSequence.Append(ThumbRef.GetComponent<RectTransform>().DOAnchorPosY(-150, 0.3f).SetEase(Ease.OutSine))
                .Join(ThumbRef.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, -75), 0.3f, RotateMode.Fast))
                .SetEase(Ease.OutSine)

                .AppendInterval(1.5f);

            InstructionTextRef.GetComponent<Text>().text = "Hold Tap,\nShield reflects shots";
        }
        else if (demoDisplayCount == 4)
        { // land
            selectedSprite = DemoLandSprite;
            thisRender.sprite = selectedSprite;
            demoTitleText.text = "Land";
            // The thumb starts at y -130 and moves down 80 units to -210, the reverse of Jump.
            ThumbRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -130, 0);
            ThumbRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);

            swipeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(90, -62, 0);
            // A 180 degree turn on z together with the SwipeDown sprite sets the arrow for this
            // page.
            swipeRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 180);
            swipeRender.sprite = SwipeDown;

            ThrustCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            DashCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);

            thumbSequence.Kill();
            thumbSequence = DOTween.Sequence().SetLoops(-1);
            thumbSequence.Append(ThumbRef.GetComponent<RectTransform>().DOAnchorPosY(-210, 0.25f).SetEase(Ease.OutSine))

                .AppendInterval(0.5f);

            InstructionTextRef.GetComponent<Text>().text = "While Airboune,\nSwipe   ";
        }
        else if (demoDisplayCount == 7)
        { // dash
            selectedSprite = DemoDashSprite;
            thisRender.sprite = selectedSprite;
            demoTitleText.text = "Dash Attack";
            // The only horizontal gesture: the thumb starts at x -40 and the tween moves it to x
            // 40.
            ThumbRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-40, -180, 0);
            ThumbRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);

            swipeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(85, -15, 0);
            // A -90 degree turn on z together with the SwipeRight sprite sets the arrow for this
            // page.
            swipeRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -90);

            ThrustCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            // Dash is the only page that shows the dash cost label.
            DashCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(130, -112, 0);
            swipeRender.sprite = SwipeRight;

            thumbSequence.Kill();
            thumbSequence = DOTween.Sequence().SetLoops(-1);
            // DOAnchorPosX changes only x, so y stays at -180 for the whole loop.
            thumbSequence.Append(ThumbRef.GetComponent<RectTransform>().DOAnchorPosX(40, 0.25f).SetEase(Ease.OutSine))

                .AppendInterval(0.5f);

            InstructionTextRef.GetComponent<Text>().text = "Swipe    \nHold to dash longer\nCost : min.       ";
        }
        else if (demoDisplayCount == 8)
        { // Frenzy
            selectedSprite = DemoFrenzySprite;
            thisRender.sprite = selectedSprite;
            demoTitleText.text = "Frenzy Mode";
            // An info page with no gesture, so the thumb and arrow are both parked and no tween
            // runs.
            ThumbRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            ThumbRef.transform.eulerAngles = new Vector3(0, 0, 0);

            swipeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            swipeRef.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
            swipeRender.sprite = SwipeUp;

            ThrustCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);
            DashCost.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, 1000, 0);

            thumbSequence.Kill();

            InstructionTextRef.GetComponent<Text>().text = "Collect Energy Cubes\nso the player enters\nFrenzy Mode.\n\nIt increases player's\nspeed and attack.\n\nAlso slowly recover\nHealth and Fuel.";
        }
    }



}

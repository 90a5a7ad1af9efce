/*
 * Runs the title-screen menu. On start it plays the title loop, slides the main menu buttons into
 * place, slides in the four title panels and fades in the title image, and builds a ten-row
 * highscore table from PlayerPrefs. Each public method is a UI event target that opens or closes
 * one panel (settings, rate, scores, credits). An opener kills running tweens, moves the main menu
 * off screen and moves that panel's objects on screen; its closer reverses these moves. The start
 * label's looping flash, the title image tween and the start button's enabled flag are shared
 * state. Every panel opener stops and disables them, and every closer rebuilds and re-enables
 * them.
 */
using DarkTonic.MasterAudio;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIFX : MonoBehaviour {
	//Button
	public GameObject ListOfScoreButtonRef;

	//Text
	public GameObject ScoreTextRef;
	public GameObject ScoreTextGlobalRef;

	//Button
	public GameObject StartButtonRef;
	public GameObject BackButtonRef;
	public GameObject BackButton2Ref;
	public GameObject BackButton3Ref;
	public GameObject BackButton4Ref;
	public GameObject RateMeButtonRef;
	public GameObject PolicyButtonRef;
	public GameObject SettingButtonRef;
	public GameObject LocalButtonRef;
	public GameObject GlobalButtonRef;
	public GameObject ResetButtonRef;
	public GameObject RestoreButtonRef;
	public GameObject ResetYesRef;
	public GameObject ResetNoRef;
	public GameObject ResetTextRef;
	public GameObject RestoreYesRef;
	public GameObject RestoreNoRef;
	public GameObject RestoreTextRef;
	public GameObject RateMeYesRef;
	public GameObject RateMeTextRef;
	public GameObject CreditsButtonRef;
			
	//Title
	public GameObject TitleScreenRef1;
	public GameObject TitleScreenRef2;
	public GameObject TitleScreenRef3;
	public GameObject TitleScreenRef4;

	public GameObject TitleRef;
	/// <summary>
	/// Image on TitleRef, cached in Start. TitleInFX and every panel method tween its colour, so it
	/// must be set before any of them run.
	/// </summary>
	Image TitleRenderRef;

	//Credits
	public GameObject LogoRef;
	public GameObject DesignedRef;
	public GameObject MusicRef;
	public GameObject VersionRef;

	/// <summary>
	/// The endless flash loop on the start label. Panel openers and ActivateStartButtonFX kill it.
	/// Because DOTween.KillAll also ends it, every closer builds a new sequence instead of
	/// restarting this one.
	/// </summary>
	Sequence startButtonSequence;
	/// <summary>
	/// White with zero alpha, set in Start. Until Start runs it holds the default all-zero colour,
	/// so the flash sequences built from it must come after that assignment.
	/// </summary>
	Color transparentWhite;
		
	/// <summary>
	/// These arrays are replaced in Start with new ten-element arrays, so anything assigned in the
	/// Inspector is discarded.
	/// </summary>
	public GameObject[] pos;
	public GameObject[] playername;
	public GameObject[] score;
	public GameObject[] type;
	/// <summary>
	/// scoreText is the template each table cell is spawned from. scoreTitle is assigned in Start.
	/// spannerText is the settings heading that the spanner methods move and the reset and restore
	/// methods hide.
	/// </summary>
	public GameObject scoreTitle, scoreText, spannerText;
	        
    /// <summary>
    /// Holds the most recent tween on the title image's colour. Only ActivateStartButtonFX kills it
    /// explicitly; the other methods rely on DOTween.KillAll.
    /// </summary>
    Tween titleFXTween;

	public GameObject NextScreenFXRef;
						     
    	        	                    
	void Start () {
		//Play music
		MasterAudio.PlaySound("Plasma Dash title loop");

		//Set containers
		transparentWhite = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);

		//Flashing button animtion
		startButtonSequence = DOTween.Sequence().SetLoops(-1);
		// One cycle fades to transparent over 1 s, then back to white over 1 s. SetLoops(-1)
		// repeats the 2 s cycle until the sequence is killed.
		startButtonSequence.Append(StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 1.0f)).Append(StartButtonRef.GetComponent<Text>().DOColor(Color.white, 1.0f));

		//Vaributton aniatation
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		// All five menu buttons use the same 0.5 s OutExpo move: Y 220 for the upper row and 70
		// for the lower row. Every Deactivate method sends them back to these same values, so
		// change them together.
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);

		// Must run before TitleInFX is started at the end of Start, because that coroutine tweens
		// this Image.
		TitleRenderRef = TitleRef.transform.GetComponent<Image>();

		//Print Names&Scores
		GameObject scoregroup = GameObject.Find("ScoreText");
		// Ten entries per column, matching the loop over ranks 0 to 9, which read keys Score1 to
		// Score10.
		pos = new GameObject[10];
		playername = new GameObject[10];
		score = new GameObject[10];
		type = new GameObject[10];
		
		// Each rank builds four cells: rank, score, name and type. A stored score of 0, which is
		// also what GetInt returns for a missing key, gives a row of empty cells. Every row is
		// still spawned, so all four arrays are always fully filled. Rows step down 1.5 units: for
		// i = 3, y = -20 - 4.5 = -24.5.
		for (int i = 0; i <= 9; i++)
		{
		    //Blank text
		    if(PlayerPrefs.GetInt("Score" + (i+1)) == 0)
		    {
		        //POS
		        pos[i] = scoreText.Spawn(new Vector3(-2, -20 - i*1.5f, 0), Quaternion.Euler(0, 0, 0));
		        pos[i].GetComponent<Text>().text = string.Empty;
		        // worldPositionStays is false, so the spawn position becomes the local position
		        // under the ScoreText group.
		        pos[i].transform.SetParent(scoregroup.transform, false);
		        //SCORE
		        score[i] = scoreText.Spawn(new Vector3(1, -20 - i*1.5f, 0), Quaternion.Euler(0, 0, 0));
		        score[i].GetComponent<Text>().text = string.Empty;
		        score[i].transform.SetParent(scoregroup.transform, false);
		        //PLAYERNAME
		        playername[i] = scoreText.Spawn(new Vector3(2, -20 - i*1.5f, 0), Quaternion.Euler(0, 0, 0));
		        playername[i].GetComponent<Text>().text = string.Empty;
		        playername[i].transform.SetParent(scoregroup.transform, false);
		        //Type
		        type[i] = scoreText.Spawn(new Vector3(6, -20 - i*1.5f, 0), Quaternion.Euler(0, 0, 0));
		        type[i].GetComponent<Text>().text = string.Empty;
		        // The type cell uses a smaller font and is tilted 30° about X and Y. This is set
		        // in the blank branch too, so empty rows match filled ones.
		        type[i].GetComponent<Text>().fontSize = 8;
		        type[i].GetComponent<Text>().lineSpacing = 0.65f;
		        type[i].GetComponent<RectTransform>().eulerAngles = new Vector3(30,30,0);
		        type[i].transform.SetParent(scoregroup.transform, false);
		    }
		    //Print text
		    else
		    {
		        //POS
		        pos[i] = scoreText.Spawn(new Vector3(-2, -20 - i*1.5f, 0), Quaternion.Euler(0, 0, 0));
		        // The rank is one-based with trailing spaces; for example, i = 3 gives "4.    ".
		        pos[i].GetComponent<Text>().text = (i+1) + ".    ";
		        pos[i].transform.SetParent(scoregroup.transform, false);
		        //SCORE
		        score[i] = scoreText.Spawn(new Vector3(1, -20 - i*1.5f, 0), Quaternion.Euler(0, 0, 0));
		        // Shows the same value that was tested against zero above.
		        score[i].GetComponent<Text>().text = PlayerPrefs.GetInt("Score" + (i+1)).ToString();
		        score[i].transform.SetParent(scoregroup.transform, false);
		        //PLAYERNAME
		        playername[i] = scoreText.Spawn(new Vector3(2, -20 - i*1.5f, 0), Quaternion.Euler(0, 0, 0));
		        // The name column is created but left empty in both branches.
		        playername[i].GetComponent<Text>().text = string.Empty;
		        playername[i].transform.SetParent(scoregroup.transform, false);
		        //Type
		        type[i] = scoreText.Spawn(new Vector3(6, -19.8f - i*1.5f, 0), Quaternion.Euler(0, 0, 0));
		        // Two lines: the word "Type", then the integer stored under "Type" + rank. A
		        // missing key shows 0.
		        type[i].GetComponent<Text>().text = "Type" +"\n"+PlayerPrefs.GetInt("Type" + (i+1)).ToString();
		        type[i].GetComponent<Text>().fontSize = 8;
		        type[i].GetComponent<Text>().lineSpacing = 0.65f;
		        type[i].GetComponent<RectTransform>().eulerAngles = new Vector3(30,30,0);
		        type[i].transform.SetParent(scoregroup.transform, false);
		    }
		}
		// The heading sits at y -17.5, above the first row at -20. With no stored PlayerName the
		// text reads just "'S Highscore".
		scoreTitle = scoreText.Spawn(new Vector3(2.8f, -17.5f, 0), Quaternion.Euler(0, 0, 0));
        scoreTitle.GetComponent<Text>().text = PlayerPrefs.GetString("PlayerName")+"'S Highscore";
        scoreTitle.GetComponent<Text>().fontSize = 11;
        scoreTitle.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        scoreTitle.transform.SetParent(scoregroup.transform, false);

        //Opening
		Timing.RunCoroutine(TitleScreenInFX().CancelWith(gameObject));
		Timing.RunCoroutine(TitleInFX().CancelWith(gameObject));
	}

	//----STARTBUTTON

	public void ActivateStartButton(){
		// Public button target. The effect is a coroutine because the flicker needs timed waits.
		Timing.RunCoroutine(ActivateStartButtonFX().CancelWith(gameObject));
	}
	/// <summary>
	/// Fades the five menu buttons to transparent in 0.3 s and disables their Button components so
	/// they cannot be clicked during the fade. It fades the title, disables the start button, then
	/// flickers the start label.
	/// </summary>
	IEnumerator<float> ActivateStartButtonFX(){
		//Stop flashing text
		startButtonSequence.Kill();
		
		Text StartButtontText = StartButtonRef.GetComponent<Text>();
						
		//StartButton,RateMebutton,Settingbutton,Titlebutton,Policybutton FX
		ListOfScoreButtonRef.GetComponent<Button>().enabled = false;
        ListOfScoreButtonRef.GetComponent<Image>().DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.3f).SetEase(Ease.OutExpo);
		RateMeButtonRef.GetComponent<Button>().enabled = false;
        RateMeButtonRef.GetComponent<Image>().DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.3f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<Button>().enabled = false;
        PolicyButtonRef.GetComponent<Image>().DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.3f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<Button>().enabled = false;
        SettingButtonRef.GetComponent<Image>().DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.3f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<Button>().enabled = false;
        CreditsButtonRef.GetComponent<Image>().DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.3f).SetEase(Ease.OutExpo);
		
		//Main title fade
		titleFXTween.Kill();
		// The earlier title tween is killed first so a running fade-in cannot compete with this
		// fade-out on the same colour.
		titleFXTween = TitleRenderRef.GetComponent<Image>().DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.3f).SetEase(Ease.OutExpo);
		
		//Disable btn
		StartButtonRef.transform.parent.GetComponent<Button>().enabled = false;

		// The loop runs 11 times (0 to 10 inclusive). Each pass shows opaque white, then fully
		// transparent black, with two 0.01 s waits: about 0.22 s of flicker in total, ending
		// invisible.
		for (int i = 0; i <= 10; i++)
		{
			StartButtontText.color = new Color(1f, 1f, 1f, 1f);
			yield return Timing.WaitForSeconds(0.01f);
			StartButtontText.color = new Color(0f, 0f, 0f, 0f);
			yield return Timing.WaitForSeconds(0.01f);
		}
		yield return 0f;
	}

	//----SPANNER
	
	public void ActivateSpannerButton(){
		//FX
        MasterAudio.PlaySound("Score In");
        // Stops every active DOTween tween, including the flash sequence and any title fade. The
        // moves below then start from wherever objects currently are, with no older tween still
        // driving them.
        DOTween.KillAll();
		//MainMenu anim
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		// -150 moves all five menu buttons off screen below. The matching closer brings them back
		// to 220 and 70.
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		//TitleScreen anim
		TitleScreenRef1.transform.DOLocalMoveX(-5.0f, 0.51f).SetEase(Ease.OutExpo);
		// The four title panels slide out in alternating directions to x = ±5. Panel 1 takes 0.51
		// s, the others 0.5 s.
		TitleScreenRef2.transform.DOLocalMoveX(5.0f, 0.5f).SetEase(Ease.OutExpo);
		TitleScreenRef3.transform.DOLocalMoveX(-5.0f, 0.5f).SetEase(Ease.OutExpo);
		TitleScreenRef4.transform.DOLocalMoveX(5.0f, 0.5f).SetEase(Ease.OutExpo);
		//Main title fade
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.5f);
		//Spanner text anim
		spannerText.GetComponent<RectTransform>().DOAnchorPosY(185.0f, 0.5f).SetEase(Ease.OutExpo);
		// On-screen Y values for the settings panel. DeactivateSpannerButton sends these same
		// objects to far-negative, off-screen values.
		ResetButtonRef.GetComponent<RectTransform>().DOAnchorPosY(100.0f, 0.5f).SetEase(Ease.OutExpo);
		RestoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-20.0f, 0.5f).SetEase(Ease.OutExpo);
		BackButton2Ref.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);

		//Stop flashing text
		startButtonSequence.Kill();
		// Fades the label to transparent in 0.2 s so it does not stay frozen mid-flash.
		StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 0.2f).SetEase(Ease.Linear);

		//Disable btn
		StartButtonRef.transform.gameObject.GetComponentInParent<Button>().enabled = false;
	}
	/// <summary>
	/// Reverses ActivateSpannerButton. The menu returns to its Start positions, TitleScreenInFX
	/// slides the panels back to x 0.1, and the title fades to opaque in 0.5 s.
	/// </summary>
	public void DeactivateSpannerButton(){
		//FX
        MasterAudio.PlaySound("Score Out");
        DOTween.KillAll();
		//MainMenu anim
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		//TitleScreen anim
		Timing.RunCoroutine(TitleScreenInFX().CancelWith(gameObject));
		//Main title fade
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 1.0f), 0.5f);
		//Spanner text anim
		spannerText.GetComponent<RectTransform>().DOAnchorPosY(-950.0f, 0.5f).SetEase(Ease.OutExpo);
		// Off-screen resting Y values for the settings objects. They must stay well outside the
		// view.
		ResetButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-1030.0f, 0.5f).SetEase(Ease.OutExpo);
		RestoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-1150.0f, 0.5f).SetEase(Ease.OutExpo);
		BackButton2Ref.GetComponent<RectTransform>().DOAnchorPosY(-420.0f, 0.5f).SetEase(Ease.OutExpo);
		
		//Start flashing text
		startButtonSequence = DOTween.Sequence().SetLoops(-1);
		// This cycle starts by fading to white, then to transparent. Each half takes 1 s.
		startButtonSequence.Append(StartButtonRef.GetComponent<Text>().DOColor(Color.white, 1.0f)).Append(StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 1.0f));

		//Enarble btn
		StartButtonRef.transform.gameObject.GetComponentInParent<Button>().enabled = true;
	}

	//----RATEME

	public void ActivateRateMeButton(){
		//FX
        MasterAudio.PlaySound("Score In");
        DOTween.KillAll();
		//MainMenu anim
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		//TitleScreen anim
		TitleScreenRef1.transform.DOLocalMoveX(-5.0f, 0.51f).SetEase(Ease.OutExpo);
		TitleScreenRef2.transform.DOLocalMoveX(5.0f, 0.5f).SetEase(Ease.OutExpo);
		TitleScreenRef3.transform.DOLocalMoveX(-5.0f, 0.5f).SetEase(Ease.OutExpo);
		TitleScreenRef4.transform.DOLocalMoveX(5.0f, 0.5f).SetEase(Ease.OutExpo);
		//Main title fade
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.5f);
		//RateMe text anim
		RateMeTextRef.GetComponent<RectTransform>().DOAnchorPosY(50.0f, 0.5f).SetEase(Ease.OutExpo);
		// On-screen Y values for the rate panel: text at 50, the yes button at -100 and its back
		// button at 70.
		RateMeYesRef.GetComponent<RectTransform>().DOAnchorPosY(-100.0f, 0.5f).SetEase(Ease.OutExpo);
		BackButton4Ref.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);

		//Stop flashing text
		startButtonSequence.Kill();
		StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 0.2f).SetEase(Ease.Linear);

		//Disable btn
		StartButtonRef.transform.gameObject.GetComponentInParent<Button>().enabled = false;
	}
	public void DeactivateRateMeButton(){
		//FX
        MasterAudio.PlaySound("Score Out");
        DOTween.KillAll();
		//MainMenu anim
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		//TitleScreen anim
		Timing.RunCoroutine(TitleScreenInFX().CancelWith(gameObject));
		//Main title fade
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 1.0f), 0.5f);
		//RateMe text anim
		RateMeTextRef.GetComponent<RectTransform>().DOAnchorPosY(-1500.0f, 0.5f).SetEase(Ease.OutExpo);
		// Off-screen values for the rate panel. DeactivateRateMeButton is the only shown method
		// that moves these objects out.
		RateMeYesRef.GetComponent<RectTransform>().DOAnchorPosY(-1030.0f, 0.5f).SetEase(Ease.OutExpo);
		BackButton4Ref.GetComponent<RectTransform>().DOAnchorPosY(-420.0f, 0.5f).SetEase(Ease.OutExpo);

		//Start flashing text
		startButtonSequence = DOTween.Sequence().SetLoops(-1);
		startButtonSequence.Append(StartButtonRef.GetComponent<Text>().DOColor(Color.white, 1.0f)).Append(StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 1.0f));

		//Enarble btn
		StartButtonRef.transform.gameObject.GetComponentInParent<Button>().enabled = true;
	}

	//----RESET

	public void ActivateResetButton(){
		//YesButton
		ResetYesRef.SetActive(true);
		// The reset confirmation appears instantly through SetActive, with no tween. Yes and No
		// sit on one row at Y -160, 125 units either side of centre, with the prompt text at Y 55.
		ResetYesRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-125.0f, -160.0f, 0);
		//NoButton
		ResetNoRef.SetActive(true);
		ResetNoRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(125.0f, -160.0f, 0);
		//Text
		ResetTextRef.SetActive(true);
		ResetTextRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 55, 0);
		
		//So you cant click others
		spannerText.SetActive(false);
		// The settings objects are deactivated while the confirmation shows, so they cannot be
		// clicked. DeactivateResetYesButton reactivates them.
		ResetButtonRef.SetActive(false);
		RestoreButtonRef.SetActive(false);
		BackButton2Ref.SetActive(false);
	}
	public void ActivateResetYesButton(){
		
	}
	/// <summary>
	/// Exact reverse of ActivateResetButton. It restores the four settings objects and hides the
	/// reset Yes, No and text.
	/// </summary>
	public void DeactivateResetYesButton(){
		//So you can click others
		spannerText.SetActive(true);
		ResetButtonRef.SetActive(true);
		RestoreButtonRef.SetActive(true);
		BackButton2Ref.SetActive(true);

		//NO&YES
		ResetYesRef.SetActive(false);
		ResetNoRef.SetActive(false);
		ResetTextRef.SetActive(false);
	}

	//----RESTORE
	public void ActivateRestoreButton(){
		//YesButton
		RestoreYesRef.SetActive(true);
		// Same layout as the reset confirmation, but the buttons sit at Y -130 and the text at Y
		// 40.
		RestoreYesRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-125.0f, -130.0f, 0);
		//NoButton
		RestoreNoRef.SetActive(true);
		RestoreNoRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(125.0f, -130.0f, 0);
		//Text
		RestoreTextRef.SetActive(true);
		RestoreTextRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 40, 0);
		
		//So you cant click others
		spannerText.SetActive(false);
		// Hides the same four settings objects as ActivateResetButton, so only one confirmation
		// can be used at a time.
		ResetButtonRef.SetActive(false);
		RestoreButtonRef.SetActive(false);
		BackButton2Ref.SetActive(false);
	}
	public void ActivateRestoreYesButton(){
		
	}
	/// <summary>
	/// Reverse of ActivateRestoreButton. It restores the settings objects and hides the restore
	/// confirmation.
	/// </summary>
	public void DeactivateRestoreYesButton(){
		//So you can click others
		spannerText.SetActive(true);
		ResetButtonRef.SetActive(true);
		RestoreButtonRef.SetActive(true);
		BackButton2Ref.SetActive(true);

		//NO&YES
		RestoreYesRef.SetActive(false);
		RestoreNoRef.SetActive(false);
		RestoreTextRef.SetActive(false);
	}

	//----SCORE
	
	public void ActivateScoreButton(){
		//FX
        MasterAudio.PlaySound("Score In");
        DOTween.KillAll();
		//MainMenu anim
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		//TitleScreen anim
		TitleScreenRef1.transform.DOLocalMoveX(-5.0f, 0.51f).SetEase(Ease.OutExpo);
		TitleScreenRef2.transform.DOLocalMoveX(5.0f, 0.5f).SetEase(Ease.OutExpo);
		TitleScreenRef3.transform.DOLocalMoveX(-5.0f, 0.5f).SetEase(Ease.OutExpo);
		TitleScreenRef4.transform.DOLocalMoveX(5.0f, 0.5f).SetEase(Ease.OutExpo);
		//Main title fade
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.5f);
		//Score text anim
		ScoreTextRef.GetComponent<RectTransform>().DOAnchorPosY(1200.0f, 0.5f).SetEase(Ease.OutExpo);
		BackButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		LocalButtonRef.GetComponent<RectTransform>().DOAnchorPosY(250.0f, 0.5f).SetEase(Ease.OutExpo);
		GlobalButtonRef.GetComponent<RectTransform>().DOAnchorPosY(250.0f, 0.5f).SetEase(Ease.OutExpo);
		

		//Stop flashing text
		startButtonSequence.Kill();
		StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 0.2f).SetEase(Ease.Linear);

		//Disable btn
		StartButtonRef.transform.gameObject.GetComponentInParent<Button>().enabled = false;
	}
	public void DeactivateScoreButton(){
		//FX
        MasterAudio.PlaySound("Score Out");
        DOTween.KillAll();
		//MainMenu anim
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		//TitleScreen anim
		Timing.RunCoroutine(TitleScreenInFX().CancelWith(gameObject));
		//Main title fade
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 1.0f), 0.5f);
		//Score text anim
		ScoreTextRef.GetComponent<RectTransform>().DOAnchorPosY(-120f, 0.5f).SetEase(Ease.OutExpo);
		// Off-screen values for the score panel and its buttons, all restored together on close.
		BackButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-340f, 0.5f).SetEase(Ease.OutExpo);
		LocalButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-250f, 0.5f).SetEase(Ease.OutExpo);
		GlobalButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-250f, 0.5f).SetEase(Ease.OutExpo);

		//Start flashing text
		startButtonSequence = DOTween.Sequence().SetLoops(-1);
		startButtonSequence.Append(StartButtonRef.GetComponent<Text>().DOColor(Color.white, 1.0f)).Append(StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 1.0f));

		//Enarble btn
		StartButtonRef.transform.gameObject.GetComponentInParent<Button>().enabled = true;
	}

	//----CREDITS

	public void ActivateCreditsButton(){
		//FX
        MasterAudio.PlaySound("Score In");
        DOTween.KillAll();
		//MainMenu anim
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-150.0f, 0.5f).SetEase(Ease.OutExpo);
		//TitleScreen anim
		TitleScreenRef1.transform.DOLocalMoveX(-5.0f, 0.51f).SetEase(Ease.OutExpo);
		TitleScreenRef2.transform.DOLocalMoveX(5.0f, 0.5f).SetEase(Ease.OutExpo);
		TitleScreenRef3.transform.DOLocalMoveX(-5.0f, 0.5f).SetEase(Ease.OutExpo);
		TitleScreenRef4.transform.DOLocalMoveX(5.0f, 0.5f).SetEase(Ease.OutExpo);
		//Main title fade
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 0.5f);
		//Credits text anim
		BackButton3Ref.GetComponent<RectTransform>().DOAnchorPosY(70f, 0.5f).SetEase(Ease.OutExpo);
		// On-screen Y values for the credits objects. DeactivateCreditsButton sends each to a
		// far-negative value.
		LogoRef.GetComponent<RectTransform>().DOAnchorPosY(250f, 0.5f).SetEase(Ease.OutExpo);
		DesignedRef.GetComponent<RectTransform>().DOAnchorPosY(-60f, 0.5f).SetEase(Ease.OutExpo);
		MusicRef.GetComponent<RectTransform>().DOAnchorPosY(-210f, 0.5f).SetEase(Ease.OutExpo);
		VersionRef.GetComponent<RectTransform>().DOAnchorPosY(40f, 0.5f).SetEase(Ease.OutExpo);

		//Stop flashing text
		startButtonSequence.Kill();
		StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 0.2f).SetEase(Ease.Linear);

		//Disable btn
		StartButtonRef.transform.gameObject.GetComponentInParent<Button>().enabled = false;
	}
	public void DeactivateCreditsButton(){
		//FX
        MasterAudio.PlaySound("Score Out");
        DOTween.KillAll();
		//MainMenu anim
		ListOfScoreButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		RateMeButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		PolicyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		SettingButtonRef.GetComponent<RectTransform>().DOAnchorPosY(220.0f, 0.5f).SetEase(Ease.OutExpo);
		CreditsButtonRef.GetComponent<RectTransform>().DOAnchorPosY(70.0f, 0.5f).SetEase(Ease.OutExpo);
		//TitleScreen anim
		Timing.RunCoroutine(TitleScreenInFX().CancelWith(gameObject));
		//Main title fade
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 1.0f), 0.5f);
		//Credits text anim
		BackButton3Ref.GetComponent<RectTransform>().DOAnchorPosY(-500f, 0.5f).SetEase(Ease.OutExpo);
		// Off-screen Y values for the credits objects.
		LogoRef.GetComponent<RectTransform>().DOAnchorPosY(-1200f, 0.5f).SetEase(Ease.OutExpo);
		DesignedRef.GetComponent<RectTransform>().DOAnchorPosY(-1320f, 0.5f).SetEase(Ease.OutExpo);
		MusicRef.GetComponent<RectTransform>().DOAnchorPosY(-1470f, 0.5f).SetEase(Ease.OutExpo);
		VersionRef.GetComponent<RectTransform>().DOAnchorPosY(-400f, 0.5f).SetEase(Ease.OutExpo);

		//Start flashing text
		startButtonSequence = DOTween.Sequence().SetLoops(-1);
		startButtonSequence.Append(StartButtonRef.GetComponent<Text>().DOColor(Color.white, 1.0f)).Append(StartButtonRef.GetComponent<Text>().DOColor(transparentWhite, 1.0f));

		//Enarble btn
		StartButtonRef.transform.gameObject.GetComponentInParent<Button>().enabled = true;
	}

	//----NextScreen
	public void ActivateNextScreenFX(){
		// Slides the object to local x 0 over 1 s. It plays no sound and does not call KillAll, so
		// other tweens keep running.
		NextScreenFXRef.transform.DOLocalMoveX(0.0f, 1.0f).SetEase(Ease.OutExpo);
	}

	//----TitleScreen
	IEnumerator<float> TitleScreenInFX(){
		//Slide title screens in
		TitleScreenRef1.transform.DOLocalMoveX(0.1f, 1.0f).SetEase(Ease.OutExpo);
		TitleScreenRef2.transform.DOLocalMoveX(0.1f, 1.0f).SetEase(Ease.OutExpo);
		TitleScreenRef3.transform.DOLocalMoveX(0.1f, 2.0f).SetEase(Ease.OutExpo);
		TitleScreenRef4.transform.DOLocalMoveX(0.1f, 2.0f).SetEase(Ease.OutExpo);
		yield return 0f;
	}
	IEnumerator<float> TitleInFX(){
		//Fade title in
		titleFXTween = TitleRenderRef.DOColor(new Vector4(1.0f, 1.0f, 1.0f, 1.0f), 2.0f);
		yield return 0f;
	}
}

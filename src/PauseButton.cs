/*
 * Handles button presses for the in-game pause menu and the start screen menus. Start caches
 * GameData and StateManager from "GameManager", but caches the overlay PreFX only in the "Play
 * State" scene and the start UIFX only in the "Start Screen" scene, so each handler works only in
 * the scene whose reference it uses. Most menu actions run as MovementEffects coroutines tied to
 * this object: they hide the menu buttons and banner, set Time.timeScale to 1, start an overlay
 * effect, wait for it, then switch or restart the StateManager state. The score handlers fill ten
 * rows of UIFX text from PlayerPrefs or the leaderboard.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class PauseButton: MonoBehaviour {
	
	// Public
	public GameObject BaseBottom;
	public GameObject BackToMenuButtonRef;
	public GameObject SetupButtonRef;
	public GameObject ResumeButtonRef;
	public GameObject RestartButtonRef;
	public GameObject GameScoreRef;
	public GameObject BackButtonRef;
	public GameObject LocalScoreButtonRef;
	public GameObject GlobalScoreButtonRef;
	public GameObject PauseButtonRef;


	// Private
	private dreamloLeaderBoard dreamloRef;
	private StateManager manager;
	private PreFX preFXRef;
	private UIFX startUIRef;
	private  Transform ListOfScore;
	/// <summary>
	/// Starts false and becomes true only in OnBackToMenuFX, just before the switch to StartScreen.
	/// </summary>
	public bool GotoMenu;
	private string allScore;
	private GameData gameDataRef;
	
	// Functions
	
	
	void Start()
	{
		GotoMenu = false;
		gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
		manager = GameObject.Find("GameManager").GetComponent<StateManager>();
		// Both lookups depend on the loaded scene name; in any other scene preFXRef and startUIRef
		// stay null.
		if(Application.loadedLevelName == "Play State")
		{
			preFXRef = GameObject.Find("OverlayFX").GetComponent<PreFX>();
		}

		if(Application.loadedLevelName == "Start Screen")
		{
			startUIRef = GameObject.Find("Start UI").GetComponent<UIFX>();
		}
	}



	public void OnPolicyButton()
	{
		// Open link
		Application.OpenURL("https://policy.example/home");
	}

	
	/// <summary>
	/// Shows the four menu buttons, hides the pause button image, dims the bottom bar and pauses
	/// the overlay; OnResumeButton undoes each of these steps.
	/// </summary>
	public void OnPauseButton()
	{
		BackToMenuButtonRef.SetActive(true);
		ResumeButtonRef.SetActive(true);
		SetupButtonRef.SetActive(true);
		RestartButtonRef.SetActive(true);

		// Deactivate pause button
		PauseButtonRef.GetComponent<Image>().enabled = false;

		// Zero saturation with value 0.5 gives mid-gray; OnResumeButton uses value 1 for white.
		BaseBottom.GetComponent<Image>().color = Color.HSVToRGB(0f,0f,0.5f);

		GameObject.Find("OverlayFX").GetComponent<PreFX>().Pause();
	}
	
	public void OnSetupButton()
	{
		Timing.RunCoroutine(OnSetupFX().CancelWith(gameObject));
		
	}

	/// <summary>
	/// Buttons, score and timeScale are reset first, then preFXRef.Closed starts the overlay
	/// effect, and the switch to SetupState waits 0.5 seconds so that effect can play first.
	/// </summary>
	private IEnumerator<float> OnSetupFX()	
	{
		MasterAudio.PlaySound("Back");
		GameObject.Find("GameManager").GetComponent<GameData>().bannerView.Hide();
		BackToMenuButtonRef.SetActive(false);
		ResumeButtonRef.SetActive(false);
		SetupButtonRef.SetActive(false);
		RestartButtonRef.SetActive(false);

		if(GameScoreRef != null)
		{
			GameScoreRef.SetActive(false);
		}

		Time.timeScale = 1f;
		
		preFXRef.Closed();
		
		yield return Timing.WaitForSeconds(0.5f);
		manager.SwitchState(new SetupState(manager));
		
		yield return 0f;
	}
	
	public void OnBackToMenuButton()
	{
		Timing.RunCoroutine(OnBackToMenuFX().CancelWith(gameObject));
		
	}
	
	/// <summary>
	/// Same teardown as OnSetupFX, except GotoMenu is raised and the target is StartScreen.
	/// </summary>
	private IEnumerator<float> OnBackToMenuFX()	
	{
		
		// clear all
		MasterAudio.PlaySound("Back");
		GameObject.Find("GameManager").GetComponent<GameData>().bannerView.Hide();
		BackToMenuButtonRef.SetActive(false);
		SetupButtonRef.SetActive(false);
		ResumeButtonRef.SetActive(false);
		RestartButtonRef.SetActive(false);

		if(GameScoreRef != null)
		{
			GameScoreRef.SetActive(false);
		}

		Time.timeScale = 1f;
		

		// close prefx
		preFXRef.Closed();
		
		yield return Timing.WaitForSeconds(0.5f);
		
		GotoMenu = true;
		
		// move to start state
		manager.SwitchState(new StartScreen(manager));
		
		yield return 0f;
	}

	public void OnLocalButton()
	{
		Timing.RunCoroutine(OnLocalFX().CancelWith(gameObject));
	}
	
	/// <summary>
	/// Locks the Back, Local and Global buttons for the one second the text scramble takes, then
	/// unlocks them.
	/// </summary>
	private IEnumerator<float> OnLocalFX()	
	{
		// Set button
		BackButtonRef.GetComponent<Button>().interactable = false;
		LocalScoreButtonRef.GetComponent<Button>().interactable = false;
		GlobalScoreButtonRef.GetComponent<Button>().interactable = false;

		UIFX UIFXRef = GameObject.Find("Start UI").GetComponent<UIFX>();

		MasterAudio.PlaySound("Score In");
		// layout
		for(int i = 0 ; i <= 9 ; i++)
		{
			// A stored 0, which is also what GetInt returns for a missing key, counts as an empty
			// slot, so all four texts of that row scramble to empty.
			if(PlayerPrefs.GetInt("Score" + (i + 1)) == 0)
			{
				UIFXRef.pos[i].GetComponent<RectTransform>().localPosition = new Vector3(-2f, -20f - (i) * 1.5f, 0f);
				UIFXRef.pos[i].GetComponent<Text>().DOText(string.Empty, 1f, true, ScrambleMode.All);
				
				UIFXRef.score[i].GetComponent<RectTransform>().localPosition = new Vector3(1f, -20f - (i) * 1.5f, 0f);
				UIFXRef.score[i].GetComponent<Text>().DOText(string.Empty, 1f, true, ScrambleMode.All);
				
				UIFXRef.playername[i].GetComponent<RectTransform>().localPosition = new Vector3(2f, -20f - (i) * 1.5f, 0f);
				UIFXRef.playername[i].GetComponent<Text>().DOText(string.Empty, 1f, true, ScrambleMode.All);

				UIFXRef.type[i].GetComponent<RectTransform>().localPosition = new Vector3(6f, -19.8f - (i) * 1.5f, 0f);
				UIFXRef.type[i].GetComponent<Text>().DOText(string.Empty, 1f, true, ScrambleMode.All);
			}
			else
			{
				UIFXRef.pos[i].GetComponent<RectTransform>().localPosition = new Vector3(-2f, -20f - (i) * 1.5f, 0f);
				// i+1 is added as numbers before "." is appended, so row 0 shows "1.".
				UIFXRef.pos[i].GetComponent<Text>().DOText((i+1 + ".").ToString(), 1f, true, ScrambleMode.All);
				
				UIFXRef.score[i].GetComponent<RectTransform>().localPosition = new Vector3(1f, -20f - (i) * 1.5f, 0f);
				UIFXRef.score[i].GetComponent<Text>().DOText((PlayerPrefs.GetInt("Score" + (i + 1))).ToString(), 1f, true, ScrambleMode.All);
				
				UIFXRef.playername[i].GetComponent<RectTransform>().localPosition = new Vector3(2f, -20f - (i) * 1.5f, 0f);
				// Local rows show no player name; the title line below carries it instead.
				UIFXRef.playername[i].GetComponent<Text>().DOText(string.Empty, 1f, true, ScrambleMode.All);

				
				UIFXRef.type[i].GetComponent<RectTransform>().localPosition = new Vector3(6f, -19.8f - (i) * 1.5f, 0f);
				UIFXRef.type[i].GetComponent<Text>().DOText("Type\n" + (PlayerPrefs.GetInt("Type" + (i + 1))).ToString(), 1f, true, ScrambleMode.All);
			}
		}

		// name
		UIFXRef.scoreTitle.GetComponent<Text>().DOText(PlayerPrefs.GetString("PlayerName")+"'S Highscore", 1f, true, ScrambleMode.All);

		yield return Timing.WaitForSeconds(1f);

		// Set button
		BackButtonRef.GetComponent<Button>().interactable = true;
		LocalScoreButtonRef.GetComponent<Button>().interactable = true;
		GlobalScoreButtonRef.GetComponent<Button>().interactable = true;
		yield return 0f;
	}

	public void OnGlobalButton()
	{
		Timing.RunCoroutine(OnGlobalFX().CancelWith(gameObject));
	}

	/// <summary>
	/// Fetches the scene's leaderboard sorted high to low, lays out up to ten rows with columns at
	/// x -4, -2.5, 4 and 8.5 instead of the local layout, then blanks the rows the list did not
	/// fill.
	/// </summary>
	private IEnumerator<float> OnGlobalFX()	
	{
		dreamloRef = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
		MasterAudio.PlaySound("Score In");
		// Set button
		BackButtonRef.GetComponent<Button>().interactable = false;
		LocalScoreButtonRef.GetComponent<Button>().interactable = false;
		GlobalScoreButtonRef.GetComponent<Button>().interactable = false;

		UIFX UIFXRef = GameObject.Find("Start UI").GetComponent<UIFX>();
		var scoreList = dreamloRef.ToListHighToLow();




		// A null list is only logged; scoreCount then becomes 0, so all ten rows are blanked below
		// and the title keeps its previous text.
		if(scoreList == null)
		{
			Debug.Log("null");
		}
		else
		{
			int maxListNumber = 10;
			
			int listIndex = 0;
			
			foreach(var score in scoreList)
			{
				
				UIFXRef.pos[listIndex].GetComponent<RectTransform>().localPosition = new Vector3(-4f, -20f - (listIndex) * 1.5f, 0f);
				
				UIFXRef.pos[listIndex].GetComponent<Text>().DOText((listIndex+1 + ".").ToString(), 1.2f, true, ScrambleMode.All);
				
				
				UIFXRef.playername[listIndex].GetComponent<RectTransform>().localPosition = new Vector3(-2.5f, -20f - (listIndex) * 1.5f, 0f);
				
				UIFXRef.playername[listIndex].GetComponent<Text>().DOText((score.playerName).ToString(), 1.2f, true, ScrambleMode.All);
				
				
				UIFXRef.score[listIndex].GetComponent<RectTransform>().localPosition = new Vector3(4f, -20f - (listIndex) * 1.5f, 0f);
				
				UIFXRef.score[listIndex].GetComponent<Text>().DOText((score.score).ToString(), 1.2f, true, ScrambleMode.All);
				
				UIFXRef.type[listIndex].GetComponent<RectTransform>().localPosition = new Vector3(8.5f, -19.8f - (listIndex) * 1.5f, 0f);
				// The type column shows the entry's seconds field.
				UIFXRef.type[listIndex].GetComponent<Text>().DOText("Type\n" + (score.seconds).ToString(), 1.2f, true, ScrambleMode.All);
				
				listIndex++;
				
				// Caps the layout at ten rows, the same count the local view and the blanking loop
				// use.
				if(listIndex >= maxListNumber)
					break;
			}

			UIFXRef.scoreTitle.GetComponent<Text>().DOText("Global Highscore", 1.2f, true, ScrambleMode.All);
		}
		
		int scoreCount = scoreList == null ? 0 : scoreList.Count;
		Debug.Log(scoreCount);
		
		// Only rows past the end of the list are cleared: with 4 scores, rows 4 to 9 are blanked;
		// with ten or more, none are.
		if(scoreCount < 10)
		{
			for(int i = scoreCount ; i < 10 ; i++)
			{
				
				UIFXRef.pos[i].GetComponent<RectTransform>().localPosition = new Vector3(-4f, -20f - (i) * 1.5f, 0f);
				UIFXRef.pos[i].GetComponent<Text>().DOText(string.Empty, 2f, true, ScrambleMode.All);
				
				UIFXRef.playername[i].GetComponent<RectTransform>().localPosition = new Vector3(-2.5f, -20f - (i) * 1.5f, 0f);
				UIFXRef.playername[i].GetComponent<Text>().DOText(string.Empty, 2f, true, ScrambleMode.All);

				UIFXRef.score[i].GetComponent<RectTransform>().localPosition = new Vector3(4f, -20f - (i) * 1.5f, 0f);
				UIFXRef.score[i].GetComponent<Text>().DOText(string.Empty, 2f, true, ScrambleMode.All);
				
				UIFXRef.type[i].GetComponent<RectTransform>().localPosition = new Vector3(8.5f, -19.8f - (i) * 1.5f, 0f);
				UIFXRef.type[i].GetComponent<Text>().DOText(string.Empty, 1f, true, ScrambleMode.All);
			}
		}
		yield return Timing.WaitForSeconds(1f);
		
		// Set button
		BackButtonRef.GetComponent<Button>().interactable = true;
		LocalScoreButtonRef.GetComponent<Button>().interactable = true;
		GlobalScoreButtonRef.GetComponent<Button>().interactable = true;
		yield return 0f;
	}
	
	
	/// <summary>
	/// Runs at once rather than as a coroutine: restores the white bar and pause button, kills the
	/// overlay tweens, makes OverlayFX fully transparent and sets timeScale back to 1.
	/// </summary>
	public void OnResumeButton()
	{
		// Sound
		MasterAudio.PlaySound("Back");
		GameObject.Find("GameManager").GetComponent<GameData>().bannerView.Hide();
		
		BaseBottom.GetComponent<Image>().color = Color.HSVToRGB(0f,0f,1f);
		BackToMenuButtonRef.SetActive(false);
		ResumeButtonRef.SetActive(false);
		SetupButtonRef.SetActive(false);
		RestartButtonRef.SetActive(false);

		
		// Activate pause button
		PauseButtonRef.GetComponent<Image>().enabled = true;
		
		// ********************************* PREFX HERE ****************
		// kill all tween play, disappear
		preFXRef.KillAll();
		GameObject.Find("OverlayFX").GetComponent<SpriteRenderer>().color = new Vector4(0f,0f,0f,0f);
		
		Time.timeScale = 1f;
	}
	
	public void OnRestartButton()
	{
		Timing.RunCoroutine(RestartFX().CancelWith(gameObject));		
	}
	
	
	/// <summary>
	/// Clears running overlay tweens, then starts TunnelEnter and gives it 1.5 seconds before
	/// restarting.
	/// </summary>
	private IEnumerator<float> RestartFX()	
	{
		MasterAudio.PlaySound("Back");
		GameObject.Find("GameManager").GetComponent<GameData>().bannerView.Hide();
		BackToMenuButtonRef.SetActive(false);
		ResumeButtonRef.SetActive(false);
		SetupButtonRef.SetActive(false);
		RestartButtonRef.SetActive(false);
		
		
		if(GameScoreRef != null)
		{
			GameScoreRef.SetActive(false);
		}

		// ********************************* PREFX HERE ****************
		preFXRef.KillAll();
		Time.timeScale = 1f;
		
		// skip preFX then do soemting
		preFXRef.TunnelEnter();
		
		yield return Timing.WaitForSeconds(1.5f);

		// Random.Range with ints excludes the upper bound, so it yields 1 to 14 and an ad is tried
		// about once in 14 restarts, and never once purchased is true.
		if(Random.Range(1,15) == 1 && !gameDataRef.purchased)
		{
			ShowRewardedAd();
		}
		else
		{
			manager.Restart();
		}


		yield return 0f;
	}

	/// <summary>
	/// If the placement is not ready the game restarts at once; otherwise the restart waits for
	/// HandleShowResult after the ad ends. The "Back" sound plays either way.
	/// </summary>
	public void ShowRewardedAd() 
	{
		if (Advertisement.IsReady("rewardedVideo")) 
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);

		}
		else
		{
			manager.Restart();
		}
		MasterAudio.PlaySound("Back");
	}		
	private void HandleShowResult(ShowResult result)
	{
		switch (result) 
		{
		// Whether the ad finished, was skipped or failed, the game restarts.
		case ShowResult.Finished:

			Debug.Log("The ad was successfully shown.");
				
			manager.Restart();

				break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			manager.Restart();
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			manager.Restart();
			break;
		}
	}

	public void OnStartButton()
	{
		MasterAudio.PlaySound("Menu Button"); 
		Timing.RunCoroutine(NextScreenFX().CancelWith(gameObject));
		
	}
	/// <summary>
	/// The start button effect gets 0.3 seconds before the next-screen effect, and SetupState
	/// follows 0.5 seconds later, 0.8 seconds after the press.
	/// </summary>
	private IEnumerator<float> NextScreenFX()	
	{
		UIFX UIFXRef = GameObject.Find("Start UI").GetComponent<UIFX>();
		UIFXRef.ActivateStartButton();
		yield return Timing.WaitForSeconds(0.3f);
		UIFXRef.ActivateNextScreenFX();
		yield return Timing.WaitForSeconds(0.5f);
		
		manager.SwitchState(new SetupState(manager));
		
		yield return 0f;
	}

	/// <summary>
	/// These start screen handlers go through startUIRef, which is set only in the "Start Screen"
	/// scene.
	/// </summary>
	public void OnScoreButton()
	{
		startUIRef.ActivateScoreButton();
	}

	public void OnSpannerButton()
	{

		startUIRef.ActivateSpannerButton();
	}
	public void OnResetButton()
	{
		startUIRef.ActivateResetButton();
	}

	/// <summary>
	/// Clears the first-time flag and stored player name, then reloads "Splash Screen";
	/// OnRestoreYesButton reloads the same scene without touching PlayerPrefs.
	/// </summary>
	public void OnResetYesButton()
	{
		PlayerPrefs.SetInt("FirstTime", 0);
		PlayerPrefs.SetString("PlayerName", string.Empty);
		Application.LoadLevel("Splash Screen");
	}
	public void OnResetNoButton()
	{
		startUIRef.DeactivateResetYesButton();
	}

	public void OnRestoreButton()
	{
		startUIRef.ActivateRestoreButton();
	}

	public void OnRestoreYesButton()	
	{
		Application.LoadLevel("Splash Screen");
	}

	public void OnRestoreNoButton()
	{
		startUIRef.DeactivateRestoreYesButton();
	}

	public void OnRateMeButton()
	{
		startUIRef.ActivateRateMeButton();
	}
	public void OnRateOKButton()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
	}
	public void OnCreditsButton()
	{
		startUIRef.ActivateCreditsButton();
	}

	/// <summary>
	/// Each numbered back button closes a different start screen panel: score, spanner, credits and
	/// rate-me.
	/// </summary>
	public void OnBackButton()
	{
		startUIRef.GetComponent<UIFX>().DeactivateScoreButton();

	}
	public void OnBackButton2()
	{
		startUIRef.GetComponent<UIFX>().DeactivateSpannerButton();
	}
	public void OnBackButton3()
	{
		startUIRef.GetComponent<UIFX>().DeactivateCreditsButton();
	}
	public void OnBackButton4()
	{
		startUIRef.GetComponent<UIFX>().DeactivateRateMeButton();
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records each run at death (HeroControl.BarLive): the distance goes into the local top ten that
/// UIFX and PauseButton show (PlayerPrefs Score1..Score10 / Type1..Type10, high to low, 0 = empty
/// row) and onto the dreamlo score server. dreamlo's "dreamloPrefab" lives in the Start Screen, not
/// in the Play State, so a run waits here (GameManager survives scene loads) until a loaded scene
/// has a score server.
/// </summary>
public class Leaderboard : MonoBehaviour {

	const int TableSize = 10;

	class Run {
		public string playerName;
		public int score;
		public int type;
	}
	List<Run> pendingRuns = new List<Run>();
	string checkedLevel;

	void Update () {
		// A score server comes with a scene, so it is looked for once per loaded scene.
		if (pendingRuns.Count > 0 && checkedLevel != Application.loadedLevelName) {
			PostPending ();
		}
	}

	public void AddScore () {
		// Rounded as the game over screen shows it (PreFX.ShowButtons, "f0").
		int score = Mathf.RoundToInt (GameObject.Find ("Platform Spawner").GetComponent<PlatformSpawner> ().GameTime);
		int type = WeaponType (GameObject.Find ("Hero").GetComponent<HeroControl> ());

		AddLocal (score, type);
		pendingRuns.Add (new Run { playerName = PlayerPrefs.GetString ("PlayerName"), score = score, type = type });
		PostPending ();
	}

	/// <summary>
	/// Inserts the run at its rank; the rows below shift down one and the tenth falls off. A tie
	/// goes below the older score; a run of 0 (the empty row's mark) finds no rank.
	/// </summary>
	void AddLocal (int score, int type) {
		int rank = 1;
		while (rank <= TableSize && PlayerPrefs.GetInt ("Score" + rank) >= score) {
			rank++;
		}
		if (rank > TableSize) {
			return;
		}
		for (int i = TableSize; i > rank; i--) {
			PlayerPrefs.SetInt ("Score" + i, PlayerPrefs.GetInt ("Score" + (i - 1)));
			PlayerPrefs.SetInt ("Type" + i, PlayerPrefs.GetInt ("Type" + (i - 1)));
		}
		PlayerPrefs.SetInt ("Score" + rank, score);
		PlayerPrefs.SetInt ("Type" + rank, type);
		PlayerPrefs.Save ();
	}

	void PostPending () {
		checkedLevel = Application.loadedLevelName;
		dreamloLeaderBoard dreamloRef = dreamloLeaderBoard.GetSceneDreamloLeaderboard ();
		if (dreamloRef == null) {
			return;
		}
		foreach (Run run in pendingRuns) {
			dreamloRef.AddScore (run.playerName, run.score, run.type);
		}
		pendingRuns.Clear ();
	}

	// Type = the weapon the hero died with, numbered as SwitchFire and the pickups number it (1 basic, 3 V, 5 short, 7 laser, 9 double, 11 wide).
	int WeaponType (HeroControl heroControlRef) {
		// The current (non-frenzy) weapon, matched against the weapon prefabs.
		GameObject fire = heroControlRef.fireCurrentNormal;
		GameObject[] fires = { heroControlRef.FireBasic, heroControlRef.FireV, heroControlRef.FireShort,
			heroControlRef.FireLaser, heroControlRef.FireDouble, heroControlRef.FireWide };
		for (int i = 0; i < fires.Length; i++) {
			if (fire == fires [i]) {
				return i * 2 + 1;
			}
		}
		return 1;
	}
}

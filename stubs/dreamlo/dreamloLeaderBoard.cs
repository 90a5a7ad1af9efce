// Stand-in for the dreamlo online leaderboard client (dreamloLeaderBoard): the component on the
// object "dreamloPrefab". No network: the scores posted to it are kept in this process, in a static
// list, so they survive scene loads as they would on the server, and are cleared by Engine.Reset.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
	public struct Score
	{
		public string playerName;
		public int score;
		public int seconds;
	}

	// The server's table: one row per player name, in the order the names first arrived.
	static readonly List<Score> scores = new List<Score>();

	static dreamloLeaderBoard()
	{
		Engine.OnReset += () => scores.Clear();
	}

	/// <summary>The component on the scene object "dreamloPrefab"; null when there is none.</summary>
	public static dreamloLeaderBoard GetSceneDreamloLeaderboard()
	{
		GameObject go = GameObject.Find("dreamloPrefab");
		if (go == null) return null;
		return go.GetComponent<dreamloLeaderBoard>();
	}

	/// <summary>Posts a score. A player keeps their best: a lower or equal score leaves the row as it
	/// is; a higher one replaces its score and seconds.</summary>
	public void AddScore(string playerName, int totalScore, int totalSeconds)
	{
		var entry = new Score { playerName = playerName, score = totalScore, seconds = totalSeconds };
		int i = scores.FindIndex(s => s.playerName == playerName);
		if (i < 0) scores.Add(entry);
		else if (totalScore > scores[i].score) scores[i] = entry;
	}

	/// <summary>Every row, highest score first (ties in the order the names first arrived); never null.</summary>
	public List<Score> ToListHighToLow() => scores.OrderByDescending(s => s.score).ToList();
}

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// On "Setup UI", beside SetupUIFX: shows the saved skill points of the five stats (the PlayerPrefs
/// keys GameData reads) and hides the skill controls when Ready is pressed. Each array below holds
/// one entry per stat, in the order of Stats: Attack, Health, Fuel, Jump, SP.
/// </summary>
public class SkillPoint : MonoBehaviour
{
	static readonly string[] Stats = { "Attack", "Health", "Fuel", "Jump", "SP" };

	// The "<stat>Point" value and the "<stat>Level" value of each stat, as plain numbers.
	public Text[] PointTexts = new Text[5];
	public Text[] LevelTexts = new Text[5];
	public Text UnusedPointText;

	// Each row holds one pip per point slot. Slots past the stat's points are tagged
	// "EmptySkillPoint", so SetupUIFX deactivates them on Ready and only the earned pips stay.
	public Transform[] PointRows = new Transform[5];
	public Color FilledColor = Color.white;
	public Color EmptyColor = new Color(1f, 1f, 1f, 0.25f);

	// The skill controls (the + and - buttons) that RemoveAllButtons takes off the screen.
	public GameObject[] SkillButtons = new GameObject[0];

	void Start ()
	{
		RefreshAll();
	}

	/// <summary>
	/// Redraws every stat and the unused points from PlayerPrefs.
	/// </summary>
	public void RefreshAll ()
	{
		for (int i = 0; i < Stats.Length; i++) {
			ShowStat(i);
		}
		UnusedPointText.text = PlayerPrefs.GetInt("UnusedPoint").ToString();
	}

	/// <summary>
	/// Redraws the attack row alone.
	/// </summary>
	public void CheckAttackPoint ()
	{
		ShowStat(0);
	}

	/// <summary>
	/// Ready was pressed: each control stops taking presses at once, fades out in 0.3 s like the
	/// Back and HowTo buttons, then is deactivated.
	/// </summary>
	public void RemoveAllButtons ()
	{
		foreach (GameObject buttonRef in SkillButtons) {
			GameObject target = buttonRef;
			target.GetComponent<Button>().enabled = false;
			target.GetComponent<Image>().DOColor(new Vector4(1f, 1f, 1f, 0f), 0.3f).SetEase(Ease.OutExpo)
				.OnComplete(() => target.SetActive(false));
		}
	}

	void ShowStat (int i)
	{
		int points = PlayerPrefs.GetInt(Stats[i] + "Point");
		PointTexts[i].text = points.ToString();
		LevelTexts[i].text = PlayerPrefs.GetInt(Stats[i] + "Level").ToString();
		for (int slot = 0; slot < PointRows[i].childCount; slot++) {
			GameObject pip = PointRows[i].GetChild(slot).gameObject;
			bool filled = slot < points;
			pip.tag = filled ? "Untagged" : "EmptySkillPoint";
			pip.GetComponent<Image>().color = filled ? FilledColor : EmptyColor;
		}
	}
}

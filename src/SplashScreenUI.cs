using UnityEngine;

/// <summary>
/// On the splash scene's "Camera": moves on to the Start Screen once the name is entered.
/// </summary>
public class SplashScreenUI : MonoBehaviour
{
	public void EnterStartScreen ()
	{
		StateManager manager = GameObject.Find("GameManager").GetComponent<StateManager>();
		manager.SwitchState(new StartScreen(manager));
	}
}

/*
 * State that loads the "Splash Screen" scene when built, unless it is already active. It then
 * waits in ShowIt for a button press or key before handing control to PlayState.
 */
using UnityEngine;
using Assets.Code.States;



public class SplashScreen : IStateBase
{
	private StateManager manager;

	public SplashScreen(StateManager managerRef)
	{
		manager = managerRef;
		
		if (Application.loadedLevelName != "Splash Screen")
		{
			Application.LoadLevel("Splash Screen");
		}
	}

	
	// Use this for initialization
	void Start () {

	}
	
	public void StateUpdate()
	{
	}
	
	public void ShowIt()
	{
		
		// Either a click on the on-screen button or any key pressed this frame switches state.
		if (GUI.Button(new Rect(10, 10, 250, 60), "Press Here or Any Key to Continue") || Input.anyKeyDown) {	
			manager.SwitchState(new PlayState(manager));
		}
	}
	
	void Update () {
		
	}

	public void SingleCallEvent()
	{
		
	}
	
}

/*
 * State that loads the "Start Screen" scene when constructed, unless it is already active. Its
 * update, drawing and single-call hooks do nothing.
 */
using UnityEngine;
using Assets.Code.States;



public class StartScreen : IStateBase
{
	private StateManager manager;
	
	public StartScreen(StateManager managerRef)
	{
		manager = managerRef;
		
		if (Application.loadedLevelName != "Start Screen")
		{
			Application.LoadLevel("Start Screen");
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
	}

	public void SingleCallEvent()
	{
		
	}
	
}

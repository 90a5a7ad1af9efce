using UnityEngine;
using Assets.Code.States;

public class PlayState : IStateBase
{
	private StateManager manager;
	
	public  bool GoToMenuRef = false;
	
	public PlayState(StateManager managerRef)
	{
		manager = managerRef;
		
		// Loads the Play State scene only when another scene is active, so creating this state
		// there does not reload it.
		if (Application.loadedLevelName != "Play State")
		{
			Application.LoadLevel("Play State");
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
	// this function is a part of every single state
	public void SingleCallEvent()
	{
		
		manager.SwitchState(new StartScreen(manager));
		
	}
	
}

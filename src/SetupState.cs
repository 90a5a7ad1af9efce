using UnityEngine;
using Assets.Code.States;

public class SetupState : IStateBase
{
	private StateManager manager;
	
	public  bool GoToMenuRef = false;
	
	public SetupState(StateManager managerRef)
	{
		manager = managerRef;
		
		// Loads the Setup State scene only when another scene is active, so creating this state
		// there does not reload it.
		if (Application.loadedLevelName != "Setup State")
		{
			Application.LoadLevel("Setup State");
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

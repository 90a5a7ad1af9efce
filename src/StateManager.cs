using UnityEngine;
using Assets.Code.States;

/// <summary>
/// Holds the active state on "GameManager". One instance lives through every scene load; the copy a
/// reloaded Splash Screen brings is removed, and the kept one starts over in the SplashScreen state.
/// </summary>
public class StateManager : MonoBehaviour
{
	private static StateManager instanceRef;
	private IStateBase activeState;

	void Awake ()
	{
		if (instanceRef == null) {
			instanceRef = this;
			DontDestroyOnLoad(gameObject);
		} else {
			instanceRef.activeState = new SplashScreen(instanceRef);
			DestroyImmediate(gameObject);
		}
	}

	void Start ()
	{
		activeState = new SplashScreen(this);
	}

	void Update ()
	{
		if (activeState != null)
			activeState.StateUpdate();
	}

	void OnGUI ()
	{
		if (activeState != null)
			activeState.ShowIt();
	}

	public void SwitchState (IStateBase newState)
	{
		activeState = newState;
	}

	public void Restart ()
	{
		Application.LoadLevel("Play State");
	}
}

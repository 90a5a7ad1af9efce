namespace Assets.Code.States
{
	/// <summary>
	/// A game state: StateManager calls StateUpdate each frame and ShowIt from OnGUI.
	/// </summary>
	public interface IStateBase
	{
		void StateUpdate();
		void ShowIt();
		void SingleCallEvent();
	}
}

/*
 * Temporary control screen: the back button returns to the game state, and forward, brake and
 * boost each set their GameEngine flag true while pressed and false on release.
 */
using UnityEngine;

public class UiState_gameTempUi : UiState {
	
	
	
	
	public override void Init() {
		
		AddEvent("btnBack",UiButtonEventLink.eTypes.onClick,Goto,UiManager.eStates.stateGame);

		// Down and up events are paired, so the flag is held only while the button is pressed.
		AddEvent("btnForward",UiButtonEventLink.eTypes.onDown,OnAccelerateDown);	
		AddEvent("btnForward",UiButtonEventLink.eTypes.onUp,OnAccelerateUp);	

		AddEvent("btnBreak",UiButtonEventLink.eTypes.onDown,OnBreakDown);	
		AddEvent("btnBreak",UiButtonEventLink.eTypes.onUp,OnBreakUp);	

		AddEvent("btnBoost",UiButtonEventLink.eTypes.onDown,OnBoostDown);	
		AddEvent("btnBoost",UiButtonEventLink.eTypes.onUp,OnBoostUp);	

	}
	
	public override void Enter() {
		
	}

	private void OnAccelerateDown(params object[] args){
		GameEngine.instance.SetAccelerate (true);
	}

	private void OnAccelerateUp(params object[] args){
		GameEngine.instance.SetAccelerate (false);
	}

	private void OnBreakDown(params object[] args){
		GameEngine.instance.SetBreak (true);
	}
	
	private void OnBreakUp(params object[] args){
		GameEngine.instance.SetBreak (false);
	}

	private void OnBoostDown(params object[] args){
		GameEngine.instance.SetBoost (true);
	}
	
	private void OnBoostUp(params object[] args){
		GameEngine.instance.SetBoost (false);
	}
}

/// <summary>
/// Implements the story menu state. Start opens level select, Lucky opens the lucky state, and both
/// Settings and Like open settings.
/// </summary>
public class UiState_story : UiState
{
	public override void Init()
	{
		AddEvent("btnStart", UiButtonEventLink.eTypes.onClick, StartGame);
		
		AddEvent("btnLucky", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateLucky);
		AddEvent("btnSettings", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateSettings);
		AddEvent("btnLike", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateSettings);
	}

	void StartGame(params object[] args) { 
		UiManager.Goto(UiManager.eStates.stateLevelSelect);
	}

	void Update()
	{

	}
}

/*
 * Implements the pause menu state. Init wires the buttons and three sliders once, and Enter
 * reloads the slider positions from LocalStorage each time the menu opens. Slider changes write to
 * LocalStorage and apply the new volume or control setting right away. Going home records
 * analytics, stores the enabled consumables, resets all consumables and saves the shop.
 */
using UnityEngine;
using System.Collections.Generic;


public class UiState_paused : UiState
{
	private UiFxTitleMessage fxTitle; 
	private UISlider sliderFx;
	private UISlider sliderMusic;
	private UISlider sliderTiltControl;

	public override void Init()
	{
		AddEvent("btnHome", UiButtonEventLink.eTypes.onClick, OnClickGoHome);
		AddEvent("btnShowHelp", UiButtonEventLink.eTypes.onClick, OnClickShowHelp);
		AddEvent("btnPlay", UiButtonEventLink.eTypes.onClick, Goto, UiManager.eStates.stateGame);
		
		fxTitle = transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>(); 
		
		sliderFx = transform.Find("SliderFx").GetComponent<UISlider>();
		sliderMusic = transform.Find("SliderMusic").GetComponent<UISlider>();
		sliderFx.onValueChange += OnDragFx;
		sliderMusic.onValueChange += OnDragMusic;
		
		sliderTiltControl = transform.Find("SliderTiltControl").GetComponent<UISlider>();
		sliderTiltControl.onValueChange += OnDragTiltControl;
		// Two steps turn the tilt slider into a switch: 0 means normal controls and 1 means
		// reversed.
		sliderTiltControl.numberOfSteps = 2;
		
	}
	void OnClickShowHelp(params object[] args)
	{
		UiManager.Goto(UiManager.eStates.stateIntroHelp);
	}

	void OnClickGoHome(params object[] args)
	{
		// The value is the number of whole seconds since the race started.
		GoogleAnalyticsHelper.TrackEvent("level"+NumberFormat.MakeDigits(LocalStorage.zoneSelected+1,2),"quit", (int)(Time.time-UiManager.game.timeStartRace));


		// VECHICAL SHOP STUFF:

		// Remember Last Selected:
		var consumeables = Shop.vehicleConfig.GetItems(ShopItem.eType.consumable);

		
		// The array is sized by the active count but filled by checking enabled, so the two counts
		// must agree. Example: items 0 and 2 enabled give [0, 2], which are positions in the full
		// consumable list.
		int countActive= Shop.vehicleConfig.GetItemsActive(ShopItem.eType.consumable).Count;
		int[] aSels=new int[countActive];

		int index=0, i;
		for(i=0; i < consumeables.Count; i++){
			ShopItem item=consumeables[i];
			
			if(item.enabled){
				aSels[index]=i;
				index++;
			}
		}
		
		LocalStorage.lastSelectedConsumeables=aSels;

		// Reset everything:
		foreach(ShopVehicleConfig config in Shop.items_vehicleConfigs){
			List<ShopItem> items=config.GetItems(ShopItem.eType.consumable);

			foreach(ShopItem item in items){
				item.buyLevel=-1;
				item.enabled=false;
			}
		}
		
		Shop.SaveData();
		UiManager.GotoHome();

	}

	public override void Destroy()
	{
		sliderFx.onValueChange -= OnDragFx;
		sliderMusic.onValueChange -= OnDragMusic;
		sliderTiltControl.onValueChange -= OnDragTiltControl;
	}
	
	public override void Enter()
	{
		GoogleAnalyticsHelper.TrackEvent("menu","pause");

		fxTitle.TweenMessage(Translate.Get("pTitle").Split('|'));
		
		sliderFx.sliderValue = LocalStorage.volumeFx;
		sliderMusic.sliderValue = LocalStorage.volumeMusic;
		
		float valTilt=0;
		// Maps the stored bool onto the two-step slider.
		if(LocalStorage.reverseControls){
			valTilt=1f;
		}
		sliderTiltControl.sliderValue = valTilt;
		snapTiltSlider( valTilt );
	}

	public override void Leave()
	{
	}
	
	private void snapTiltSlider(float inVal){

	}
	
	
	private void OnDragFx(float val)
	{
		LocalStorage.volumeFx = val;
		Sfx.DefaultVolume( LocalStorage.volumeFx);
	}
	
	private void OnDragMusic(float val)
	{
		LocalStorage.volumeMusic = val;
		Sfx.Volume("music_game", LocalStorage.volumeMusic);
	}
	private void OnDragTiltControl(float val)
	{
		float snapVal=0f;
		// Values above the midpoint count as reversed controls.
		if(val > 0.5f){
			snapVal =1f; 
			LocalStorage.reverseControls = true;
		}else{
			LocalStorage.reverseControls = false;
		}
		snapTiltSlider(snapVal);
	}

}

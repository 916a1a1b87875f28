/*
 * Implements the settings state, which has a sound tab and a help tab. The sound tab holds the
 * effects, music and tilt sliders, and the help tab shows one of seven pages, stepped through with
 * previous and next. Init activates every panel once, and from then on ShowTab and ShowHelpPage
 * choose what is visible by toggling UIPanel.enabled. Slider changes update LocalStorage, which is
 * saved on each tab switch.
 */
using UnityEngine;
using System;


public class UiState_settings : UiState
{
	public enum eType : int
	{
		sound,
		help
	}

	private UiFxTitleMessage fxTitle; 
	
	private UIPanel mPanelSound;
	private UIPanel[] mPanelHelp;

	private UISlider sliderFx;
	private UISlider sliderMusic;
	private UISlider sliderTiltControl;
	private int showHelpPageLast;

	public override void Init()
	{
		AddEvent("btnHome", UiButtonEventLink.eTypes.onClick, GoBack);
		
		AddEvent("btnTabA", UiButtonEventLink.eTypes.onClick, ShowTab, eType.sound);
		AddEvent("btnTabB", UiButtonEventLink.eTypes.onClick, ShowTab, eType.help);
	
		AddEvent("btnPrevious", UiButtonEventLink.eTypes.onClick, ShowHelpPagePrevious);
		AddEvent("btnNext", UiButtonEventLink.eTypes.onClick, ShowHelpPageNext);

		
		sliderFx = transform.Find("_tabViewSound/SliderFx").GetComponent<UISlider>();
		sliderMusic = transform.Find("_tabViewSound/SliderMusic").GetComponent<UISlider>();
		sliderFx.onValueChange += OnDragFx;
		sliderMusic.onValueChange += OnDragMusic;
		
		sliderTiltControl = transform.Find("_tabViewSound/SliderTiltControl").GetComponent<UISlider>();
		sliderTiltControl.onValueChange += OnDragTiltControl;
		// Two steps make the tilt slider a switch: 0 means normal and 1 means reversed.
		sliderTiltControl.numberOfSteps = 2;
		
		
		fxTitle = transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>(); 

		mPanelSound = transform.Find("_tabViewSound").GetComponent<UIPanel>();
		


		// Seven help pages; ShowHelpPage wraps indices using this length.
		mPanelHelp = new UIPanel[7];

		mPanelHelp[0] = transform.Find("_tabViewHelp0").GetComponent<UIPanel>();
		mPanelHelp[1] = transform.Find("_tabViewHelp1").GetComponent<UIPanel>();
		// The _pc variants of pages 1 to 4 are deactivated and never shown.
		transform.Find("_tabViewHelp1_pc").gameObject.SetActive(false);
		
		mPanelHelp[2] = transform.Find("_tabViewHelp2").GetComponent<UIPanel>();
		transform.Find("_tabViewHelp2_pc").gameObject.SetActive(false);
		
		mPanelHelp[3] = transform.Find("_tabViewHelp3").GetComponent<UIPanel>();
		transform.Find("_tabViewHelp3_pc").gameObject.SetActive(false);
		
		mPanelHelp[4] = transform.Find("_tabViewHelp4").GetComponent<UIPanel>();
		transform.Find("_tabViewHelp4_pc").gameObject.SetActive(false);
		
		mPanelHelp[5] = transform.Find("_tabViewHelp5").GetComponent<UIPanel>();
		
		mPanelHelp[6] = transform.Find("_tabViewHelp6").GetComponent<UIPanel>();
	
		
		foreach(Transform tt in transform){
			// An index of 0 means the child's name begins with "sprMeteor".
			if(tt.name.IndexOf("sprMeteor")==0){
				tt.gameObject.SetActive(false);
			}
		}
		
		// Panels stay active from here on, and only their enabled flag changes.
		mPanelSound.gameObject.SetActive(true);
		
		foreach(UIPanel p in mPanelHelp){
			p.gameObject.SetActive(true);
		}


	}

	public override void Enter()
	{
		
		fxTitle.TweenMessage(Translate.Get("sTitle").Split('|'));
		
		ShowTab( eType.sound );



	}

	public override void Destroy()
	{
		sliderFx.onValueChange -= OnDragFx;
		sliderMusic.onValueChange -= OnDragMusic;
		sliderTiltControl.onValueChange -= OnDragTiltControl;
	}

	private void OnDragFx(float val)
	{
		// Changes arriving while the state is not active are ignored.
		if(IS_ACTIVE){
			LocalStorage.volumeFx = val;
			Sfx.DefaultVolume( LocalStorage.volumeFx);
		}
	}
	private void OnDragMusic(float val)
	{
		if(IS_ACTIVE){
			LocalStorage.volumeMusic = val;
			// Sets the menu music track, while the pause state sets the game track.
			Sfx.Volume("music_menu", LocalStorage.volumeMusic);
		}
	}
	private void OnDragTiltControl(float val)
	{
		float snapVal=0f;
		if(val > 0.5f){
			snapVal =1f;
			LocalStorage.reverseControls = true;

		}else{
			LocalStorage.reverseControls = false;
		}
		snapTiltSlider(snapVal);
	}
	/// <summary>
	/// args[0] must be a boxed eType, as registered through AddEvent in Init.
	/// </summary>
	void ShowTab(params object[] args) { ShowTab((eType)args[0]); }
	void ShowTab(eType type)
	{

		// Persists the values the slider callbacks wrote to LocalStorage without saving.
		LocalStorage.Save();
		int i;
		
		string[] aBtns = new string[2]{"_L/btnTabA", "_L/btnTabB"};
		eType[] aTypes = new eType[2]{eType.sound, eType.help};
		
		for(i=0; i<aBtns.Length; i++){
			
			Transform goBtn = transform.Find(aBtns[i]);
			
			// The selected tab shows sprA and every other tab shows sprB.
			if(Array.IndexOf(aTypes, type)==i){
				goBtn.Find("sprB").gameObject.SetActive(false);
				goBtn.Find("sprA").gameObject.SetActive(true);
			}else{
				goBtn.Find("sprB").gameObject.SetActive(true);
				goBtn.Find("sprA").gameObject.SetActive(false);
			}
		}
		
		// Previous and next are shown only on the help tab.
		transform.Find("_BR/btnNext").gameObject.SetActive(type==eType.help);
		transform.Find("_BR/btnPrevious").gameObject.SetActive(type==eType.help);
		
		
		if(type==eType.help){
			GoogleAnalyticsHelper.TrackEvent("menu","settingsHelp");
			// Opening the help tab always starts at page 0.
			ShowHelpPage(0);
			mPanelSound.enabled = false;
			Debug.Log("UPDATE TILT CONTROL....");
		}
		
		else if(type==eType.sound){
			GoogleAnalyticsHelper.TrackEvent("menu","settingsSound");
			foreach(UIPanel p in mPanelHelp){
				p.enabled = false;
			}
			mPanelSound.enabled = true;

			// Sliders are reloaded from storage each time the sound tab opens.
			sliderFx.sliderValue = LocalStorage.volumeFx;
			sliderMusic.sliderValue = LocalStorage.volumeMusic;
			
			float valTilt=0;
			if(LocalStorage.reverseControls){
				valTilt=1f;
			}
			sliderTiltControl.sliderValue = valTilt;
			snapTiltSlider( valTilt );
			
			Debug.Log("LOAD: "+sliderFx.sliderValue+" , "+LocalStorage.volumeFx);
		}
		
	}
	
	private void snapTiltSlider(float inVal){
	}
	
	
	
	
	/// <summary>
	/// Adding max before the modulo wraps both ends. With 7 pages, -1 becomes 6 and 7 becomes 0.
	/// This holds for any nr down to -7.
	/// </summary>
	void ShowHelpPage(int nr)
	{
		int max=mPanelHelp.Length;
		nr = (nr+max) % max;

		Debug.Log("SHOW HELP.."+nr);
		int i;
		for(i=0; i<mPanelHelp.Length; i++){
			if(i==nr){
				mPanelHelp[i].enabled = true;
			}else{
				mPanelHelp[i].enabled = false;
			}
		}
		
		// Stored so that previous and next can step from the current page.
		showHelpPageLast = nr;
	}
	void ShowHelpPagePrevious(params object[] args) { ShowHelpPage( showHelpPageLast-1 );}
	void ShowHelpPageNext(params object[] args) { ShowHelpPage( showHelpPageLast+1 );}
}

/*
 * Routes NGUI input messages such as OnClick, OnPress, OnHover and OnSliderChange to callbacks
 * registered per event type. Each callback and its argument array are stored at the index of the
 * event type. A callback fires only when isReady allows it. Awake must run before setEvent,
 * because it creates the storage.
 */
using UnityEngine;
using System.Collections.Generic;



public class UiButtonEventLink : MonoBehaviour
{
	public delegate void dOnEvent(params object[] args);

	public enum eTypes : int
	{
		onClick,
		onDown,
		onUp, 
		OnSliderChange,
		onOver,
		onOut,
	}
	
	[HideInInspector]
	public dOnEvent[] aMethod;
	
	[HideInInspector]
	public List<object[]> aArgs;

	public static Texture2D cursorTextureRollOver;
	public static Texture2D cursorTextureNormal;

	/// <summary>
	/// Must equal the number of eTypes values, since arrays indexed by the enum are sized from it.
	/// </summary>
	private int countTypes=6;

	void Awake()
	{
		aMethod = new dOnEvent[countTypes];
		aArgs = new List<object[] > (countTypes);
		
		for (int i = 0; i < countTypes; i++)
		{
			aMethod[i] = null;
			aArgs.Add( (object[])null );
		}
	}

	public void setEvent(eTypes type, dOnEvent method)
	{ setEvent(type, method, null); }
	/// <summary>
	/// Registering onClick also overwrites onOver and onOut with the rollover helpers. A custom
	/// hover handler must therefore be set after the click handler.
	/// </summary>
	public void setEvent(eTypes type, dOnEvent method, params object[] args)
	{
		int i = (int)type;
		
		aMethod[i] = method;
		
		aArgs[i] = args;
		
		if (type == eTypes.onClick)
		{
			setEvent(eTypes.onOver, OnHelperRollOver);
			setEvent(eTypes.onOut, OnHelperRollOut);
		}
	}
	

	private void trigger(eTypes type)
	{
		// The callback receives the stored array itself, which is null when it was registered
		// without arguments.
		if (isReady() && aMethod[(int)type] != null) aMethod[(int)type](aArgs[(int)type]);
	}

	void OnClick() { trigger(eTypes.onClick); }
	void OnPress(bool isDown)
	{
		if (isDown) trigger(eTypes.onDown);
		else trigger(eTypes.onUp);
	}
	void OnSliderChange()
	{
		Debug.Log("SLIDE: ");
		trigger(eTypes.OnSliderChange);
	}
	
	void OnHover(bool isOver)
	{
		if (isOver) trigger(eTypes.onOver);
		else trigger(eTypes.onOut);
	}

	/// <summary>
	/// In scene index 0 events always fire. In other scenes they need a current UiState whose
	/// IS_ACTIVE is true, and they are dropped when there is no such state.
	/// </summary>
	private bool isReady()
	{
		if(Application.loadedLevel==0) return true;
		
		UiState state = UiManager.GetUiState(UiManager.ui_eStateNow);
		if(state!=null){
			return UiManager.GetUiState(UiManager.ui_eStateNow).IS_ACTIVE;
		}
		
		return false;
		
	}

	static void OnHelperRollOver(params object[] args) { OnHelperRollOverOut(true); }
	static void OnHelperRollOut(params object[] args) { OnHelperRollOverOut(false); }
	
	static private void OnHelperRollOverOut(bool isOver)
	{
	}

	public static void ResetCursor(){
	}
}

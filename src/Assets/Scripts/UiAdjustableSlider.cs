/*
 * Links a slider on this object to a scrolling UIPanel in both directions. While the user drags
 * the slider, OnDrag moves the panel; otherwise Update reads the panel's x position each frame and
 * sets the slider to match. The owner must call SetWdithScreen and SetWidthContent before
 * scrolling works, since both mappings use these widths. Update switches between the two modes
 * using the time of the last user slider change.
 */
using UnityEngine;

public class UiAdjustableSlider : MonoBehaviour 
{
	public UISprite sprBkg;
	public UIPanel panel;
	
	private UISlider mSlider;
	private float mWidthScreen;
	private float mWidthContent;
	private bool mSliderOverride;
	
	private float offsetBkg = 50.76758f;
	/// <summary>
	/// Added to the panel's resting offset of -(screen/2) in both OnDrag and
	/// SetSliderValueByDragPos, so the two mappings stay inverse to each other.
	/// </summary>
	private float mWidthContentExtend = 120;
	
	/// <summary>
	/// Zero means no user slider change yet, and Update ignores the timing checks in that case.
	/// </summary>
	private float mDragLastTime=0;
	private bool mDragIsDown = false;

	// Use this for initialization
	void Start () 
	{
		mSlider = GetComponent<UISlider>();
		mSlider.onValueChange += OnDrag;
	}
	

	public void Destroy(){
		mSlider.onValueChange -= OnDrag;
		mDragLastTime=0 ;
		mDragIsDown = false;
		mSliderOverride = false;
	}
	
	public void SetSliderValue(float x){
		mSlider.sliderValue = x;
	}
	/// <summary>
	/// Maps a panel x back to a slider value. Example: screen 800, content 1200, x = -480;
	/// subtracting the offset -280 gives -200, and -(-200)/400 = 0.5.
	/// </summary>
	public void SetSliderValueByDragPos(float x)
	{
		x-= -(mWidthScreen/2)+mWidthContentExtend;
		float max = (mWidthContent-mWidthScreen);
		// Raised while this method sets the value, so the resulting onValueChange is not taken as
		// a user drag in OnDrag.
		mSliderOverride = true;
		
		if(mWidthContent>mWidthScreen){
			mSlider.sliderValue = -x / max;
		}else{
			mSlider.sliderValue = 0;
		}
		mSliderOverride = false;
	}
	
	public void SetWdithScreen(float w)
	{
		mWidthScreen = w;
	}
	public void SetWidthContent(float w)
	{
		mWidthContent = w;
	}
	
	/// <summary>
	/// Resizes the track background, the collider and the slider's fullSize, with offsetBkg trimmed
	/// from each end. The old value is put back afterwards so the thumb is placed for the new size.
	/// </summary>
	public void SetWidthSlider(float w)
	{
		float oldSliderValue = mSlider.sliderValue;
		
		Vector3 sprPos = sprBkg.transform.localPosition;
		Vector3 sprScale = sprBkg.transform.localScale;
		sprBkg.transform.localPosition = new Vector3(-offsetBkg, sprPos.y, sprPos.z);
		sprBkg.transform.localScale = new Vector3(w, sprScale.y, sprScale.z);
		
		BoxCollider c = mSlider.gameObject.GetComponent<BoxCollider>();
		c.size = new Vector3(w - 2*offsetBkg, c.size.y, c.size.z);
		c.center = new Vector3((w - 2*offsetBkg)/2, c.center.y, c.center.z);
		mSlider.fullSize = new Vector2(w- 2*offsetBkg, mSlider.fullSize.y);
		
		mSlider.sliderValue = oldSliderValue;
	}
	
	/// <summary>
	/// Example with the same widths as above: val 0.5 gives dist = 0.5 * -400 + (-280) = -480.
	/// </summary>
	public void OnDrag(float val)
	{
		if(!mSliderOverride){
			mDragLastTime=Time.time;
			if(mDragIsDown){
				float dist;
				if(mWidthContent>mWidthScreen){
					float max = (mWidthContent-mWidthScreen);
					dist = val * -max;
				}else{
					dist = 0;
				}
	            dist+= -(mWidthScreen/2)+mWidthContentExtend;
	            // The clip centre moves opposite to the panel, so the visible window stays in
	            // place on screen while the content scrolls.
	            panel.clipRange = new Vector4(-dist, 0, panel.clipRange.z, panel.clipRange.w);
	            panel.transform.localPosition = new Vector3(dist, panel.transform.localPosition.y, panel.transform.localPosition.z);
			}
		}
	}
	
	void Update()
	{
		if(!mSliderOverride){
			float dragTimeDiff=Time.time - mDragLastTime;
			// A slider change within the last 0.2 s starts drag mode and turns off the panel's own
			// dragging and spring.
			if(!mDragIsDown && (dragTimeDiff) <= 0.2f && mDragLastTime!=0){
				mDragIsDown=true;

				panel.gameObject.GetComponent<UIDraggablePanel>().enabled = false;
				if(panel.gameObject.GetComponent<SpringPanel>()!=null){
					panel.gameObject.GetComponent<SpringPanel>().enabled = false;
				}



			}else if(mDragIsDown && dragTimeDiff >= 0.7f && mDragLastTime!=0){
				// Drag mode ends after 0.7 s without a slider change.
				mDragIsDown=false;
				panel.gameObject.GetComponent<UIDraggablePanel>().enabled = true;


			}else if(!mDragIsDown){
				// Outside drag mode, the slider follows the panel.
				SetSliderValueByDragPos(panel.transform.localPosition.x);
			}
		}
	}
}

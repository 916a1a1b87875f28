/// <summary>
/// Implements the product/competition screen state. Init wires the home button and an external-link
/// button, caches the labels and spinner, and hides the share-for-coins widgets. Enter refreshes
/// the title, coin total and copy texts each time the screen opens. Leave stops coroutines and
/// hides the spinner.
/// </summary>
public class UiState_product : UiState
{
	private FbWrapper fbWrapper;
	private UiFxSpinner fxSpinner; 
	private UiFxTitleMessage fxTitle; 
	private UILabel txtCoins;
	
	/// <summary>
	/// Reset to false on every Enter.
	/// </summary>
	private bool btnBlockShareFb;
	
	public override void Init()
	{
		AddEvent("btnHome", UiButtonEventLink.eTypes.onClick, GotoHome);

		
		AddEvent("btnEnterApollo", UiButtonEventLink.eTypes.onClick, OnClickEnterApollo);
		
		fxTitle = transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>();
		txtCoins = transform.Find("_TL/txtCoins").GetComponent<UILabel>();

		fxSpinner = GetComponentInChildren<UiFxSpinner>(); 
		
		// These four share widgets are hidden at Init, and CheckDisableShareUi hides the same four
		// again.
		transform.Find("_BL/btnShareForCoins").gameObject.SetActive(false);
		transform.Find("_BL/sprCoinTiny").gameObject.SetActive(false);
		transform.Find("_BL/txtShareForLabel").gameObject.SetActive(false);
		transform.Find("_BL/txtShareForValue").gameObject.SetActive(false);



		fxSpinner.Hide();
	}

	public override void Destroy()
	{
	}
	
	public override void Leave(){
		StopAllCoroutines();
		fxSpinner.Hide();
	}

	void OnClickEnterApollo(params object[] args)
	{
		OpenUrl.Open(Const.URL_LYNX_UNIVERSE_LSA_WEBSITE);
	}


	public override void Enter()
	{
		GoogleAnalyticsHelper.TrackEvent("menu","winATrip");
		fxSpinner.Hide();
		btnBlockShareFb = false;

		fxTitle.TweenMessage(Translate.Get("prTitle").Split('|'));

		txtCoins.text = Translate.FormatNumber(LocalStorage.coinsTotal);

		// Filled on each Enter even though the widget is hidden.
		transform.Find("_BL/txtShareForValue").GetComponent<UILabel>().text = Translate.FormatNumber(Const.COINS_REWARD_SHARE_PRODUCT_FB); 
		transform.Find("_BR/txtLegal").GetComponent<UILabel>().text = Const.COMPETITION_LEGAL_COPY.ToUpper();
		transform.Find("_TL/txtStory").GetComponent<UILabel>().text = Const.COMPETITION_STORY_COPY.ToUpper();

		CheckDisableShareUi();
	
	}

	private void CheckDisableShareUi(){
		
		
		// Acts only once the product has been shared; otherwise the widgets keep their current
		// state.
		if(LocalStorage.sharedProductOnFB){

			transform.Find("_BL/btnShareForCoins").gameObject.SetActive(false);
			transform.Find("_BL/sprCoinTiny").gameObject.SetActive(false);
			transform.Find("_BL/txtShareForLabel").gameObject.SetActive(false);
			transform.Find("_BL/txtShareForValue").gameObject.SetActive(false);

		}
	}
	
	



}

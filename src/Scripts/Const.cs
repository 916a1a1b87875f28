using UnityEngine;

/// <summary>
/// Settings of the build, addresses and the coin values of the game
/// Placeholder values are the plainest ones, and say so
/// </summary>
public class Const
{
	#region Build
	// the player's build: no debug, no resets, no overrides
	public static bool IS_DEBUG = false;
	public static bool DO_RESET_SETTINGS = false;
	public static bool DO_ENGINE_VARS_OVERRIDE = false;
	/// <summary>
	/// When true, the game state disables every sprite and label under it on Enter.
	/// </summary>
	public static bool DO_HIDE_UI_GAME = false;

	// the promotion closed 30/7/13 (hmWinTripLegal)
	public static bool IS_COMPETITION_TIME = false;

	// true while the game screen is shown
	public static bool IS_GAME_MODE = false;

	// no version number is given: the first one
	public static string VERSION_NUMBER = "1.0";

	public static Translate.eLanguage LANGUAGE = Translate.eLanguage.English;

	public enum eCountry
	{
		NotSelected,
		AU,
		NZ,
	}

	/// <summary>
	/// Starts as NotSelected, the enum's default, until SET_COUNTRY is called; INIT_TRANSLATED_VARS
	/// reads it.
	/// </summary>
	public static eCountry COUNTRY { get; private set; }

	public static void SET_COUNTRY(eCountry country)
	{
		COUNTRY = country;
	}

	/// <summary>
	/// phones are 16:9 or longer, tablets squarer (4:3, 16:10)
	/// </summary>
	public static bool IS_TABLET()
	{
		// Width over height: 1920x1080 gives 1.78, a phone; 2048x1536 gives 1.33, a tablet. The
		// game state draws the corner controls at 0.75 on tablets.
		return (float)Screen.width / Screen.height < 1.7f;
	}
	#endregion

	#region Accounts and addresses
	// the accounts are not set here: empty ones
	public static string GOOGLE_ANALYTICS_ACCOUNT_ID = string.Empty;
	public static string GOOGLE_ANALYTICS_DOMAIN = string.Empty;
	public static string ANDROID_PUBLIC_KEY = string.Empty;

	// the promotion's site is "novaorbit.example" (prButtonLabel); the other addresses are not given
	public static string URL_LYNX_UNIVERSE_LSA_WEBSITE = "http://novaorbit.example";
	public static string URL_WIN_TRIP_LEGAL = "http://novaorbit.example/terms";
	public static string URL_ALTERIX_LSA_WEBSITE = "http://lsa.example";
	public static string URL_ALTERIX_FACEBOOK = "http://facebook.example/lsa";
	public static string URL_ALTERIX_YOUTUBE = "http://youtube.example/lsa";
	public static string URL_STORE_IOS = "http://itunes.example/lsa";
	public static string URL_STORE_ANDROID = "http://play.example/lsa";
	#endregion

	#region Competition
	public static string COMPETITION_LEGAL_COPY = string.Empty;
	public static string COMPETITION_STORY_COPY = string.Empty;
	// no sprite is named: the plainest name
	public static string COMPETITION_LEGAL_SPLASH_SPRITENAME = "ui_home_legal";

	/// <summary>
	/// texts of the competition, after Translate.Init and the country are set
	/// </summary>
	public static void INIT_TRANSLATED_VARS()
	{
		COMPETITION_LEGAL_COPY = Translate.Get("hmWinTripLegal");
		// Only NZ gets hmWinTripMessage2; AU and NotSelected both get hmWinTripMessage4, so call
		// this after SET_COUNTRY.
		COMPETITION_STORY_COPY = Translate.Get(COUNTRY == eCountry.NZ ? "hmWinTripMessage2" : "hmWinTripMessage4");
	}
	#endregion

	#region Game
	// game units are metres: no scale is given
	public static float distanceUnitScale = 1f;

	// one lsa coin in each of the 9 zones (sHelpLsaCoins_description, "n/9" in zone select)
	public static int MAXIMUM_COINS_SPECIAL = 9;
	#endregion

	#region Coins
	// no amounts are given: plain round ones
	public static int COINS_AMOUNT_START = 0;
	public static int COINS_REWARD_LSA_COIN_COLLECTED = 1000;
	public static int COINS_REWARD_ALL_MISSION_COMPLETE = 1000;
	public static int COINS_REWARD_VISIT_LSA = 500;
	public static int COINS_REWARD_VISIT_FB = 500;
	public static int COINS_REWARD_VISIT_YT = 500;
	public static int COINS_REWARD_LIKE_FB = 500;
	public static int COINS_REWARD_SHARE_PRODUCT_FB = 500;
	/// <summary>
	/// The game over screen indexes this with LocalStorage.showedShareDistanceIndex, so that index
	/// must stay below the array's length, here 1.
	/// </summary>
	public static int[] COINS_REWARD_SHARE_DISTANCE_FB = new int[] { 500 };
	#endregion

	#region Space Balls
	// "You get 1 free game a day."
	public static int SPACE_BALLS_START = 1;
	public static int SPACE_BALLS_NEXT_ROUND_HOURS = 24;
	// "the game where everyone wins": the other balls pay a little; no amounts are given
	public static int[] SPACE_BALLS_PRICES = new int[] { 1000, 2000, 5000 };
	public static int SPACE_BALLS_PRICES_LOOSE = 100;
	#endregion
}

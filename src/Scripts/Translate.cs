/*
 * Builds an in-memory table that maps text ids to display strings and returns them on request.
 * Init must run first: it records the target language and then registers every entry through
 * Setup, which keeps only entries in that language and stores their keys lowercased. Get, Exists
 * and the replace overload all lowercase the id before lookup, so lookups ignore case, and Get
 * uppercases the result unless told not to. A missing id gives an empty string rather than an
 * exception. The table and the language are static, so one table serves the whole program.
 */
using UnityEngine;
using System.Collections.Generic;

public class Translate 
{
	// this class is for translating codes into words.

	public enum eLanguage
	{
		/// <summary>
		/// This is the only language defined, so every Setup call in Init matches the target and
		/// the whole table is loaded.
		/// </summary>
		English
	}
	/// <summary>
	/// Shared by every caller and never cleared, so entries last for the life of the program. Setup
	/// stores keys lowercased, so two ids that differ only in case map to the same key.
	/// </summary>
	static Dictionary<string,string> dictionary = new Dictionary<string,string>();
	/// <summary>
	/// Setup compares each entry's language against this value. It starts as English, and Init
	/// overwrites it before registering anything.
	/// </summary>
	static eLanguage targetLanguage = eLanguage.English;
	
	/// <summary>
	/// Run this once before any Get. The table is never cleared, so a second call would reach keys
	/// that are already present, and Dictionary.Add would throw ArgumentException on the first one.
	/// </summary>
	public static void Init (eLanguage targetLangage)
	{
		// This is assigned before the Setup calls because each Setup checks its entry against this
		// value. If it were set afterwards, entries would be filtered against the previous
		// language.
		targetLanguage = targetLangage;
		Setup ("ldTitle",eLanguage.English,"INITIATING SYSTEM...");
		
		//GAME
		Setup("gStartRace",eLanguage.English,"you are clear|for go!");
		Setup("gMeteorWarning",eLanguage.English,"warning|incoming asteroids");
		Setup("gStuntBonus",eLanguage.English,"stunt|bonus!!");
		Setup("gBuggyDestroyed",eLanguage.English,"your buggy|crashed!");
		Setup("gOutOfFuel",eLanguage.English,"you are|out of fuel!");
		Setup("gLowOnFuel",eLanguage.English,"warning your|fuel is low!");
		// '#' marks a spot that a caller fills through the three-argument Get, and Get returns '|'
		// unchanged along with the text around it. Because Get uppercases first,
		// Get("gReachedCheckpoint", "#", "3") returns "ZONE 3|UNLOCKED".
		Setup("gReachedCheckpoint",eLanguage.English,"zone #|unlocked");
		Setup("gReachedCheckpointAgain",eLanguage.English,"zone #|reached");
		Setup("gCollectedCoinSpecial",eLanguage.English,"you collected|an lsa coin");
		Setup("gMissionAchieved",eLanguage.English,"mission achieved|#");
		// The three airtime keys differ only in wording. Translate neither picks one of them nor
		// supplies the number that replaces '#'.
		Setup("gStuntAirTime0",eLanguage.English,"airtime|+#");
		Setup("gStuntAirTime1",eLanguage.English,"big airtime|+#");
		Setup("gStuntAirTime2",eLanguage.English,"suborbital|+#");

		Setup("gNewDistanceRecord",eLanguage.English,"new distance|record");
		// '#' sits directly before 'x' here, so replacing "#" with "2" gives "FRONT FLIP|2X" after
		// uppercasing.
		Setup("gStuntFlip",eLanguage.English,"Front flip|#x");
		Setup("gStuntBackFlip",eLanguage.English,"back flip|#x");
		Setup("gStuntWheelie",eLanguage.English,"wheelie stunt");
		Setup("gRevived",eLanguage.English,"revived!");
		Setup("gRadarDestroyed",eLanguage.English,"radar|destroyed");
		
		// In Game Help
		Setup("ihLabelForward",eLanguage.English,"press|to move forward and tilt backwards");
		Setup("ihLabelBackwards",eLanguage.English,"press|to reverse and tilt forwards");
		Setup("ihLabelBoost",eLanguage.English,"press|for extra boost");
		
		//HOME
		Setup("hmWinTripButton",eLanguage.English,"win a trip to space");
		// The 4 and 2 variants are separate keys with the number written into the text, so they
		// need no replacement.
		Setup("hmWinTripMessage4",eLanguage.English,"4 Winners will compete for the chance\nto go to space at the Nova Space Academy");
		Setup("hmWinTripMessage2",eLanguage.English,"2 Winners will compete for the chance\nto go to space at the Nova Space Academy");
		Setup("hmWinTripLegal",eLanguage.English,"BUY NOVA ORBIT TO ENTER PROMOTION CLOSES 30/7/13 VIEW TERMS & CONDITIONS");
		//STORY
		Setup("stTitle",eLanguage.English,"the story");
		// The "\n\n" sequences are stored as real newline characters and pass through ToUpper
		// unchanged, so the paragraph breaks stay in the returned text.
		Setup("stStory",eLanguage.English,"In 2013 The Nova Space Academy Sent 22 Civilians Into Space. And So Began A Long History Of Heroes And Subsequent Missions To Explore Heavenly Bodies.\n\nin 2020 The Lsa Moon Station Alpha Was Established. It Is Now A Training Ground For Elite Astronaut Recruits - Like You.\n\nyour Mission Is To Master The\nfleet Of Lsa Space Vehicles And\nleave A Man... Come Back A Hero.");
		Setup("stButtonSkip",eLanguage.English,"skip");
		
		//SPACEBALLS
		Setup("ssButtonBuyMoreGames",eLanguage.English,"buy more games");
		Setup("ssLabelGames",eLanguage.English,"games");
		Setup("ssTitle",eLanguage.English,"space balls");
		Setup("ssIntroText",eLanguage.English,"play the intergalactic game where everyone wins.\nPick a ball to claim your daily prize.");
		// A key ending in Pc is an alternate wording of the same key without the suffix. Translate
		// stores both and does not choose between them.
		Setup("ssIntroTextNoBallsLeft",eLanguage.English,"No more space balls left, wait for the next round\nor buy more space balls games.");
		Setup("ssIntroTextNoBallsLeftPc",eLanguage.English,"No more space balls left, wait for the next round.");
		Setup("ssCountDownNext",eLanguage.English,"next free game in #");
		
		Setup("ssDialogNoMoreTitle",eLanguage.English,"No games|left");
		Setup("ssDialogNoMoreBtnOk",eLanguage.English,"ok");
		Setup("ssDialogNoMoreBtnGetMore",eLanguage.English,"buy more games");
		Setup("ssDialogNoMoreMsgTop",eLanguage.English,"houston we have a problem.\nYou don't have any games left.");
		// '#' appears mid-sentence here. Replacing it with a value v gives "...NEXT FREE GAME IN
		// v." in uppercase.
		Setup("ssDialogNoMoreMsgBottom",eLanguage.English,"come back tomorrow or buy more games.\nNext free game in #.");
		Setup("ssDialogNoMoreMsgBottomPc",eLanguage.English,"come back tomorrow.\nNext free game in #.");
		
		Setup("ssDialogWonTitle",eLanguage.English,"you are a|winner");
		Setup("ssDialogWonBtnOk",eLanguage.English,"ok");
		Setup("ssDialogWonMsgTop",eLanguage.English,"Congratulations!\nYou won...");
		Setup("ssDialogWonMsgBottom",eLanguage.English,"You get 1 free game a day.");		
		Setup("ssNotificationMessageBody",eLanguage.English,"Space Balls time, Claim your free Space Balls game now!");
		//PROMOS
		Setup("prTitle",eLanguage.English,"WIN A TRIP TO SPACE");
		Setup("prNew",eLanguage.English,"new");
		Setup("prButtonLabel",eLanguage.English,"enter at novaorbit.example");
		
		//PAUSE
		Setup("pTitle",eLanguage.English,"paused");
		Setup("pButtonPlay",eLanguage.English,"play");
		Setup("pButtonShowHelp",eLanguage.English,"show help");
		
		//SETTINGS
		Setup("sTitle",eLanguage.English,"settings");
		Setup("sTabSoundTitle",eLanguage.English,"main");
		Setup("sTabHelpTitle",eLanguage.English,"help");
		
		//SETTINGS HELP
		Setup("sHelpStoryTitle",eLanguage.English,"1. the story");
		Setup("sHelpInterfaceTitle",eLanguage.English,"2. interface");
		
		Setup("sHelpControlsA_Title",eLanguage.English,"3.1 forward thrust button");
		Setup("sHelpControlsA_description",eLanguage.English,"press to move your vehicle forward and tilt backwards.");
		
		Setup("sHelpControlsB_Title",eLanguage.English,"3.2 reverse thrust button");
		Setup("sHelpControlsB_description",eLanguage.English,"press to reverse and tilt your vehicle forward.");
		
		Setup("sHelpControlsC_Title",eLanguage.English,"3.3 forward thrust button");
		Setup("sHelpControlsC_description",eLanguage.English,"press for extra boost\n\nUse boost to climb steep inclines or negotiate precarious situations.");
		
		
		Setup("sHelpHeroCoins_Title",eLanguage.English,"4. hero coins");
		Setup("sHelpHeroCoins_description",eLanguage.English,"collect hero coins to upgrade and buy new vehicles.");
		
		Setup("sHelpLsaCoins_Title",eLanguage.English,"5. lsa coins");
		Setup("sHelpLsaCoins_description",eLanguage.English,"A single lsa coin is hidden in each zone. find them for a big payout.");
		
		Setup("sHelpInterfaceFuelGauge",eLanguage.English,"fuel gauge");
		Setup("sHelpInterfaceBoostGauge",eLanguage.English,"boost gauge");
		Setup("sHelpInterfacePauseGame",eLanguage.English,"pause game");
		Setup("sHelpInterfaceHeroCoins",eLanguage.English,"hero coins");
		Setup("sHelpInterfaceReverseTiltFront",eLanguage.English,"reverse &\ntilt front");
		Setup("sHelpInterfaceForwardTiltBack",eLanguage.English,"forward &\ntilt back");
		Setup("sHelpInterfaceBoost",eLanguage.English,"boost");
		Setup("sHelpInterfaceBestDistance",eLanguage.English,"best distance");
		Setup("sHelpInterfaceDistance",eLanguage.English,"distance");
		Setup("sTiltClassic",eLanguage.English,"classic tilt");
		Setup("sTiltReverse",eLanguage.English,"reverse tilt");
		
		//CHOOSE MAP
		Setup("cTitle",eLanguage.English,"zone|select");
		Setup("cButtonNext",eLanguage.English,"next");
		Setup("cLsaCoinsLabel",eLanguage.English,"lsa coins");
		// cDescription0 to cDescription8 share one name pattern, so a key can be built by
		// appending an index to "cDescription". Exists can then test whether that index has an
		// entry.
		Setup("cDescription0",eLanguage.English,"start|moon station\nalpha");
		Setup("cDescription1",eLanguage.English,"apollo|interchange");
		Setup("cDescription2",eLanguage.English,"geminus|terminus");
		Setup("cDescription3",eLanguage.English,"mare crisium|outpost");
		Setup("cDescription4",eLanguage.English,"taruntius|terminus");
		Setup("cDescription5",eLanguage.English,"valco|facility");
		Setup("cDescription6",eLanguage.English,"maurolycus|terminus");
		Setup("cDescription7",eLanguage.English,"darkside|entry zone");
		Setup("cDescription8",eLanguage.English,"the sea of|eternity");

		//MENU LINKS
		Setup("lTitle",eLanguage.English,"The nova universe");
		Setup("lSubTitle",eLanguage.English,"Travel to the outer reaches of the internets\nfor more LSA awesomeness.");
		
		Setup("lLabelVisitFor",eLanguage.English,"visit for");
		Setup("lLabelLikeFor",eLanguage.English,"like for");
		
		//BUY
		Setup("bItemSpaceBallsTitle",eLanguage.English,"#x");
		Setup("bItemSpaceBallsLabel",eLanguage.English,"space balls games");
		Setup("bItemHeroCoinsLabel",eLanguage.English,"hero coins");
		Setup("bButtonBuy",eLanguage.English,"buy");
		Setup("bTitle",eLanguage.English,"BUY");
		Setup("bTitleSub",eLanguage.English,"buy hero coins and space balls games.");
		
		Setup("bErrorMessageTitle",eLanguage.English,"STORE NOT AVAILABLE");
		Setup("bErrorMessageBody",eLanguage.English,"The satellite uplink with the NOVA Lunar Racer Coin Store has been disrupted. Please check your connection and try again later.");
		Setup("bErrorMessageButton",eLanguage.English,"Ok");
		
		//MISSIONS
		
		Setup("mCollectCoins",eLanguage.English,"coin collector|collect # coins in a game");
		Setup("mDistanceWithoutCoins",eLanguage.English,"coin dodger|reach # metres without collecting any coins");
		Setup("mDistanceInTime30s",eLanguage.English,"speed demon|travel # metres distance in 30 seconds");
		Setup("mDistanceInTime60s",eLanguage.English,"speed demon|travel # metres distance in 60 seconds");
		Setup("mStuntsForward",eLanguage.English,"the acrobat|do # forward flips in a game");
		Setup("mStuntsBackward",eLanguage.English,"g-force junkie|Do # backflips in a game");
		Setup("mStuntsTimeAir",eLanguage.English,"gravity buster|# seconds flying through the air");
		Setup("mStuntTimeWheelie",eLanguage.English,"stunt master|do a wheelie for # seconds");
		Setup("mSkillDistanceAboveTrack",eLanguage.English,"blast off|fly # metres above the track");
		Setup("mDistanceWithoutBoost",eLanguage.English,"sweet ride|travel # metres without using boost");
		Setup("mWackyExplode",eLanguage.English,"safety test|explode your spacebuggy");
		
		Setup("gomTitleAll",eLanguage.English,"rank # missions");
		// Singular and plural wordings are separate keys: gomNoComplete and gomNoCompletePlural,
		// gomFewComplete and gomFewCompletePlural. Translate does not choose between them by
		// count.
		Setup("gomNoComplete",eLanguage.English,"to rank up complete|# more mission");
		Setup("gomNoCompletePlural",eLanguage.English,"to rank up complete|# more missions");
		Setup("gomFewComplete",eLanguage.English,"# new mission|completed");
		Setup("gomFewCompletePlural",eLanguage.English,"# new missions|completed");
		Setup("gomAllComplete",eLanguage.English,"completed!!!");
		Setup("gomBtnNext",eLanguage.English,"next");
		// With '#' replaced by "4", this gives "R:4".
		Setup("gomRankFormat",eLanguage.English,"R:#");
		
		Setup("goTitleGameOver",eLanguage.English,"game over");
		Setup("goNewRecord",eLanguage.English,"new record");
		Setup("goBtnPlayAgain",eLanguage.English,"play again");
		Setup("goShareForLabel",eLanguage.English,"share for");
		Setup("goDescriptionDistance",eLanguage.English,"distance");
		Setup("goDescriptionStunts",eLanguage.English,"stunts");
		Setup("goDescriptionCoinsCollected",eLanguage.English,"hero coins collected");
		Setup("goDescriptionCoinsTotal",eLanguage.English,"hero coins total");
		
		//HANGAR
		Setup("hTabMessagePowerups",eLanguage.English,"powerups|last for one|mission");
		Setup("hTabMessageUpgrades",eLanguage.English,"upgrades|ENHANCE YOUR|PERFORMANCE");
		Setup("hTabMessageVehicles",eLanguage.English,"Vehicle|DRIVE ALL 4|LSA UNITS");
		
		//HINTS
		Setup("hHintUnbuy",eLanguage.English,"click again|TO DEACTIVATE");
		
		Setup("hDialogConfirmPurchaseTitle",eLanguage.English,"confirm|purchase");
		// This value has two markers, '#L' and '#D'. Replacing "#L" and then "#D" lets each take
		// its own value. A single Replace of "#" would put the same value in both and leave the
		// letters behind, for example "5L" and "5D".
		Setup("hDialogConfirmPurchaseMessagePowerup",eLanguage.English,"level #L ENGINE UPGRADE.\n#D");
		Setup("hDialogConfirmPurchaseMessageVehicle",eLanguage.English,"confirm|purchase");
		Setup("hDialogConfirmPurchaseQuestion",eLanguage.English,"are you sure you want to\npurchase this item?");
		Setup("hDialogConfirmPurchaseButtonConfirm",eLanguage.English,"confirm");
		Setup("hDialogConfirmPurchaseButtonCancel",eLanguage.English,"cancel");
		// The whole value is '#', so the three-argument Get returns just the replacement text.
		Setup("hDialogConfirmPurchasePriceFormat",eLanguage.English,"#");
		
		
		Setup("hDialogNotEnoughCoinsTitle",eLanguage.English,"not enough|hero coins");
		Setup("hDialogNotEnoughCoinsMessageTop",eLanguage.English,"you need more hero coins\nfor this to purchase.");
		Setup("hDialogNotEnoughCoinsCoinsRequired",eLanguage.English,"# required");
		Setup("hDialogNotEnoughCoinsQuestionBottom",eLanguage.English,"Would you like to purchase more coins?");
		Setup("hDialogNotEnoughCoinsQuestionBottomPc",eLanguage.English,"Play space balls to win more coins");
		Setup("hDialogNotEnoughCoinsButtonCancel",eLanguage.English,"cancel");
		Setup("hDialogNotEnoughCoinsButtonBuyCoins",eLanguage.English,"buy coins");
		Setup("hDialogNotEnoughCoinsButtonBuyCoinsPc",eLanguage.English,"win coins");
		Setup("hDialogNotEnoughCoinsTitlePc",eLanguage.English,"not enough|hero coins");
		
		Setup("hDialogLockedTitle",eLanguage.English,"item|locked");
		Setup("hDialogLockedMessageTop",eLanguage.English,"level # is required\nfor this item.");
		Setup("hDialogLockedMessageBottom",eLanguage.English,"clear more missions to unlock this item.");
		Setup("hDialogLockedButtonOk",eLanguage.English,"ok");
		
		Setup("hBtnGetCoins",eLanguage.English,"buy coins");
		Setup("hBtnTabPowerups",eLanguage.English,"powerups");
		Setup("hBtnTabUpgrades",eLanguage.English,"upgrades");
		Setup("hBtnTabVehicles",eLanguage.English,"vehicles");
		Setup("hBtnStart",eLanguage.English,"play");
		Setup("hBtnZoneSelect",eLanguage.English,"zone select");
		
		//POWERUPS
		Setup("iDescriptionBoostPlus",eLanguage.English,"regenerating boost power");
		Setup("iDescriptionCoinMagnet",eLanguage.English,"magnetic coin pulling power");
		// Some values are already uppercase. Because Get uppercases by default, the mixed case in
		// the source only shows when Get is called with isUpperCase false.
		Setup("iDescriptionHeadStart",eLanguage.English,"START DEEPER IN THE SELECTED ZONE");
		Setup("iDescriptionDriverReviver",eLanguage.English,"respawn when you run out of fuel or crash");
		Setup("iDescriptionCoinDoubler",eLanguage.English,"GET 2 COINS FOR EVERY 1 COIN");

		Setup("iNameUpgradeBoostPlus",eLanguage.English,"boost plus");
		Setup("iNamePowerupCoinMagnet",eLanguage.English,"coin magnet");
		Setup("iNamePowerupHeadStart",eLanguage.English,"head start");
		Setup("iNamePowerupDriverReviver",eLanguage.English,"driver reviver");
		Setup("iNamePowerupCoinDoubler",eLanguage.English,"coin doubler");
		
		//VEHICLES
		Setup("iDescriptionVehicleRover",eLanguage.English,"LSA velocity unit.\nBuild for speed.");
		Setup("iDescriptionVehicleVelocity",eLanguage.English,"LSA VELOCITY UNIT. BUILT FOR SPEED AND\nSTUNTS. PULL EXTREME MOVES FOR BONUS\nHERO COINS.");
		Setup("iDescriptionVehicleAssault",eLanguage.English,"LSA ASSAULT UNIT. ALL WHEEL DRIVE.\nTOUGH ENOUGH TO WITHSTAND\nASTEROIDS.");
		Setup("iDescriptionVehicleDeluxe",eLanguage.English,"LSA DELUXE UNIT. HARDER. FASTER.\nSTRONGER. FEATURES OVERSIZED BOOST\nTANK AND ALL LEATHER INTERIOR.");
		
		Setup("iNameVehicleRover",eLanguage.English,"rover unit");
		Setup("iNameVehicleVelocity",eLanguage.English,"velocity unit");
		Setup("iNameVehicleAssault",eLanguage.English,"assault unit");
		Setup("iNameVehicleDeluxe",eLanguage.English,"deluxe unit");
		
		//UPGRADES
		Setup("iDescriptionUpgradeBoost",eLanguage.English,"Level # boost upgrade.\nINCREASES BOOST DURATION & SPEED ");
		Setup("iDescriptionUpgradeEngine",eLanguage.English,"Level # engine upgrade.\nINCREASES SPEED & ACCELERATION");
		Setup("iDescriptionUpgradeShocks",eLanguage.English,"Level # shocks upgrade.\nIMPROVES CONTROL & STABILITY");
		Setup("iDescriptionUpgradeTyres",eLanguage.English,"Level # tyres upgrade.\nIMPROVES TRACTION");
		
		Setup("iNameUpgradeBoost",eLanguage.English,"boost");
		Setup("iNameUpgradeEngine",eLanguage.English,"engine");
		Setup("iNameUpgradeShocks",eLanguage.English,"shocks");
		Setup("iNameUpgradeTyres",eLanguage.English,"tyres");
	}
	
	/// <summary>
	/// Adds one entry when its language matches targetLanguage and silently skips it otherwise. The
	/// id is lowercased before Add, so a later Setup with the same id in any letter case throws
	/// ArgumentException.
	/// </summary>
	static void Setup(string id, eLanguage language, string val)
	{
		if(language == targetLanguage)
		{
			id = id.ToLower();
			dictionary.Add(id, val);
		}
	}
	/// <summary>
	/// The value is uppercased before the replace, so find is matched against uppercased text; a
	/// lowercase find such as "x" would not match "#X". A missing id gives string.Empty, and
	/// Replace on that also gives string.Empty. An empty find makes string.Replace throw
	/// ArgumentException.
	/// </summary>
	public static string Get(string id, string find, string replace)
	{
		return Get(id,true).Replace(find,replace);
	}
	
	/// <summary>
	/// Shorthand for the uppercase lookup, which is the form TranslateLabel and iAp call.
	/// </summary>
	public static string Get(string id)
	{
		return Get(id,true);
	}
	
	/// <summary>
	/// Lowercases the id, checks it with Exists, then returns the stored value either uppercased or
	/// as stored.
	/// </summary>
	public static string Get(string id, bool isUpperCase)
	{
		// Setup lowercased the keys, so the id must be lowercased too for the indexer below to
		// find it. Exists lowercases again on its own, which changes nothing.
		id = id.ToLower();

		// The check comes first because the Dictionary indexer throws KeyNotFoundException on a
		// missing key.
		if(Exists(id))
		{
			if(isUpperCase)
			{
				// ToUpper follows the current culture, so for some letters the result can depend
				// on the device's locale.
				return dictionary[id].ToUpper();
			}
			else
			{
				return dictionary[id];
			}
		}
		// A missing id gives an empty string, so a label set from an unknown id shows nothing
		// instead of failing.
		return string.Empty;
	}
	
	/// <summary>
	/// Lowercases the id itself, so callers may pass any case. A null id throws
	/// NullReferenceException at ToLower, and the same happens in Get.
	/// </summary>
	public static bool Exists(string id)
	{
		return dictionary.ContainsKey(id.ToLower());
	}
	
	/// <summary>
	/// Plain int.ToString with no format string adds no group separators, so 20000 becomes "20000".
	/// </summary>
	public static string FormatNumber(int inp)
	{
		return inp.ToString();
	}
}

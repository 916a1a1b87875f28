/*
 * Runs the end-of-run mission summary: it counts the three current missions by completion state,
 * builds a title, slides each mission row in, animates resolved missions into closed ones and
 * saves them. When all three are done it also raises the rank and slides in a fresh set of
 * missions. Init must run first, since it caches the rows and their rest positions. Enter starts
 * IOnMissionSequence, which ends after a 12-second real-time wait by starting IEndScreen; the next
 * button starts IEndScreen at any point. IEndScreen stops the sequence, finishes any level-up the
 * sequence had not reached, adds the coin reward and moves to the game-over state.
 */
using UnityEngine;
using System.Collections;

public class UiState_gameOverMissions : UiState {

	private UiFxTitleMessage fxTitle;
	public AudioClip sfxLevelUp;
	public AudioClip sfxMissionListItem;
	private Transform[] trMissions;
	/// <summary>
	/// Rest positions captured in Init; each pass moves rows 32 units left of these and tweens them
	/// back, so repeated passes never drift.
	/// </summary>
	private Vector3[] trMissionPositions;

	/// <summary>
	/// Row index i in these paths matches Missions.missionsCurrent[i] throughout the sequence.
	/// </summary>
	private string[] trIds = new string[3]{"_L/checkA", "_L/checkB", "_L/checkC"};
	private UiFxCoinTravel mCoinFx;
	private UILabel txtCoins;

	/// <summary>
	/// Closed plus resolved count taken when the sequence starts, before resolved missions are
	/// closed or new ones drawn; IEndScreen reads it to decide the coin reward.
	/// </summary>
	private int mCountMissionsCompleted;

	public override void Init() {
		AddEvent("btnNext",UiButtonEventLink.eTypes.onClick, OnClickSkip);
		
		fxTitle = transform.Find("_TL/_title").GetComponent<UiFxTitleMessage>();
		mCoinFx = GetComponentInChildren<UiFxCoinTravel>();

		txtCoins = transform.Find("_TL/txtCoins").GetComponent<UILabel>();

		trMissions = new Transform[3];
		trMissions[0] = transform.Find(trIds[0]);
		trMissions[1] = transform.Find(trIds[1]);
		trMissions[2] = transform.Find(trIds[2]);

		trMissionPositions = new Vector3[3];
		trMissionPositions[0] = CloneV3(trMissions[0].transform.localPosition);
		trMissionPositions[1] = CloneV3(trMissions[1].transform.localPosition);
		trMissionPositions[2] = CloneV3(trMissions[2].transform.localPosition);
	}

	private Vector3 CloneV3(Vector3 inp){
		return new Vector3(inp.x,inp.y,inp.z);
	}

	/// <summary>
	/// Set by IEndScreen so a skip click and the timed exit cannot both run the exit bookkeeping;
	/// Enter clears it again.
	/// </summary>
	private bool isExiting;

	public override void Enter ()
	{
		isExiting = false;
		mCountMissionsCompleted = 0;

		UiManager.StopGameSfx ();

		// Started by name so IEndScreen can stop it with StopCoroutine(string).
		StartCoroutine ("IOnMissionSequence");
	}


	public override void Leave ()
	{
		StopAllCoroutines();
	}


	private void RenderRank(){
		UILabel txtRank = transform.Find ("_R/txtRank").GetComponent<UILabel>();
		// The shown rank is level + 1 with two digits, e.g. level 4 gives "05" in place of '#'.
		txtRank.text = Translate.Get ("gomRankFormat").Replace("#", NumberFormat.MakeDigits((LocalStorage.level+1),2));

		UISprite sprRank = transform.Find ("_R/sprRank").GetComponent<UISprite> ();
		int rank = LocalStorage.level + 1;
		// Sprites are looked up only for ranks up to 30; above that the previous sprite name is
		// left unchanged.
		if (rank <= 30) {
			sprRank.spriteName = "ui_game_rank_"+rank;
		}
	}

	private void OnClickSkip(params object[] args){
		StartCoroutine (IEndScreen());
	}

	private IEnumerator IOnMissionSequence(){

		RenderRank ();

		// This local shadows the txtCoins field but finds the same label.
		UILabel txtCoins = transform.Find ("_TL/txtCoins").GetComponent<UILabel> ();
		txtCoins.text = mCoinFx.GetTextTweenString ("#","#",LocalStorage.coinsTotal);

		int numComplete = 0;
		int numResolved = 0;
		int numOpen = 0;
		foreach(Mission m in Missions.missionsCurrent){
			if(m.typeCompleteState == Mission.eSetCompleteType.open){
				numOpen++;
			}
			if(m.typeCompleteState == Mission.eSetCompleteType.resolved){
				numResolved++;
			}
			if(m.typeCompleteState == Mission.eSetCompleteType.closed){
				numComplete++;
			}
		}
		mCountMissionsCompleted = numComplete + numResolved;

		// The '|' separates the rank line from the status line; the title is split on it into
		// lines for fxTitle.
		string title = Translate.Get("gomTitleAll").Replace("#", NumberFormat.MakeDigits((LocalStorage.level+1),2))+"|";
		// Example: 1 closed and 2 resolved gives "all complete"; 0 resolved and 1 closed gives
		// countLeft 2 and the plural text.
		if(numComplete + numResolved == 3){
			title += Translate.Get ("gomAllComplete");
		}
		else if(numResolved > 0){
			if(numResolved == 1){
				title += Translate.Get ("gomFewComplete").Replace("#",numResolved.ToString());
			}
			else{
				title += Translate.Get ("gomFewCompletePlural").Replace("#",numResolved.ToString());
			}
		}
		else{
			int countLeft = 3 - numComplete;
			if(countLeft == 1){
				title += Translate.Get ("gomNoComplete").Replace("#",countLeft.ToString());
			}
			else{
				title += Translate.Get ("gomNoCompletePlural").Replace("#",countLeft.ToString());
			}
		}

		fxTitle.TweenMessage(title.Split ('|'),0,true);

		// Rows start hidden and offset so the next loop can slide them in one by one.
		for(int i = 0 ; i < 3; i++){
			Transform tr = trMissions[i];
			tr.localPosition = trMissionPositions[i] + new Vector3(-32, 0, 0);
			TweenGroupAlpha(tr.gameObject, 0.0f, 0.0f);
		}

		yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (0.2f));

		float tStep = 0.3f;

		for(int i = 0 ; i < 3; i++){
			Transform tr = trMissions[i];
			renderMission(tr, i);
			TweenGroupPosition(tr.gameObject, tStep , trMissionPositions[i]);
			// Open missions fade in at half alpha, resolved and closed ones at full.
			TweenAlpha.Begin(tr.Find("txtName").gameObject, tStep , (Missions.missionsCurrent[i].typeCompleteState == Mission.eSetCompleteType.open ? 0.5f:1.0f));
			TweenAlpha.Begin(tr.Find("txtDescription").gameObject, tStep , (Missions.missionsCurrent[i].typeCompleteState == Mission.eSetCompleteType.open ? 0.5f:1.0f));
			TweenAlpha.Begin(tr.Find("sprBkg").gameObject, tStep, 1.0f);
			TweenAlpha.Begin(tr.Find("sprIcon").gameObject, tStep , 1.0f);
			if(Missions.missionsCurrent[i].typeCompleteState == Mission.eSetCompleteType.closed){
				TweenAlpha.Begin(tr.Find("sprCheck").gameObject, tStep, 1.0f);
				// Closed missions show a full-height check at once; the others get a 1-unit-high
				// check so a resolved one can grow in during the next pass.
				TweenScale.Begin(tr.Find("sprCheck").gameObject, 0.0f, new Vector3(52,38,1));
			}
			else{
				TweenScale.Begin(tr.Find("sprCheck").gameObject, 0.0f, new Vector3(52,1,1));
			}
			yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (tStep+0.1f));
		}


		yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (0.2f));
		
		tStep = 0.4f;
		
		for(int i = 0 ; i < 3; i++){
			Transform tr = trMissions[i];
			UISprite sprCheck = tr.Find("sprCheck").GetComponent<UISprite>();
			
			// Second pass: only missions resolved during this run get the check animation, a sound
			// and a tracking event.
			if(Missions.missionsCurrent[i].typeCompleteState == Mission.eSetCompleteType.resolved){
				TweenScale.Begin(sprCheck.gameObject, 0.15f, new Vector3(52,38,1));
				TweenGroupAlpha(sprCheck.gameObject, tStep ,1.0f);
				Sfx.Play(sfxMissionListItem);
				
				string desc = Missions.missionsCurrent[i].description;
				string[] parts = desc.Split('|');
				string catName = "";
				// catName is the text before the first '|', the same part renderMission shows as
				// the name.
				if(parts.Length > 0){
					catName = parts[0];
				}
				
				GoogleAnalyticsHelper.TrackEvent("missionResolved", catName+"_R"+NumberFormat.MakeDigits((LocalStorage.level+1),2));
				Debug.Log("GA: missionResolved\"," +catName+"_R"+NumberFormat.MakeDigits((LocalStorage.level+1),2) );
				
				// Closing before Missions.Save stores the mission as done.
				Missions.missionsCurrent[i].SetComplete(Mission.eSetCompleteType.closed);
				yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (tStep+0.1f));
				txtCoins.text = mCoinFx.GetTextTweenString ("#","#",LocalStorage.coinsTotal);
			}
		}
		Missions.Save ();

		yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (0.2f));

		// With fewer than three done, the rows stay as shown and only the final wait follows.
		if (numComplete + numResolved < 3) {
		} else if (numComplete + numResolved == 3) {
			mCoinFx.FxCoinTravelBack(trMissions[0].gameObject,Const.COINS_REWARD_ALL_MISSION_COMPLETE );
			mCoinFx.FxCoinTravelBack(trMissions[1].gameObject,Const.COINS_REWARD_ALL_MISSION_COMPLETE );
			mCoinFx.FxCoinTravelBack(trMissions[2].gameObject,Const.COINS_REWARD_ALL_MISSION_COMPLETE );
			
			
			// Only the label counts up here; the coins are added to LocalStorage in IEndScreen.
			mCoinFx.FxTextTween(txtCoins, "#", "#", LocalStorage.coinsTotal, LocalStorage.coinsTotal + Const.COINS_REWARD_ALL_MISSION_COMPLETE);
			
			// The level rises before new missions are drawn, so RenderRank and the title below
			// show the new rank.
			LocalStorage.level ++;
			GoogleAnalyticsHelper.TrackEvent("rankLevelUp","R"+NumberFormat.MakeDigits((LocalStorage.level+1),2));
			Missions.GetNew3Missions ();
			RenderRank();
			
			Sfx.Play (sfxLevelUp);
			
			yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (0.2f));

			// After level-up the title holds only the rank line.
			fxTitle.TweenMessage(Translate.Get("gomTitleAll").Replace("#", NumberFormat.MakeDigits((LocalStorage.level+1),2)).Split ('|'),0,true);
			
			tStep = 0.35f;
			
			for(int i = 0 ; i < 3; i++){
				Transform tr = trMissions[i];
				TweenAlpha.Begin(tr.Find("txtName").gameObject, tStep, 0.0f);
				TweenAlpha.Begin(tr.Find("txtDescription").gameObject, tStep, 0.0f);
				TweenAlpha.Begin(tr.Find("sprBkg").gameObject, tStep, 0.0f);
				TweenAlpha.Begin(tr.Find("sprCheck").gameObject, tStep, 0.0f);
			}

			yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (0.2f));

			// Same reset as the first pass, then the new missions slide in.
			for(int i = 0 ; i < 3; i++){
				Transform tr = trMissions[i];
				tr.localPosition = trMissionPositions[i] + new Vector3(-32, 0, 0);
				TweenGroupAlpha(tr.gameObject, 0.0f, 0.0f);
			}
			
			tStep = 0.3f;
			
			for(int i = 0 ; i < 3; i++){
				Transform tr = trMissions[i];
				renderMission(tr, i);
				TweenGroupPosition(tr.gameObject, tStep , trMissionPositions[i]);
				TweenAlpha.Begin(tr.Find("txtName").gameObject, tStep , (Missions.missionsCurrent[i].typeCompleteState == Mission.eSetCompleteType.open ? 0.5f:1.0f));
				TweenAlpha.Begin(tr.Find("txtDescription").gameObject, tStep , (Missions.missionsCurrent[i].typeCompleteState == Mission.eSetCompleteType.open ? 0.5f:1.0f));
				TweenAlpha.Begin(tr.Find("sprBkg").gameObject, tStep, 1.0f);
				if(Missions.missionsCurrent[i].typeCompleteState == Mission.eSetCompleteType.closed){
					TweenAlpha.Begin(tr.Find("sprCheck").gameObject, tStep, 1.0f);
				}
				// Every check is set to full height, but only closed ones are faded in.
				TweenScale.Begin(tr.Find("sprCheck").gameObject, 0.0f, new Vector3(52,38,1));
				yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (tStep+0.1f));
			}

		}

		// Without a skip, the screen exits on its own after 12 real-time seconds.
		yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (12));
		StartCoroutine (IEndScreen ());
	}

	private IEnumerator IEndScreen(){
		// Stops the sequence's remaining steps; this coroutine runs on its own and keeps going.
		StopCoroutine ("IOnMissionSequence");

		if (!isExiting) {
			isExiting = true;
			//Post processing rank assignment
			
			int numComplete = 0;
			int numResolved = 0;
			int numOpen = 0;
			foreach(Mission m in Missions.missionsCurrent){
				if(m.typeCompleteState == Mission.eSetCompleteType.open){
					numOpen++;
				}
				if(m.typeCompleteState == Mission.eSetCompleteType.resolved){
					numResolved++;
				}
				if(m.typeCompleteState == Mission.eSetCompleteType.closed){
					numComplete++;
				}
			}
			
			
			// Reached when skip came before the sequence's level-up: resolved missions are closed,
			// the level raised and new missions drawn here instead.
			if(numComplete + numResolved >= 3){
				for(int i = 0 ; i < 3 ; i++){
					if(Missions.missionsCurrent[i].typeCompleteState == Mission.eSetCompleteType.resolved){
						Missions.missionsCurrent[i].SetComplete(Mission.eSetCompleteType.closed);
					}
				}
				//skipped before the sequence levelled up
				LocalStorage.level ++;
				Missions.GetNew3Missions ();
			}
			
			// Uses the count from the sequence start, so the reward is added whether the level-up
			// ran in the sequence or just above.
			if(mCountMissionsCompleted == 3){
				LocalStorage.coinsTotal += Const.COINS_REWARD_ALL_MISSION_COMPLETE;
				
			}

			txtCoins.text = mCoinFx.GetTextTweenString ("#","#",LocalStorage.coinsTotal);
			
			yield return StartCoroutine (CoroutineTools.WaitForRealSeconds (0.1f));
			
			UiManager.Goto (UiManager.eStates.stateGameOver);
		}
	}

	/// <summary>
	/// Splits the description on '|' into name and text, so it needs at least one '|'; the icon is
	/// made pixel-perfect, then halved in scale.
	/// </summary>
	private void renderMission(Transform tr,int nr){
		UILabel txtName = tr.Find("txtName").GetComponent<UILabel>();
		UILabel txtDescription = tr.Find("txtDescription").GetComponent<UILabel>();
		UISprite sprIcon = tr.Find("sprIcon").GetComponent<UISprite>();
		txtName.text = Missions.missionsCurrent[nr].description.Split('|')[0];
		txtDescription.text = Missions.missionsCurrent[nr].description.Split('|')[1];
		sprIcon.spriteName = Missions.missionsCurrent[nr].sprId;
		sprIcon.MakePixelPerfect();
		sprIcon.transform.localScale = sprIcon.transform.localScale * 0.5f; 
	}

	/// <summary>
	/// Fades the object and its direct children only, not deeper descendants.
	/// </summary>
	private static void TweenGroupAlpha(GameObject go, float tDuration, float alpha){
		TweenAlpha.Begin(go,tDuration, alpha);

		foreach(Transform tr in go.transform){
			TweenAlpha.Begin(tr.gameObject,tDuration, alpha);
		}
	}

	private static void TweenGroupPosition(GameObject go, float tDuration, Vector3 pos){
		TweenPosition.Begin(go,tDuration, pos);
	}
}

/*
 * Keeps three active missions, each cloned from a fixed list of templates and scaled to the stored
 * level. Init must run first, because it builds the templates and then calls Load to rebuild the
 * three slots from LocalStorage. A mission's absNr mod 3 picks its group: distance, stunt or
 * skill. GetNew3Missions advances all three slots together. Save writes back each slot's absNr,
 * its template index and whether it is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class Missions {
    /// <summary>
    /// Filled only by Init, in Setup order. That order gives the template index that Save stores
    /// and Load reads, so reordering the Setup calls changes which missions an existing save
    /// reloads.
    /// </summary>
    private static List<Mission> missionTemplates;

    /// <summary>
    /// Load fills all three slots, and every other member assumes they are non-null.
    /// </summary>
    public static Mission[] missionsCurrent = new Mission[3];

    public static void Init() {
        missionTemplates = new List<Mission>();

        // The arguments are unique uses, type, start target, step per level, operator, translation
        // key and sprite id. For example, collectCoins targets 250 at level 0 and 250 + 3 × 200 =
        // 850 at level 3. From level 29 on, the index stays capped at 29, giving 6050.
        Setup(30, Mission.eType.collectCoins, 250, 200, Mission.eOperator.exceed, "mCollectCoins", "ui_game_mission_collection");
        Setup(30, Mission.eType.distanceWithoutCoins, 20, 10, Mission.eOperator.exceed, "mDistanceWithoutCoins", "ui_game_mission_distance");
        Setup(30, Mission.eType.distanceInTime30s, 180, 5, Mission.eOperator.exceed, "mDistanceInTime30s", "ui_game_mission_time");
        Setup(30, Mission.eType.distanceInTime60s, 300, 10, Mission.eOperator.exceed, "mDistanceInTime60s", "ui_game_mission_time");
        Setup(10, Mission.eType.stuntForward, 1, 1, Mission.eOperator.exceed, "mStuntsForward", "ui_game_mission_stunt");
        Setup(15, Mission.eType.stuntBackwards, 1, 1, Mission.eOperator.exceed, "mStuntsBackward", "ui_game_mission_stunt");
        Setup(7, Mission.eType.stuntTimeAir, 3f, 1f, Mission.eOperator.exceed, "mStuntsTimeAir", "ui_game_mission_stunt");
        Setup(8, Mission.eType.stuntTimeWheelie, 2f, 1f, Mission.eOperator.exceed, "mStuntTimeWheelie", "ui_game_mission_stunt");
        Setup(30, Mission.eType.skillDistanceAboveTrack, 20, 1, Mission.eOperator.exceed, "mSkillDistanceAboveTrack", "ui_game_mission_skill");
        Setup(30, Mission.eType.distanceWithoutBoost, 100, 10, Mission.eOperator.exceed, "mDistanceWithoutBoost", "ui_game_mission_distance");
        // Zero unique uses leaves the index at 0, so the target stays 1 at every level.
        Setup(0, Mission.eType.wackyExplode, 1, 0, Mission.eOperator.exceed, "mWackyExplode", "ui_game_mission_whacky");

        // Load depends on the templates, so it must come after the Setup calls.
        Load();
    }

    private static void Setup(int uniqueUses, Mission.eType type , int valStart, int valIncrement, Mission.eOperator typeOperator, string translateIdDescription, string sprId) {
        Setup(uniqueUses,type, (float)valStart, (float)valIncrement, typeOperator, translateIdDescription, sprId);
    }

    private static void Setup(int uniqueUses, Mission.eType type, float valStart, float valIncrement, Mission.eOperator typeOperator, string translateIdDescription, string sprId) {
        missionTemplates.Add(new Mission(uniqueUses, type, valStart, valIncrement, typeOperator, translateIdDescription, sprId));
    }

    private static Mission GetMissionTemplate(Mission.eType type) {
        foreach (Mission m in missionTemplates) {
            if (m.type == type) {
                return m;
            }
        }

        // When no template has the type, the first one (collectCoins) is used instead.
        return missionTemplates[0];
    }

    private static int GetMissionTemplateIdx(Mission.eType type) {
        Mission tpl = GetMissionTemplate(type);
        return missionTemplates.IndexOf(tpl);
    }

    /// <summary>
    /// With absNr 0, 1 and 2 the maximum is 2, so the new numbers are 3, 4 and 5. Their remainders
    /// mod 3 are again 0, 1 and 2, giving one mission from each group. Setting them open never
    /// fires the resolved callback.
    /// </summary>
    public static void GetNew3Missions() {
        Debug.Log("LEVEL UP!!");

        //take current missions
        //get highest absolute mission nr of any mission
        int max = Math.Max(missionsCurrent[0].absNr, Math.Max(missionsCurrent[1].absNr, missionsCurrent[2].absNr));

        //get the next three missions based on max
        missionsCurrent[0] = GetMission(max + 1, LocalStorage.level);
        missionsCurrent[1] = GetMission(max + 2, LocalStorage.level);
        missionsCurrent[2] = GetMission(max + 3, LocalStorage.level);

        missionsCurrent[0].SetComplete(Mission.eSetCompleteType.open);
        missionsCurrent[1].SetComplete(Mission.eSetCompleteType.open);
        missionsCurrent[2].SetComplete(Mission.eSetCompleteType.open);
        Save();
    }

    private static Mission GetMission(int nr, int rankNr, int savedIdxType = -1) {
        List<int> possibilities;

        // The groups are rebuilt on every call, so the wackyExplode check below sees the current
        // stored flag.
        List<int> possibilities0 = new List<int>();
        possibilities0.Add(GetMissionTemplateIdx(Mission.eType.collectCoins));
        possibilities0.Add(GetMissionTemplateIdx(Mission.eType.distanceWithoutCoins));
        possibilities0.Add(GetMissionTemplateIdx(Mission.eType.distanceInTime30s));
        possibilities0.Add(GetMissionTemplateIdx(Mission.eType.distanceInTime60s));


        List<int> possibilities1 = new List<int>();
        possibilities1.Add(GetMissionTemplateIdx(Mission.eType.stuntForward));
        possibilities1.Add(GetMissionTemplateIdx(Mission.eType.stuntBackwards));
        possibilities1.Add(GetMissionTemplateIdx(Mission.eType.stuntTimeAir));
        possibilities1.Add(GetMissionTemplateIdx(Mission.eType.stuntTimeWheelie));

        List<int> possibilities2 = new List<int>();
        possibilities2.Add(GetMissionTemplateIdx(Mission.eType.skillDistanceAboveTrack));
        possibilities2.Add(GetMissionTemplateIdx(Mission.eType.distanceWithoutBoost));
        //only if wackyExplode has not been used yet
        if (! LocalStorage.missionWackyExplodeUsed)
        {
            possibilities2.Add(GetMissionTemplateIdx(Mission.eType.wackyExplode));
        }

        // The group depends only on nr mod 3. A negative nr gives a negative remainder and falls
        // through to the default group.
        int offset = nr % 3;

        switch (offset) {
            case 0:
                possibilities = possibilities0;
                break;
            case 1:
                possibilities = possibilities1;
                break;
            case 2:
                possibilities = possibilities2;
                break;
            default:
                possibilities = possibilities0;
                break;
        }

        int idx = UnityEngine.Random.Range(0, possibilities.Count);
        // A saved template index replaces the random pick as it is, so a reload restores the same
        // type. A random number is drawn either way.
        int idxType = savedIdxType >= 0 ? savedIdxType : possibilities[idx];
        Mission result = missionTemplates[idxType].Clone();

        // rankNr is the level; SetIndex caps it at the template's unique uses minus one.
        result.SetIndex(rankNr);

        result.absNr = nr;

        return result;
    }

    private static void Load() {
        // getVal returns -1 when no type was saved, so the first run picks at random within the
        // group.
        missionsCurrent[0] = GetMission(LocalStorage.currentMissionA, LocalStorage.level, LocalStorage.getVal("currentMissionTypeA", -1));
        missionsCurrent[1] = GetMission(LocalStorage.currentMissionB, LocalStorage.level, LocalStorage.getVal("currentMissionTypeB", -1));
        missionsCurrent[2] = GetMission(LocalStorage.currentMissionC, LocalStorage.level, LocalStorage.getVal("currentMissionTypeC", -1));

        // Only closed and open are restored. Neither is resolved, so no resolved callback fires
        // here.
        missionsCurrent[0].SetComplete(LocalStorage.isCurrentMissionCompletedA? Mission.eSetCompleteType.closed : Mission.eSetCompleteType.open);
        missionsCurrent[1].SetComplete(LocalStorage.isCurrentMissionCompletedB ? Mission.eSetCompleteType.closed : Mission.eSetCompleteType.open);
        missionsCurrent[2].SetComplete(LocalStorage.isCurrentMissionCompletedC ? Mission.eSetCompleteType.closed : Mission.eSetCompleteType.open);
        //keep the picked types, so the next load has the same missions
        Save();
    }

    public static void Save() {
        LocalStorage.currentMissionA = missionsCurrent[0].absNr;
        LocalStorage.currentMissionB = missionsCurrent[1].absNr;
        LocalStorage.currentMissionC = missionsCurrent[2].absNr;
        LocalStorage.setVal("currentMissionTypeA", GetMissionTemplateIdx(missionsCurrent[0].type));
        LocalStorage.setVal("currentMissionTypeB", GetMissionTemplateIdx(missionsCurrent[1].type));
        LocalStorage.setVal("currentMissionTypeC", GetMissionTemplateIdx(missionsCurrent[2].type));

        // Only closed counts as completed, so a resolved mission is stored as false and reloads as
        // open.
        LocalStorage.isCurrentMissionCompletedA = missionsCurrent[0].typeCompleteState == Mission.eSetCompleteType.closed;
        LocalStorage.isCurrentMissionCompletedB = missionsCurrent[1].typeCompleteState == Mission.eSetCompleteType.closed;
        LocalStorage.isCurrentMissionCompletedC = missionsCurrent[2].typeCompleteState == Mission.eSetCompleteType.closed;
    }
}

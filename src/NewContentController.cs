/*
 * Lazily created singleton, spawned from a Resources prefab, that gathers newly unlocked airplanes
 * and missions and shows them one window at a time. ContentUnlocked fills both lists.
 * ShowNewContent then shows the airplanes, with each window's close callback opening the next,
 * then the missions, and finally calls the caller's callback. Entries are removed as they are
 * shown, so ContentUnlocked has to run before each ShowNewContent.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewContentController : MonoBehaviour {

    public MissionPack mPack;

    PlaneManager planeManager;
    List<Mission> missions;
    List<Mission> missionsUnlocked;
    List<int> airplanesUnlocked;


    public NewMission missionWindow;
    public NewAirplane airplaneWindow;

    NewContentWindow.WindowAction callback;

    static NewContentController instance;

    public static NewContentController Instance {
        get {
            if( instance == null) {
                var go = Instantiate(Resources.Load("NewContentController", typeof(GameObject))) as GameObject;
                instance = go.GetComponent<NewContentController>();
                // Unity does not call OnStart; the getter runs it once after spawning the prefab.
                instance.OnStart();
            }
            
            return instance;
        }
    }


    void OnStart() {
        missionWindow.OnStart();
        airplaneWindow.OnStart();

        planeManager = PlaneManager.Instance;
        // missions is read once here, and CheckMissionsUnlocked filters it on each call.
        missions = mPack.GetMissions();
    }

    public bool ContentUnlocked() {
        CheckMissionsUnlocked();
        CheckAirplaneUnlocked();

        bool missionUnlocked = missionsUnlocked != null && missionsUnlocked.Count > 0;
        bool airplaneUnlocked = airplanesUnlocked != null && airplanesUnlocked.Count > 0;

        return airplaneUnlocked || missionUnlocked;
    }

    public void ShowNewContent(NewContentWindow.WindowAction call) {
        callback = call;
        ShowNextAirplane();
    }

    void FinishedShowingMission() {
        if (callback != null) callback();
    }

    void FinishedShowingAirplane() {
        // The mission list stays null when CheckMissionsUnlocked returned early.
        if (missionsUnlocked != null && missionsUnlocked.Count > 0) {
            ShowNextMission();
        }
        else if (callback != null) callback();
    }

    /// <summary>
    /// Needs a non-empty list. While more than one entry is left, it shows the head with itself as
    /// the callback and drops that entry; the last entry is shown with FinishedShowingMission and
    /// the list is cleared. For [A, B], A opens, closing A shows B, and closing B calls the
    /// caller's callback.
    /// </summary>
    public void ShowNextMission() {

        if (missionsUnlocked.Count > 1) {
            missionWindow.Show(ShowNextMission, missionsUnlocked[0]);

            missionsUnlocked.RemoveAt(0);
        }
        else {
            missionWindow.Show(FinishedShowingMission, missionsUnlocked[0]);
            missionsUnlocked.Clear();
        }
    }

    public void ShowNextAirplane() {
        // Needs CheckAirplaneUnlocked to have run, since Count is read here before the null test.
        Debug.Log(" unlocked: " + airplanesUnlocked.Count);
        if (airplanesUnlocked == null || airplanesUnlocked.Count == 0) {
            FinishedShowingAirplane();
            return;
        }

        // Each call instantiates the airplane at the head index for the window.
        var airp = planeManager.InstantiateComp(airplanesUnlocked[0]);

        if (airplanesUnlocked.Count > 1) {
            airplaneWindow.Show(ShowNextAirplane, airp);

            airplanesUnlocked.RemoveAt(0);
        }
        else {
            airplaneWindow.Show(FinishedShowingAirplane, airp);
            airplanesUnlocked.Clear();
        }
    }

    /// <summary>
    /// Rebuilt on every call; an index is kept only when CheckRequisitesNoNull is true and
    /// NewAirplaneMsgPlayer is false.
    /// </summary>
    public List<int> CheckAirplaneUnlocked() {
        airplanesUnlocked = new List<int>();

        //We ignore the first two. They will never have requisites. And first can be null.

        for (int i = 2; i < PlaneManager.Instance.Airplanes.Count; i++) {

            if (!PlaneManager.Instance.CheckRequisitesNoNull(i)) continue;
            if (Player.Instance.NewAirplaneMsgPlayer(i)) continue;

            airplanesUnlocked.Add(i);
        }

        return airplanesUnlocked;
    }

    public List<Mission> CheckMissionsUnlocked() {
        // On an empty or missing mission list, the previous missionsUnlocked is left untouched.
        if (missions == null || missions.Count == 0) {
            Debug.Log("Empty missions");
            return null;
        }

        missionsUnlocked = new List<Mission>();

        for (int i = 0; i < missions.Count; i++) {
            bool pass;
            if (missions[i].extraMission) {
                pass = CheckExtraMission(missions[i]);
            }
            else {
                pass = CheckMissionPass(missions[i]);
            }

            // A mission that passes is still skipped when NewMissionMsgPlayed is true for its
            // missionID.
            if (pass && !Player.Instance.NewMissionMsgPlayed(missions[i].missionID)) {
                missionsUnlocked.Add(missions[i]);
            }
        }
        return missionsUnlocked;
    }

    bool CheckMissionPass(Mission mission) {
        // A mission with no prerequisites never counts as unlocked by this path.
        if (mission.PreRequisite == null || mission.PreRequisite.Count == 0) {
            return false;
        }

        bool ret = true;
        for (int i = 0; i < mission.PreRequisite.Count; i++) {
            // Every prerequisite must be completed; after the first false, && skips further
            // IsMissionCompleted calls.
            ret = ret && Player.Instance.IsMissionCompleted(mission.PreRequisite[i]);
        }

        return ret;
    }


    /// <summary>
    /// Extra missions also need all prerequisites completed and an average MissionRank of exactly
    /// 4: ranks 4 and 4 average 4 and pass, while ranks 4 and 3 average 3.5 and fail.
    /// </summary>
    bool CheckExtraMission(Mission mission) {
        float rankSum = 0;
        Player p = Player.Instance;
        if (!CheckMissionPass(mission)) return false;

        for (int i = 0; i < mission.PreRequisite.Count; i++) {
            rankSum += p.MissionRank(mission.PreRequisite[i]);
        }

        float score = rankSum / mission.PreRequisite.Count;
        Debug.Log("Score ratio: " + score);
        return score == 4;
    }
    

}

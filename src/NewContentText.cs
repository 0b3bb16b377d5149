/*
 * Test setup that runs half a second after Start. It deletes the player data, calls NewMission
 * with nextMissionID 0 and marks that mission successful, sets the PlayerPrefs integers 0mcomp0
 * and 0mcomp1 to 1, and then runs EndMission.MissionEnded.
 */
using UnityEngine;
using System.Collections;

public class NewContentText : MonoBehaviour {

    public Airplane testAirp;
    public EndMission endmission;

	// Use this for initialization
	void Start () {

        StartCoroutine("WaitAndTest");
	}

    IEnumerator WaitAndTest() {
        yield return new WaitForSeconds(0.5f);
        Test();
    }

    void Test() {
        Player.Instance.DeletePlayer();
        Player.Instance.nextMissionID = 0;
        Player.Instance.NewMission();
        Player.Instance.currentMission.success = true;
        
        PlayerPrefs.SetInt(0 + "mcomp" + 0, 1);
        PlayerPrefs.SetInt(0 + "mcomp" + 1, 1);

        endmission.MissionEnded();
    }

    void EndedWindow() {
        Debug.Log("Ended windows");
    }

	// Update is called once per frame
	void Update () {

	}
}

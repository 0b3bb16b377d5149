/*
 * Component holding two inspector-set mission numbers and a static flag shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertExtraContent : MonoBehaviour {

    //Check after X Missions
    public int checkAfterThisMission;
    public int extraMissionID;

    static bool showedThisTime = false;
}

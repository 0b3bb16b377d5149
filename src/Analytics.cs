/*
 * Gathers device, player and mission data into JSON strings and posts them as form fields to a
 * remote stats server. The work is done by a lazily created component that persists across scenes.
 * Login refreshes device and player info, looks up the country through a geolocation service, and
 * posts the login form only from that lookup's callback. SendMissionResult posts one mission's
 * results together with the player data. Each request runs in its own coroutine and only logs the
 * reply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MissionResult
{
    public int missionID, airplaneID,
            enemiesDestroyed, killstreak,
            remainingArmour, startingMoney,
            remMissiles, remMultis, remBombs,
            remAGM, remRockets, controlType, advancedControls;

    public bool success, lostAirplane;

    /// <summary>
    /// Stays -1 in the posted data unless a caller sets a rank.
    /// </summary>
    public int rank = -1;

    public void SetControlType()
    {
        // Maps the control scheme to 0, 1 or 2 for the report. Any other value leaves controlType
        // as it was, which is 0 on a new object.
        switch (StateKeeper.Instance.MMControl)
        {
            case MovementControl.Accelerometer:
                this.controlType = 0;
                break;
            case MovementControl.TouchPad:
                this.controlType = 1;
                break;
            case MovementControl.GamePad:
                this.controlType = 2;
                break;
            default:
                break;
        }
        this.advancedControls = StateKeeper.Instance.advancedControls ? 1 : 0;
    }

    /// <summary>
    /// Every value is written as a string, with bools as "1" or "0". The keys are all distinct, so
    /// Dictionary.Add never meets a duplicate here.
    /// </summary>
    public string ToJSON()
    {
        Dictionary< string, string > dict = new Dictionary< string, string >();
        dict.Add("missionID", missionID.ToString());
        dict.Add("success", success ? "1" : "0");
        dict.Add("lostAirplane", lostAirplane ? "1" : "0");
        dict.Add("enemiesDestroyed", enemiesDestroyed.ToString());
        dict.Add("killstreak", killstreak.ToString());
        dict.Add("remainingArmour", remainingArmour.ToString());
        dict.Add("airplaneID", airplaneID.ToString());
        dict.Add("startingMoney", startingMoney.ToString());
        dict.Add("remMissiles", remMissiles.ToString());
        dict.Add("remMultis", remMultis.ToString());
        dict.Add("remBombs", remBombs.ToString());
        dict.Add("remAGM", remAGM.ToString());
        dict.Add("remRockets", remRockets.ToString());
        dict.Add("rank", rank.ToString());
        dict.Add("controlType", controlType.ToString());
        dict.Add("advancedControls", advancedControls.ToString());
        dict.Add("gameVersion", StateKeeper.Instance.Version);
        return MiniJSON.jsonEncode(dict);
    }
}

public class DeviceInfo
{
    public string deviceType, modelID,
            processorType, graphicsDeviceName,
            graphicsVendor;

    /// <summary>
    /// GetInfo must run before ToJSON, or the posted fields are null.
    /// </summary>
    public void GetInfo()
    {
        this.deviceType = SystemInfo.deviceType.ToString();
        this.modelID = SystemInfo.deviceModel;
        this.processorType = SystemInfo.processorType;
        this.graphicsDeviceName = SystemInfo.graphicsDeviceName;
        this.graphicsVendor = SystemInfo.graphicsDeviceVendor;
    }

    public string ToJSON()
    {
        Dictionary< string, string > dict = new Dictionary< string, string >();
        dict.Add("deviceType", this.deviceType);
        dict.Add("modelID", this.modelID);
        dict.Add("processorType", this.processorType);
        dict.Add("graphicsDeviceName", this.graphicsDeviceName);
        dict.Add("graphicsVendor", this.graphicsVendor);
        return MiniJSON.jsonEncode(dict);
    }
}

public class PlayerInfo
{
    public string uniqueID,
                  deviceName,
                  countryCode,
                  OS;
    public int systemMemorySize,
               graphicsMemorySize;

    public void GetInfo()
    {
        this.uniqueID = SystemInfo.deviceUniqueIdentifier;
        this.graphicsMemorySize = SystemInfo.graphicsMemorySize;
        this.systemMemorySize = SystemInfo.systemMemorySize;
        this.deviceName = SystemInfo.deviceName;
        // Left empty here; the location lookup fills it later if a reply arrives.
        this.countryCode = string.Empty;
        this.OS = SystemInfo.operatingSystem;
    }

    public string ToJSON()
    {
        Dictionary< string, string > dict = new Dictionary< string, string >();
        dict.Add("uniqueID", this.uniqueID);
        dict.Add("systemMemorySize", this.systemMemorySize.ToString());
        dict.Add("graphicsMemorySize", this.graphicsMemorySize.ToString());
        dict.Add("deviceName", this.deviceName);
        dict.Add("countryCode", this.countryCode);
        dict.Add("OS", this.OS);
        return MiniJSON.jsonEncode(dict);
    }
}

public class SendingData
{
    public string url;
    public WWWForm form;

    public SendingData(string url, WWWForm form)
    {
        this.url = url;
        this.form = form;
    }
}

public class Analytics : MonoBehaviour
{
    static Analytics instance;
    DeviceInfo device;
    PlayerInfo player;
    string testUrl = "http://localhost/foxone";
    string baseUrl = "http://www.flightstats.example/game";
    string missionResultFile = "mission-result_1_5.php";
    string loginFile = "login.php";

    public static Analytics Instance
    {
        get { 
            // The first access creates a GameObject carrying the component and keeps it across
            // scene loads. Later accesses return that same instance.
            if(instance == null)
            {
                GameObject obj = new GameObject("Analytics");
                instance = obj.AddComponent< Analytics >();
                DontDestroyOnLoad(obj);
            }
            return instance; 
        }
    }

    void Awake()
    {
        // In the editor, requests go to the test address, and device and player data are filled at
        // once, so SendMissionResult can run without calling Login first.
        if(Application.isEditor)
        {
            this.baseUrl = this.testUrl;
            if(player == null)
            {
                this.device = new DeviceInfo();
                this.device.GetInfo();

                this.player = new PlayerInfo();
                this.player.GetInfo();
            }
        }
    }

    public void Login()
    {
        this.device = new DeviceInfo();
        this.device.GetInfo();

        this.player = new PlayerInfo();
        this.player.GetInfo();

        // SendLoginInfo is passed as the callback, so the login form is built only after the
        // lookup ends, with countryCode set when the reply held one.
        this.GetLocation(this.SendLoginInfo);
    }

    void SendLoginInfo()
    {
        WWWForm form = new WWWForm();
        form.AddField("device", this.device.ToJSON());
        form.AddField("player", this.player.ToJSON());

        SendingData data = new SendingData(this.baseUrl + "/" + this.loginFile, form);
        // Starting the coroutine by name passes data as its single argument.
        StartCoroutine("SendForm", data);
    }

    /// <summary>
    /// player must already be set, by Login or, in the editor, by Awake, because its JSON is added
    /// to the form.
    /// </summary>
    public void SendMissionResult(MissionResult mr)
    {
        WWWForm form = new WWWForm();
        form.AddField("mission_result", mr.ToJSON());
        form.AddField("player", this.player.ToJSON());

        SendingData data = new SendingData(this.baseUrl + "/" + this.missionResultFile, form);
        StartCoroutine("SendForm", data);
    }

    void GetLocation(Action callback)
    {
        StartCoroutine("GettingLocation", callback);
    }

    IEnumerator GettingLocation(Action callback)
    {
        WWW www = new WWW("https://freegeoip.net/json/");
        // Yielding a WWW resumes the coroutine once the request has finished, whether it succeeded
        // or failed.
        yield return www;

        // An empty reply, or one that is not a JSON object, leaves countryCode empty.
        if(!string.IsNullOrEmpty(www.text))
        {
            Hashtable dict = MiniJSON.jsonDecode(www.text) as Hashtable;
            // A reply without country_code gives null from the Hashtable, so countryCode becomes
            // null instead of staying empty.
            if(dict != null) this.player.countryCode = (string)dict["country_code"];
        }

        // The callback runs after the lookup whatever its outcome, so a failed lookup still lets
        // the login go out.
        if(callback != null) callback();
    }

    IEnumerator SendForm(SendingData info)
    {
        WWW www = new WWW (info.url, info.form);
        yield return www;
        // Nothing beyond these logs reacts to the reply; error holds a message only when the
        // request failed.
        Debug.Log(www.error);
        Debug.Log (www.text);
    }
}

/*
 * Plays localized pilot voice messages. MessageGroup holds an inspector array of messages, fills
 * in their localized text, registers them with AvatarPlayback and hands them out one at a time in
 * rotation. PilotMessages exposes a static instance, prepares all eight groups in Start and maps
 * each Message value to its group, rate-limiting incoming-missile warnings.
 */
using UnityEngine;

[System.Serializable]
public class MessageGroup
{
    public AvtMessage[] messages;
    /// <summary>
    /// Not serialized, so each group starts from its first message whenever it is loaded.
    /// </summary>
    int index;

    public AvtMessage NextMessage()
    {
        // Rotates through the array: with three messages the calls return 0, 1, 2, 0. An empty
        // array throws.
        var t = messages[index];
        index++;

        if (index >= messages.Length)
        {
            index = 0;
        }

        return t;
    }

    public void CreateMessages()
    {
        for (int i = 0; i < messages.Length; i++)
        {
            // Must run before the group's messages are played, since it fills msg from the tag and
            // registers each message with AvatarPlayback.
            messages[i].msg = Localization.GlobalStr(messages[i].tag);
            AvatarPlayback.Instance.CreateMessage(messages[i]);
        }
    }
}

public class PilotMessages : MonoBehaviour
{
    public enum Message
    {
        INCOMING_MISSILE,
        PLANE_HIT,
        PLANE_HIT_HARD,
        TARGET_DESTROYED,
        PLAYER_OUTSIDE_MAP,
        MISION_COMPLETE,
        MISSION_FAILED,
        DEATH
    };

    static PilotMessages instance;

    public static PilotMessages Instance
    {
        get { return instance; }
    }

    //incoming missile
    public MessageGroup incomingMissile;

    //player message
    public MessageGroup planeHit;
    public MessageGroup planeHitHard;

    //target hit
    public MessageGroup targetDestroyed;
    public MessageGroup playerOutsideMap;

    //mission completed
    public MessageGroup missionCompleted;

    //mission failed
    public MessageGroup missionFailed;

    public MessageGroup death;


    float incomingTime;

    void Awake()
    {
        // A second copy destroys its own GameObject and returns, so the first one stays in
        // Instance.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void Start()
    {
        incomingMissile.CreateMessages();
        planeHit.CreateMessages();
        planeHitHard.CreateMessages();
        targetDestroyed.CreateMessages();
        playerOutsideMap.CreateMessages();
        missionCompleted.CreateMessages();
        missionFailed.CreateMessages();
        death.CreateMessages();
    }

    void Update()
    {
        // Counts down the cooldown that PlayMessage sets.
        if (incomingTime > 0f)
        {
            incomingTime -= Time.deltaTime;
        }
    }

    public void PlayMessage(Message msg)
    {
        switch (msg)
        {
            case Message.INCOMING_MISSILE:
                // Incoming-missile warnings play at most once per 15 seconds: one at 0 s plays,
                // one at 10 s is dropped, and one at 16 s plays. Every other message plays on each
                // call.
                if(incomingTime <= 0f)
                {
                    AvatarPlayback.Instance.Play(incomingMissile.NextMessage());
                    incomingTime = 15f;
                }
                break;
            case Message.PLANE_HIT:
                AvatarPlayback.Instance.Play(planeHit.NextMessage());
                break;
            case Message.PLANE_HIT_HARD:
                AvatarPlayback.Instance.Play(planeHitHard.NextMessage());
                break;
            case Message.TARGET_DESTROYED:
                AvatarPlayback.Instance.Play(targetDestroyed.NextMessage());
                break;
            case Message.PLAYER_OUTSIDE_MAP:
                AvatarPlayback.Instance.Play(playerOutsideMap.NextMessage());
                break;
            case Message.MISION_COMPLETE:
                AvatarPlayback.Instance.Play(missionCompleted.NextMessage());
                break;
            case Message.MISSION_FAILED:
                AvatarPlayback.Instance.Play(missionFailed.NextMessage());
                break;
            case Message.DEATH:
                AvatarPlayback.Instance.Play(death.NextMessage());
                break;
        }
    }
}

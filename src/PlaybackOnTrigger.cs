using UnityEngine;

public class PlaybackOnTrigger : MonoBehaviour
{
    public enum PlayON
    {
        ENTER,
        EXIT
    }

    public PlayON playOn;
    public MessageGroup msg;

    void Start()
    {
        msg.CreateMessages();
    }

    void OnTriggerEnter(Collider other)
    {
        // Plays one message when the Player enters (or leaves, with playOn EXIT), then deactivates
        // this object so it fires only once.
        if (playOn == PlayON.ENTER && other.CompareTag("Player"))
        {
            AvatarPlayback.Instance.Play(msg.NextMessage());
            gameObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (playOn == PlayON.EXIT && other.CompareTag("Player"))
        {
            AvatarPlayback.Instance.Play(msg.NextMessage());
            gameObject.SetActive(false);
        }
    }
}

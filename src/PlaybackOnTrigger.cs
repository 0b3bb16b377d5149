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
        // Plays one message when the Player enters, then deactivates this object so it fires only
        // once.
        if (other.CompareTag("Player"))
        {
            AvatarPlayback.Instance.Play(msg.NextMessage());
            gameObject.SetActive(false);
        }
    }
}

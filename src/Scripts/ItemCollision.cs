/*
 * Pickup that removes itself after 10 seconds if not collected. When the Player enters its trigger
 * it plays the pickup sound, applies its effect by its own tag and destroys itself.
 */
using UnityEngine;

public class ItemCollision : MonoBehaviour
{
    public float heartValue = 25;
    public int timeValueInSeconds = 10;
    public PlayerController player;
    public AudioPlayer audio;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<PlayerController>();
        audio = GameObject.Find("Audio").GetComponent<AudioPlayer>();
        Destroy(this.gameObject, 10f);
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Player") {
            audio.playPickup();
            // A "heart" adds 25 health and a "time" item adds 10 seconds; any other tag only plays
            // the sound.
            if (this.gameObject.tag == "heart"){
                player.IncreaseHealth(heartValue);
            }
            if (this.gameObject.tag == "time")
            {
                player.increaseTime(timeValueInSeconds);
            }
            Destroy(this.gameObject);
        }
    }
}

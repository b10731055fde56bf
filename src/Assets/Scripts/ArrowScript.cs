/*
 * Arrow projectile. Start caches the PlayerController on the object named "Player", and collisions
 * pass the public damage value to TakeDamage. The arrow is removed when it hits anything not
 * tagged "Enemy", or after a delayed Destroy.
 */
using StarterAssets;
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    private GameObject Player;
    private PlayerController PlayerController;

    public float damage;

    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.Find("Player");

        if (player != null)
        {
            this.Player = player;
        }
        else
        {
            Debug.Log("Player not found.");
        }

        this.PlayerController = player.GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        Destroy(this.gameObject, 4);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            PlayerController.TakeDamage(damage);
            Debug.Log("Collision with arrow an player");
        }

        // Hits on "Enemy"-tagged objects leave the arrow intact, while a Player hit takes damage
        // and then also removes it here.
        if(collision.gameObject.tag != "Enemy")
        {
            Destroy(this.gameObject);
        }
    }
}

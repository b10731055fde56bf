/*
 * Fixed-damage blade for a melee Enemy. On a trigger contact with the Player while the parent
 * Enemy reports IsAttacking, it calls TakeDamage with knifeDamage.
 */
using StarterAssets;
using UnityEngine;

public class KnifeCollision : MonoBehaviour
{
    public float knifeDamage = 5f;
    private GameObject Player;
    private PlayerController PlayerController;
    private Enemy enemy;

    private void Start()
    {
        GameObject player = GameObject.Find("Player");

        if (player != null)
        {
            this.Player = player;
        }


        this.PlayerController = player.GetComponent<PlayerController>();

        enemy = GetComponentInParent<Enemy>();
    }

    private void OnTriggerEnter(Collider collision)
    {
        Debug.Log("hitting something");
        if (enemy.IsAttacking)
        {
            // hitOnce limits this to one hit per swing, and Enemy clears it when the swing
            // animation ends.
            if (collision.gameObject.tag == "Player" && !enemy.hitOnce) // Enemy is doing a fending attack and collides with player.
            {
                Debug.Log("Should be damaged by knife hit");
                PlayerController.TakeDamage(knifeDamage);
                enemy.hitOnce = true;
            }
        }
    }
}

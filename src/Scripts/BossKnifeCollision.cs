/*
 * Deals the boss's blade damage. On a trigger contact with the Player while the parent Level1Boss
 * reports IsAttacking, it hits once per swing, guarded by the boss's hitOnce flag, which
 * Level1Boss clears when the swing animation ends.
 */
using UnityEngine;

public class BossKnifeCollision : MonoBehaviour
{
    private float knifeDamage;
    private GameObject Player;
    private PlayerController PlayerController;
    private Level1Boss boss;

    public float damLow = 12f;
    public float damHigh = 20f;

    private void Start()
    {
        GameObject player = GameObject.Find("Player");

        if (player != null)
        {
            this.Player = player;
        }


        this.PlayerController = player.GetComponent<PlayerController>();

        boss = GetComponentInParent<Level1Boss>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (boss.IsAttacking)
        {
            if (other.gameObject.tag == "Player" && !boss.hitOnce) // Enemy is doing a fending attack and collides with player.
            {
                // This is the float overload, so with the defaults damage can be any value from 12
                // to 20.
                knifeDamage = Random.Range(damLow, damHigh);
                Debug.Log("Should be damaged by knife hit");
                PlayerController.TakeDamage(knifeDamage);
                boss.hitOnce = true;
            }
        }

    }
}

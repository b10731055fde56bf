/*
 * Melee enemy that faces the player, walks toward them and swings at close range. Update measures
 * the distance and reads the animator. While layer 0 plays "EnemySwing", it plays the swing sound
 * once and sets IsAttacking, which KnifeCollision checks together with hitOnce. FixedUpdate moves
 * using the distance from the last Update, and sword collisions take health through HealthBar.
 */
using StarterAssets;
using UnityEngine;

public class Enemy : Mob
{
    [SerializeField]
    private int detectionDistance = 5;

    private Vector3 adjustedPlayerVector;
    private float horizontalInput;
    private Rigidbody rigidbodyComponent;

    private float distanceFromPlayer;
    private Transform playerTransform;

    private GameObject Player;
    private PlayerController PlayerController;

    private HealthBar health;
    public WeaponController weapon;

    private Animator animator;
    public bool IsAttacking;

    public AudioPlayer audio;

    private bool audioPlayed = false;

    public bool hitOnce = false;
    public float speed = 1.5f;
    public float attackDistance = 1.5f;

    //The amount of damage the enemy does to the player on top of the player not being able to inflict damage.
    public float collisionDamage = 3f;

    // Start is called before the first frame update
    void Start()
    {
        health = GetComponent<HealthBar>();
        rigidbodyComponent = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();

        audio = GameObject.Find("Audio").GetComponent<AudioPlayer>();

        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            this.playerTransform = player.transform;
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
        // Fetched every frame, so it reflects whichever WeaponController is currently under the
        // player.
        weapon = Player.GetComponentInChildren<WeaponController>();

        distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
        transform.LookAt(playerTransform);

        if (distanceFromPlayer < attackDistance)
        {
            animator.SetTrigger("Melee");
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("EnemySwing"))
        {
            if (!audioPlayed)
            {
                audio.playMeleeSwing();
                audioPlayed = true;
            }
            // normalizedTime is the fraction of the clip played, so IsAttacking is true only
            // during the first 60% of the swing.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 0.6f)
            {
                IsAttacking = true;
            }
            else
            {
                IsAttacking = false;
            }
        }
        else {
            IsAttacking = false;
            audioPlayed = false;
            // Leaving the swing state rearms the sound and lets the next swing land one hit.
            hitOnce = false;
        }
    }

    private void FixedUpdate()
    {
        // With the defaults the enemy closes in from 5 units down to 2.5 and then stops, but it
        // swings only below 1.5 units. Before the first Update the distance is 0, so nothing
        // moves.
        if (distanceFromPlayer < detectionDistance && distanceFromPlayer > 2.5f)
        {
            adjustedPlayerVector = new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z);

            // The target keeps the enemy's own height, so movement is horizontal at speed units
            // per second.
            transform.position = Vector3.MoveTowards(transform.position, adjustedPlayerVector, Time.deltaTime * speed);
            animator.SetFloat("InputY", 1);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (weapon != null)
        {
            // Sword contacts count only while the weapon reports CanAttack as false.
            if (!weapon.CanAttack && collision.gameObject.tag == "sword")
            {
                health.takeDamage(weapon.weaponDamage, this.gameObject);
            }
        }
    }
}

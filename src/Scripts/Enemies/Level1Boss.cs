/*
 * Boss that guards its spawn point. Start records where it spawned. Update refreshes the player's
 * weapon and the distances to the player and from spawn, and FixedUpdate uses them to return home,
 * chase or swing. IsAttacking and hitOnce are read by BossKnifeCollision. Sword damage is divided
 * by difficulty before it reaches HealthBar.
 */
using StarterAssets;
using UnityEngine;

public class Level1Boss : Mob
{
    [SerializeField]
    private int detectionDistance = 30;
    [SerializeField]
    private float speed = 3;

    public float fleeRadius = 26;

    private Vector3 adjustedPlayerVector;
    private float horizontalInput;
    private Rigidbody rigidbodyComponent;

    public float difficulty = 5;

    private float distanceFromPlayer;
    private Transform playerTransform;

    private GameObject Player;
    private PlayerController PlayerController;

    private HealthBar health;
    public WeaponController weapon;

    private Animator animator;
    public bool IsAttacking;
    public bool hitOnce;

    private Vector3 spawnPoint;
    private float playerDistFromSpawnPoint;
    private float bossDistFromSpawn;

    public float attackDistance = 4;

    private bool audioPlayed = false;
    private AudioPlayer audio;
    // Start is called before the first frame update
    void Start()
    {
        health = GetComponent<HealthBar>();
        rigidbodyComponent = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        audio = GameObject.Find("Audio").GetComponent<AudioPlayer>();

        spawnPoint = new Vector3(transform.position.x, transform.position.y, transform.position.z);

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
        playerDistFromSpawnPoint = Vector3.Distance(spawnPoint, Player.transform.position);
        bossDistFromSpawn = Vector3.Distance(spawnPoint, transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        weapon = Player.GetComponentInChildren<WeaponController>();
        distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
        playerDistFromSpawnPoint = Vector3.Distance(spawnPoint, Player.transform.position);
        bossDistFromSpawn = Vector3.Distance(spawnPoint, this.transform.position);
        Debug.Log(playerDistFromSpawnPoint + " Player distance");
        Debug.Log(bossDistFromSpawn + " Boss distance");

    }

    private void FixedUpdate()
    {
        // The boss is held by the player's distance from spawn. With fleeRadius 26, a distance of
        // 52 or more sends it home and refills its health every step. From 26 up to 52 it walks
        // home and keeps its health. Below 26 it may chase.
        if (playerDistFromSpawnPoint >= fleeRadius*2) {
            animator.SetFloat("InputY", -1);
            transform.position = Vector3.MoveTowards(transform.position, spawnPoint, Time.deltaTime * speed);
            transform.LookAt(spawnPoint);
            health.resetHealth();
        }
        else if (playerDistFromSpawnPoint >= fleeRadius){
            transform.position = Vector3.MoveTowards(transform.position, spawnPoint, Time.deltaTime * speed);
            animator.SetFloat("InputY", -1);
            transform.LookAt(spawnPoint);
        }
        else if (distanceFromPlayer <= detectionDistance && distanceFromPlayer > 2)
        {
            adjustedPlayerVector = new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z);

            transform.position = Vector3.MoveTowards(transform.position, adjustedPlayerVector, Time.deltaTime * speed);
            animator.SetFloat("InputY", 1);
            transform.LookAt(playerTransform);
        }

        // This check runs after whichever movement branch ran, so the boss can swing while heading
        // home if the player is within 4 units.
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
            // Unlike Enemy, this swing-state check runs in FixedUpdate. IsAttacking holds for the
            // first 60% of the clip.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 0.6f)
            {
                IsAttacking = true;
            }
            else
            {
                IsAttacking = false;
            }
        }
        else
        {
            IsAttacking = false;
            audioPlayed = false;
            // Outside the swing, these reset so the next swing plays its sound and can land one
            // hit.
            hitOnce = false;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (weapon != null)
        {
            if (!weapon.CanAttack && collision.gameObject.tag == "sword")
            {
                // For example, weaponDamage 20 with difficulty 5 removes 4 health.
                float damage = weapon.weaponDamage / difficulty;

                health.takeDamage(damage, this.gameObject);
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // Draws the inner leash radius when the boss is selected. Before Start, spawnPoint holds
        // its default, the world origin.
        Gizmos.DrawWireSphere(spawnPoint, fleeRadius);
    }
}

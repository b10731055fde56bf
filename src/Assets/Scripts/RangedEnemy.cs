/*
 * Ranged enemy that faces the player, shoots arrows on a timer while the player is within
 * detectionDistance, and backs away when the player comes within 7 units. Sword hits reach it
 * through OnCollisionEnter and deal the weapon's full weaponDamage. Start needs an object named
 * "Player" in the scene.
 */
using UnityEngine;
public class RangedEnemy : Mob
{
    [SerializeField]
    private int detectionDistance = 15;
    [SerializeField]
    private GameObject arrowPrefab;

    public Transform arrowSpawnPoint;
    private Vector3 adjustedPlayerVector;
    private Rigidbody arrowRigidBody;
    private float distanceFromPlayer;
    private Transform playerTransform;
    private GameObject Player;
    private PlayerController PlayerController;
    public WeaponController weapon;
    private float timer;
    private float waitingTime = 3f;
    private HealthBar health;
    private Animator animator;
    private bool withinRange;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        withinRange = false;
        animator.SetBool("ShootArrow", false);
        animator.SetBool("Moving", false);
        health = GetComponent<HealthBar>();
        GameObject playerObject = GameObject.Find("Player");
        if (playerObject != null)
        {
            playerTransform = playerObject.transform;
            Player = playerObject;
        }
        else
        {
            Debug.Log("Player not found.");
        }
        this.PlayerController = playerObject.GetComponent<PlayerController>();
        Debug.Log(" in the start within Range value: " + withinRange);

    }
    void Update()
    {
        // Re-read every frame so the hit check uses the player's current sword.
        weapon = Player.GetComponentInChildren<WeaponController>();
        distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
        transform.LookAt(playerTransform);
        // After LookAt, it turns a further 90 degrees about its own up axis.
        transform.Rotate(0f, 90f, 0f, Space.Self);
        if (distanceFromPlayer < detectionDistance)
        {
            // The timer keeps its value when the player leaves range. With waitingTime 3, the
            // shoot animation starts after 1.78 s and the arrow spawns after 3 s, then the cycle
            // restarts.
            timer += Time.deltaTime;
            if (timer > waitingTime - 1.22f)
            {
                animator.SetBool("ShootArrow", true);
            }
            if (timer > waitingTime)
            {
                GameObject arrow = Instantiate(arrowPrefab, arrowSpawnPoint.position, arrowSpawnPoint.rotation);
                arrowRigidBody = arrow.GetComponent<Rigidbody>();
                // The force pushes along the arrow's negative up axis and grows with distance: at
                // 10 units its size is 1000.
                arrowRigidBody.AddForce(arrow.transform.up * -100 * distanceFromPlayer);
                animator.SetBool("ShootArrow", false);
                timer = 0;
            }
        }

        if (distanceFromPlayer < 7)
        {
            animator.SetBool("Moving", true);
            adjustedPlayerVector = new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z);
            // A negative step makes MoveTowards move away at 0.009 units per frame, so the retreat
            // speed depends on the frame rate.
            transform.position = Vector3.MoveTowards(transform.position, adjustedPlayerVector, -0.009f);
        }
        else
        {
            animator.SetBool("Moving", false);
    }
    }

    void FixedUpdate()
    {
        if (distanceFromPlayer < detectionDistance)
        {
            withinRange = true;
        }
        if (distanceFromPlayer < 7)
        {
            withinRange = true;
        }
    }



    private void OnCollisionEnter(Collision collision)
    {
        string itemTag = collision.gameObject.tag;
    // Hits count only while the player's weapon is mid-swing (CanAttack false) and the collider is
    // tagged sword.
    if (weapon != null && weapon.CanAttack !=true && itemTag == "sword")
        {
            health.takeDamage(weapon.weaponDamage, gameObject);
            Debug.Log("OW");
        }
    }
}

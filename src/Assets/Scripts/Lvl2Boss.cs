/*
 * Runs a boss that chases the player, holds a middle distance, fires a timed eye laser, charges a
 * close-range fire blast, and summons exploders once its health drops to 20 or less. Update does
 * all movement, timers and attacks. FixedUpdate only refreshes the laser's aim point from the
 * "ShootMe" object every laserDifficulty seconds, so the laser aims at a position up to that old.
 * Sword hits arrive through OnCollisionEnter and are divided by difficulty. When a hit would drop
 * health to zero, every child of the "MobHolder(Boss)" object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lvl2Boss : Mob
{
    [SerializeField]
    private int detectionDistance = 40;
    [SerializeField]
    private int fleeDistance = 5;
    [SerializeField]
    private float laserDamage = 10f; //the dmg the laser gie abosolute nooby laser damage
    [SerializeField]
    private float explosionDamage = 7f; //the dmg the firebreath boi give 7
    [SerializeField]
    private float speed = 3f;
    public float difficulty = 5; //divides the damage the player gives to the boss
    public float laserDifficulty = 0.2f;
    public float laserCooldown = 2.5f;
    public float laserDuration = 0.5f;
    public float maxRange = 15; // laser range start to shoot
    public float minRange = 7.25f; // the min range they will shoot from
    public float explosionCooldown = 2; //the firebreath cooldown
    public float timeForExplosion = 4;// how long till the fire breath explosion shoooots outeh fire
    public float explosionDistance = 4; //the range of the firebreath
    public float fleeRadius = 50;
    public float backwardsMulti = 2; //how fast they will move back when retreating
    public Transform eyeLaser;
    float fireTimer;
    Vector3 adjustedPlayerVector;
    float horizontalInput;
    Rigidbody rigidbodyComponent;
    float distanceFromPlayer;
    private BoxCollider bossCollider;
    private Vector3 spawnPoint;
    GameObject player;
    public GameObject shootCube;
    private PlayerController playerController;
    private HealthBar health;
    public WeaponController weapon;
    private float playerDistFromSpawnPoint;
    public LineRenderer laser;
    public ParticleSystem laserImpact;
    private Vector3 playerPosition;
    /// <summary>
    /// Seconds since the laser aim point was last sampled; it is increased in Update and cleared in
    /// FixedUpdate.
    /// </summary>
    float totalTime;
    /// <summary>
    /// Countdown to the fire blast, reset to timeForExplosion whenever the player is out of blast
    /// range or the cooldown is still running.
    /// </summary>
    public float timer;
    float expTimer;
    public ParticleSystem explosionEffect;
    public GameObject exploder;
    GameObject newExploder;
    public GameObject mobHolder;
    /// <summary>
    /// Set once the low-health phase has started, so exploders spawn only once.
    /// </summary>
    bool spawn;
    AudioPlayer audio;

    private void Start()
    {
        health = GetComponent<HealthBar>();
        rigidbodyComponent = GetComponent<Rigidbody>();
        bossCollider = GetComponent<BoxCollider>();
        // Starting position, used as the centre of the leash and as the point the boss walks back
        // to.
        spawnPoint = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        laser = GetComponent<LineRenderer>();

        laser.enabled = false;
        laserImpact.Stop();
        var em = explosionEffect.emission;
        em.enabled = true;
        // Scene lookups by name: Start throws if the "Player" or "Audio" object is missing.
        player = GameObject.Find("Player");
        shootCube = GameObject.Find("ShootMe");
        mobHolder = GameObject.Find("MobHolder(Boss)");
        playerController = player.GetComponent<PlayerController>();
        playerDistFromSpawnPoint = Vector3.Distance(spawnPoint, player.transform.position);
        audio = GameObject.Find("Audio").GetComponent<AudioPlayer>();
    }

    private void Update()
    {
        // Once the player object is gone, the boss only turns its laser off and does nothing else.
        if (player == null)
        {
            if (laser.enabled)
            {
                laser.enabled = false;
            }
            return;
        }
        // Re-read every frame so OnCollisionEnter checks the player's current sword.
        weapon = player.GetComponentInChildren<WeaponController>();
        LockOn();
        totalTime += Time.deltaTime;
        expTimer += Time.deltaTime;
        fireTimer += Time.deltaTime;
        // distanceFromPlayer here is still last frame's value, because it is recomputed below.
        // With the defaults, the laser fires every 2.5 s while the player is farther than 7.25 and
        // no farther than 15 units.
        if (fireTimer > laserCooldown && distanceFromPlayer <= maxRange && distanceFromPlayer > minRange)
        {
            fireTimer = 0;
                fireLaser();
        }
        distanceFromPlayer = Vector3.Distance(transform.position, player.transform.position);
        Vector3 shootAdjustedVector = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
        // Aiming at the player's x and z at the boss's own height turns it only around the
        // vertical axis.
        transform.LookAt(shootAdjustedVector);
         playerDistFromSpawnPoint = Vector3.Distance(spawnPoint, player.transform.position);
        // Inside detectionDistance the boss steps toward the player and then, if closer than
        // maxRange, steps away at backwardsMulti times that speed; a negative MoveTowards step
        // moves away. With speed 3 and backwardsMulti 2 that nets 3 units per second of retreat,
        // so it settles around maxRange.
        if (distanceFromPlayer <= detectionDistance)
        {

            adjustedPlayerVector = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, adjustedPlayerVector, (Time.deltaTime) * speed);
            if(distanceFromPlayer < maxRange)
                {
                adjustedPlayerVector = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, adjustedPlayerVector, (Time.deltaTime) * backwardsMulti * -speed);
            }
        }
        else if (playerDistFromSpawnPoint >= fleeRadius)
        {
            // Reached only when the player is outside detection and at least fleeRadius from
            // spawnPoint. In that case the boss walks back home and its health is reset on every
            // frame this holds.
            transform.position = Vector3.MoveTowards(transform.position, spawnPoint, (Time.deltaTime) * speed);
            health.resetHealth();
        }

        // The blast needs the player within explosionDistance and expTimer past explosionCooldown.
        // The timer then counts down from timeForExplosion (4 s): at 0.5 s left the fire effect
        // and sound start, and at 0 the player takes explosionDamage and the cooldown restarts.
        // Any frame failing either condition stops the effect and resets the countdown.
        if (distanceFromPlayer <= explosionDistance && expTimer > explosionCooldown)
        {
            StartTimer();
            if (timer <= 0.5 && !explosionEffect.isPlaying)
            {
                explosionEffect.Play();
                audio.playFirebreath();
            }
            if (timer <= 0)
            {
                Debug.Log("Boom take damage");
                explosionEffect.Stop();
                ResetTimer();
                expTimer = 0f;
                playerController.TakeDamage(explosionDamage);
            }
        }
        else
        {
            explosionEffect.Stop();
            ResetTimer();
        }

        // In the low-health phase, forward speed becomes 4.5 and retreat inside maxRange becomes
        // 6.75. The boss now backs off at a net 2.25 units per second instead of 3.
        if (health.currentHealth <= 20 && !spawn)
        {
            spawn = true;
            speed = 4.5f;
            backwardsMulti = 1.5f;
            SpawnExploders();
        }
    }

    private void FixedUpdate()
    {
        // Every laserDifficulty seconds (0.2 by default) the laser target jumps to the ShootMe
        // object's position, so a moving player can step out of the beam's path.
        if (totalTime >= laserDifficulty)
        {
            playerPosition = shootCube.transform.position;
            totalTime = 0;
        }
    }



    /// <summary>
    /// Called before the damage is applied, so it predicts the kill: if current health minus damage
    /// is 0 or less, the spawned mobs are cleared.
    /// </summary>
    void CheckForDeath(float damage)
    {
        if (health.currentHealth - damage <= 0)
        {
            destroyMobs();
        }
    }

    void SpawnExploders()
    {
        // Five exploders appear at random x and z within 5 units of the boss and 5 units above it.
        // They are parented under mobHolder so destroyMobs can find them.
        for (int i = 0; i < 5; i++)
        {
            float rangeVector = 5f;
            float vectorX = UnityEngine.Random.Range(this.transform.position.x - rangeVector, this.transform.position.x + rangeVector);
            float vectorZ = UnityEngine.Random.Range(this.transform.position.z - rangeVector, this.transform.position.z + rangeVector);
            float y = this.transform.position.y + 5;
            Vector3 spawnVector = new Vector3(vectorX, y, vectorZ);
            newExploder = Instantiate(exploder, spawnVector, Quaternion.identity);
            newExploder.transform.parent = mobHolder.transform;
        }
    }

    void destroyMobs()
    {
        // Destroys every child of mobHolder, including any exploders spawned by SpawnExploders.
        foreach (Transform des in mobHolder.transform)
        {
            Destroy(des.gameObject);
        }
    }

    private void LockOn()
    {
        // Turns only the eye's yaw toward the sampled aim point, covering Time.deltaTime * 10 of
        // the remaining turn each frame; pitch and roll are forced to zero.
        Vector3 lockOn = playerPosition - eyeLaser.transform.position;
        Quaternion lockedOn = Quaternion.LookRotation(lockOn);
        Vector3 turnTowards = Quaternion.Lerp(eyeLaser.rotation, lockedOn, Time.deltaTime * 10).eulerAngles;
        eyeLaser.rotation = Quaternion.Euler(0f, turnTowards.y, 0f);
        Debug.DrawRay(eyeLaser.position, lockOn * 30, Color.green, 1f);
    }


    private void fireLaser()
    {
       
        Vector3 lockOn = playerPosition - eyeLaser.transform.position;
        // The ray heads for the sampled point, not the live player, and only the first collider
        // hit counts: damage applies only if it is tagged Player.
        Ray ray = new Ray(eyeLaser.position, lockOn);
        audio.playLaser();

        if (!laser.enabled)
        {
            laser.enabled = true;
            laserImpact.Play();
        }
        // The beam is drawn from the eye to the aim point whether or not the ray hits.
        laser.SetPosition(0, eyeLaser.position);
        laser.SetPosition(1, playerPosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo))
        {
            if (hitInfo.transform.gameObject.CompareTag("Player"))
            {
                Debug.Log("Hit player");
                playerController.TakeDamage(laserDamage);
            }
        }
        else
        {
            Debug.Log("Missed");
        }
        // The impact effect sits one unit back from the aim point toward the eye and faces from
        // the aim point to the eye.
        Vector3 heading = eyeLaser.transform.position - playerPosition;
        laserImpact.transform.position = playerPosition + heading.normalized;
        laserImpact.transform.rotation = Quaternion.LookRotation(heading);
        // The beam and the impact effect stay on for laserDuration seconds.
        StartCoroutine(laserOff());
    }
    IEnumerator laserOff()
    {
        yield return new WaitForSeconds(laserDuration);
        laser.enabled = false;
        laserImpact.Stop();
    }
    private void OnCollisionEnter(Collision collision)
    {
        // A hit counts only while the player's weapon is mid-swing (CanAttack false) and the
        // colliding object is tagged sword. With weaponDamage 5 and difficulty 5, each hit deals
        // 1.
        if(weapon != null && weapon.CanAttack !=true && collision.gameObject.tag == "sword")
        {
            float damage = weapon.weaponDamage/difficulty;// makes it harder
            CheckForDeath(damage);
            health.takeDamage(damage, gameObject);
        }
        if(collision.gameObject.tag == "Player")
        {
            Debug.Log("Collision with player");
        }
    }
    void StartTimer()
    {
        // Called once per qualifying frame, so the countdown runs in seconds of game time.
        timer -= Time.deltaTime;
    }
    void ResetTimer()
    {
        timer = timeForExplosion;
    }

    /// <summary>
    /// Editor view when selected: a red sphere of radius maxRange around the boss and a green
    /// sphere of radius fleeRadius around spawnPoint.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, maxRange);
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(spawnPoint, fleeRadius);
    }
}

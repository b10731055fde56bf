/*
 * Enemy that walks at the player and blows up after they stay close long enough. Each Update it
 * moves toward a player inside detectionDistance. Within explosionDistance it starts the fuse
 * sound, counts timer down and shows the particles and explosion sound in the last half second. At
 * zero it damages the player and destroys itself. Leaving range stops the effects and resets the
 * timer and the fuse latch in AudioPlayer.
 */
using StarterAssets;
using UnityEngine;

public class ExplodingEnemy : Mob
{
    [SerializeField]
    private int detectionDistance = 5;
    public float timeForExplosion = 2f;
    public float explosionDistance = 5f;
    public float explosionDamage = 5f;
    public float speed = 3f;

    private Vector3 adjustedPlayerVector;
    private float horizontalInput;
    private Rigidbody rigidbodyComponent;

    private float distanceFromPlayer;
    private Transform playerTransform;

    private GameObject Player;
    private PlayerController PlayerController;

    private HealthBar health;
    public WeaponController weapon;

    public float timer;

    private ParticleSystem particleSystem;
    public AudioPlayer audio;

    // Start is called before the first frame update
    void Start()
    {
        // The timer counts down from timeForExplosion and refills whenever the player leaves
        // range.
        timer = timeForExplosion;

        rigidbodyComponent = GetComponent<Rigidbody>();
        health = GetComponent<HealthBar>();
        audio = GameObject.Find("Audio").GetComponent<AudioPlayer>();

        particleSystem = GetComponentInChildren<ParticleSystem>();
        var emission = particleSystem.emission;
        emission.enabled = true;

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
        weapon = Player.GetComponentInChildren<WeaponController>();

        distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);

        // Movement runs here rather than in FixedUpdate, horizontally at speed units per second.
        if (distanceFromPlayer < detectionDistance)
        {
            adjustedPlayerVector = new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, adjustedPlayerVector, Time.deltaTime * speed);
        }

        transform.LookAt(playerTransform);
        if (distanceFromPlayer <= explosionDistance)
        {
            audio.playFuse();
            
            // With the defaults, a player staying within 5 units sees particles after 1.5 seconds,
            // when the timer reaches 0.5, and takes 5 damage at 2 seconds.
            StartTimer();
            if (timer <= 0.5f)
            {
                // Checked before Play, so the explosion sound starts only on the frame the
                // particles begin.
                if (!particleSystem.isPlaying)
                {
                    audio.playExplosion();
                }
                particleSystem.Play();
            }
            if (timer <= 0f)
            {
                Debug.Log("Should be damaged by enemy explosion");
                PlayerController.TakeDamage(explosionDamage);
                Destroy(this.gameObject);
            }
        }
        else
        {
            // The countdown must run without a break, so stepping out at 1.9 seconds restarts it
            // from 2.
            if (particleSystem.isPlaying)
            {
                particleSystem.Stop();
            }
            ResetTimer();
            audio.resetFuse();
        }
    }

    private void FixedUpdate()
    {
        
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (weapon != null)
        {
            if (!weapon.CanAttack && collision.gameObject.tag == "sword")
            {
                health.takeDamage(weapon.weaponDamage, this.gameObject);
            }
        }
    }

    void StartTimer() {
        timer = timer - Time.deltaTime;
    }

    void ResetTimer() {
        timer = timeForExplosion;
    }
}

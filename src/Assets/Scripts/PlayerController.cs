/*
 * Controls the player character. It moves through a CharacterController each physics step with
 * sprint, holster, block and jump adjustments, and tracks health with a reduction while blocking.
 * It also runs death and time-limit checks against TimeUtil, handles interaction with E, and
 * counts kills for the active quest. It reads isHolstered and isBlocking from the ActiveWeapon on
 * the same object, enemies call TakeDamage, and mobs report kills through OnKillMob. Start needs a
 * PlayerHealth, found through the "PlayerHealthBar" object or set in the inspector, and a ResetAll
 * under respawnCanvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public CharacterController controller;
    [SerializeField] public DialogueUI dialogueUI;
    public float startSpeed = 3f;
    public float sprintSpeed = 1f;
    public float speed = 5f;
    public float currentSpeed;
    public float jumpSpeed = 8.0f;
    public float gravity = 9.8f;

    public float holsterMulti = 1f;
    public float blockMulti = 1f;

    public bool holsterCheck = true;

    public float verticalSpeed = 0.0f;
    public bool isInDialogue = false;
    public float deathDelay = 1.0f;
    public bool sprintCheck = false;

    public float maxHealth = 100;
    public float blockDamage = 2f;


    Animator animator;
    private ActiveWeapon playerWeapon;

    public GameObject respawnCanvas;
    public ResetAll reset;

    public Interactable Interactable { get; set; }

    QuestController quest = null;
    public float currentHealth = 100;

    public PlayerHealth healthbar;

    void Start()
    {

        currentHealth = maxHealth;
        // Starts the run clock that CheckForTimeAndDeath compares against TimeUtil.endTime.
        TimeUtil.beginTime();
        animator = GetComponent<Animator>();
        playerWeapon = GetComponent<ActiveWeapon>();
        quest = GetComponent<QuestController>();
        currentSpeed = startSpeed;

        GameObject HBObj = GameObject.Find("PlayerHealthBar");
        if (HBObj)
        {
            healthbar = HBObj.GetComponent<PlayerHealth>();
        }

        healthbar.SetMaxHealth(maxHealth);
        reset = respawnCanvas.GetComponentInChildren<ResetAll>();
    }

    void Update()
    {

        CheckForTimeAndDeath();

        if (Input.GetKeyDown(KeyCode.E) && this.Interactable != null)
        {
            this.Interactable?.Interact(this);
        }
    }

    void FixedUpdate()
    {
        Move();
    }

    private void CheckForTimeAndDeath()
    {

        // IsInvoking keeps a respawn that is already pending from being scheduled again while the
        // death delay runs; the time of death is recorded before scheduling.
        if(currentHealth <= 0 && !IsInvoking("Respawn"))
        {
            TimeUtil.timeOfDeath = TimeUtil.Current();
            
            TimeUtil.updateTime();
            Invoke("Respawn", deathDelay);
        }

        // Running out of time loads the PermaDeath scene after deathDelay, whatever the current
        // health.
        if(TimeUtil.Current() >= TimeUtil.endTime) 
        {
            Debug.Log("You Lost all your time");
            Invoke("PermaDeath", deathDelay);
        }
    }

    public void Respawn()
    {
        reset.EnableRespawn();
    }

    public void PermaDeath()
    {
        SceneManager.LoadScene("Scenes/UIScenes/PermaDeath");
    }

    public void OnKillMob(GameObject mob)
    {
        // Kills are ignored when there is no QuestController or no active quest.
        if (!quest || !quest.currentQuest)
        {
            return;
        }

        // Counts only mobs whose mobId matches the quest's, so the passed object must carry a Mob
        // component.
        if (mob.GetComponent<Mob>().mobId == quest.currentQuest.mobId)
        {
            Debug.Log("add kill");
            quest.currentAmount += 1;
            quest.UpdateQuestUI();

            if (quest.hasRequirementMet())
            {
                quest.OnRequirementHasbeenMet();
            }
        }
    }

    void Move()
    {
        if (isInDialogue)//return if you are in dialogue
        {
            return;
        }

        float horizontalMove = Input.GetAxis("Horizontal");
        float verticalMove = Input.GetAxis("Vertical");

        // Speed is rebuilt from startSpeed every step. With the defaults, sprinting gives 3 + 1 =
        // 4 and holstered sprinting gives 5, while the step after sprint is released gives 3 - 1 =
        // 2.
        currentSpeed = startSpeed;

        if (Input.GetButton("Sprint"))
        {
            animator.SetBool("Sprinting", true);
            currentSpeed = currentSpeed + sprintSpeed;
            sprintCheck = true;
        }
        else if (sprintCheck && (!Input.GetButton("Sprint")))
        {
            animator.SetBool("Sprinting", false);
            currentSpeed = currentSpeed - sprintSpeed;
            sprintCheck = false;
        }


        if (playerWeapon.isHolstered)
        {
            currentSpeed = currentSpeed + holsterMulti;
        }

        // Blocking subtracts blockMulti and cancels any sprint bonus, so blocking while sprinting
        // gives 3 + 1 - 1 - 1 = 2.
        if (playerWeapon.isBlocking)
        {
            currentSpeed = currentSpeed - blockMulti;
            animator.SetBool("Sprinting", false);
            if (sprintCheck)
            {
                currentSpeed = currentSpeed - sprintSpeed;
            }
        }

        // On the ground, vertical speed is zeroed, and a jump starts it at jumpSpeed and drops any
        // speed bonus. In the air, gravity lowers it each step, and Time.deltaTime inside
        // FixedUpdate is the fixed step.
        if (controller.isGrounded)
        {
            animator.ResetTrigger("Jump");
            verticalSpeed = 0f;

            if (Input.GetButton("Jump"))
            {
                verticalSpeed = jumpSpeed;
                currentSpeed = startSpeed;
                animator.SetTrigger("Jump");
            }
        }
        else
        {
            verticalSpeed -= gravity * Time.deltaTime;
        }

        Vector3 gravityMove = new Vector3(0, verticalSpeed, 0);
        // The input vector is in local axes and is not normalised, so full diagonal input has a
        // length of about 1.41.
        Vector3 move = transform.forward * verticalMove + transform.right * horizontalMove;
        controller.Move(currentSpeed * Time.deltaTime * move + gravityMove * Time.deltaTime);
        animator.SetFloat("InputX", horizontalMove);
        animator.SetFloat("InputY", verticalMove);
    }
        /// <summary>
        /// True when either axis value is non-zero.
        /// </summary>
        public bool isMoving(float horizontalMove, float verticalMove)
        {
        if (horizontalMove != 0f || verticalMove != 0f)

            return true;
        else
            return false;
        }

    public void TakeDamage (float damageAmount)
    {
        animator.Play("Flinch");
        // Blocking divides damage by blockDamage, so a 10-point laser hit becomes 5. The bar shows
        // health rounded up, e.g. 94.2 is shown as 95.
        if(playerWeapon.isBlocking)
        {
            currentHealth = currentHealth - (damageAmount / blockDamage);
        }
        else
        {
            currentHealth = currentHealth - damageAmount;
        }
        healthbar.setHealth(Mathf.Ceil(currentHealth));
    }

    public void IncreaseHealth(float healthAmount)
    {
        // Health is capped at maxHealth: at 90 with +20, 90 is above 80, so health becomes 100.
        if(currentHealth <= maxHealth - healthAmount)
        {
            currentHealth = currentHealth + healthAmount;
        }
        else
        {
            currentHealth = maxHealth;
        }
        healthbar.setHealth(currentHealth);
    }

    public void increaseTime(int timeToIncrease)
    {
        // Pushes back TimeUtil.endTime, the point at which CheckForTimeAndDeath ends the run.
        TimeUtil.endTime += timeToIncrease;
    }
}

/*
 * Plays each job end to end. Every test boots the host, drives it through Game's text commands,
 * then reads state back from scene objects, components, audio sources and the clock. Tests share
 * only the global scene, which Level or Host.Boot rebuilds at the start of each. The expected
 * numbers follow from the timings, distances and damage the commands produce, so changing a speed,
 * delay or damage value breaks the matching assertion.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

// One test a job of ../shared/JOBS.md, played through the host (J4's is in LifeClockTest).
public class JobTests
{
    [Fact]
    public void J1_MainMenu()
    {
        // Boots without the play command, so the cursor check sees the menu rather than the level.
        Host.Boot();
        Do("wait 0.02");
        Assert.True(Cursor.visible);
        Do("play");
        Assert.Equal("Scenes/RenmeroMain", SceneManager.GetActiveScene().name);
        Assert.True(Find("Player"));
        // Reboots to get back to the menu before testing quit, because play has already loaded the
        // level scene.
        Host.Boot();
        Do("quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void J2_Moving()
    {
        Level();
        Do("hold Vertical 1");
        // One second of forward input must move the player about 3 units along z. The last
        // argument is the decimal precision of the comparison.
        Assert.Equal(3f, Z("Player"), 1);
        Do("hold Vertical+Sprint 1");
        // Sprinting for the next second covers about 4 units, taking z from 3 to 7.
        Assert.Equal(7f, Z("Player"), 1);
        // The trailing -1 holds the axis negative, so the player moves 3 units toward -x.
        Do("hold Horizontal 1 -1");
        Assert.Equal(-3f, Find("Player").transform.position.x, 1);
        Do("hold Jump 0.02", "wait 0.3");
        // Mid-jump the height must exceed 1, and two seconds later the player must be exactly back
        // on the ground at 0.
        Assert.True(Find("Player").transform.position.y > 1f);
        Do("wait 2");
        Assert.Equal(0f, Find("Player").transform.position.y);
    }

    [Fact]
    public void J3_PlayerHealth()
    {
        Level();
        Player.TakeDamage(10);
        // 10 damage from the full 100 must show as 90 on both the slider and its text.
        Assert.Equal(90f, Get<Slider>("PlayerHealthBar").value);
        Assert.Equal("90", Get<TMP_Text>("PlayerHealthBar").text);
        Equip();
        // Holding LongAttack blocks, and a blocked hit of 10 costs only 5, taking health from 90
        // to 85.
        Do("hold LongAttack 0.1");
        Player.TakeDamage(10);
        Assert.Equal(85f, Player.currentHealth);
        // Healing 50 from 85 is capped at 100, and the text follows.
        Player.IncreaseHealth(50);
        Assert.Equal(100f, Player.currentHealth);
        Assert.Equal("100", Get<TMP_Text>("PlayerHealthBar").text);
    }

    [Fact]
    public void J5_DeathAndRespawn()
    {
        Level();
        Do("wait 10");
        // Time left is read after ten seconds of play, so the check below can show that respawning
        // keeps the clock running instead of refilling it.
        float timeLeft = TimeLeft;
        PlayerController dying = Player;
        dying.TakeDamage(100);
        Do("wait 0.9");
        // The dying player object still exists 0.9 s after death and has been replaced by 1.1 s,
        // which pins the respawn delay between those times.
        Assert.Same(dying, Player);
        Do("wait 0.2");
        Assert.NotSame(dying, Player);
        Assert.Equal(100f, Player.currentHealth);
        // The new player has full health, and time left may only have dropped by the frames that
        // passed.
        Assert.InRange(TimeLeft, timeLeft - 0.1f, timeLeft);
    }

    [Fact]
    public void J6_Weapons()
    {
        Level();
        Equip();
        var hands = Get<ActiveWeapon>("Player");
        // The equipped weapon is a clone of the sword parented under WeaponParent, with the equip
        // animation playing on animator layer 0.
        Assert.Equal("Sword(Clone)", hands.weapon.name);
        Assert.Same(Find("WeaponParent").transform, hands.weapon.transform.parent);
        Assert.True(hands.rigController.GetCurrentAnimatorStateInfo(0).IsName("equip_Sword"));
        Do("hold ShortAttack 0.5");
        // A half-second attack puts the sword on cooldown that ends within 0.6 s more, and the
        // swing sound is playing meanwhile.
        Assert.False(hands.weapon.CanAttack);
        Assert.True(Audio.meleeSwing.isPlaying);
        Do("wait 0.6");
        Assert.True(hands.weapon.CanAttack);
        Do("hold LongAttack 0.1");
        Assert.True(hands.isBlocking);
        Do("press X", "wait 0.5");
        // Holstering sets isHolstered at once, but the mesh stays visible through 0.5 s and is
        // hidden by 0.7 s. Drawing again shows it within 0.04 s.
        Assert.True(hands.isHolstered);
        Assert.True(hands.meshRender.enabled);
        Do("wait 0.2");
        Assert.False(hands.meshRender.enabled);
        Do("press X", "wait 0.04");
        Assert.False(hands.isHolstered);
        Assert.True(hands.meshRender.enabled);
    }

    [Fact]
    public void J7_SwordPickupAndDrop()
    {
        Level();
        var sword = Get<PickupController>("LooseSword");
        // At the start the sword is out of reach, so E leaves it unequipped. Walking backwards for
        // a second brings the player within range.
        Do("press E");
        Assert.False(sword.equipped);
        Do("hold Vertical 1 -1", "press E");
        Assert.Same(Find("SwordContainer").transform, sword.transform.parent);
        Assert.True(sword.wc.enabled);
        Do("hold Drop 0.02");
        // Dropping unparents the sword, disables wc and throws it forward and upward.
        Assert.Null(sword.transform.parent);
        Assert.False(sword.wc.enabled);
        Assert.True(sword.rb.velocity.z > 0f && sword.rb.velocity.y > 0f);
        // The copy is made where the thrown sword now lies, so one press of E must equip the
        // original and not the copy.
        var spare = Object.Instantiate(sword.gameObject).GetComponent<PickupController>();
        Do("press E");
        Assert.True(sword.equipped);
        Assert.False(spare.equipped);
        // After death and respawn, the same walk and press must equip whatever object is now named
        // LooseSword. It is looked up fresh rather than through the earlier reference.
        Player.TakeDamage(100);
        Do("wait 1.1", "hold Vertical 1 -1", "press E");
        Assert.True(Get<PickupController>("LooseSword").equipped);
    }

    [Fact]
    public void J8_Dialogue()
    {
        Level();
        Do("touch Player OldMan", "press E", "wait 0.1");
        string typed = Get<TMP_Text>("DialogueText").text;
        // After 0.1 s the greeting is only partly typed: a non-empty proper prefix of the full
        // line.
        Assert.True(typed.Length > 0 && typed.Length < "Hello, traveller.".Length && "Hello, traveller.".StartsWith(typed));
        Do("hold Vertical 0.5");
        // While in dialogue, forward input must leave the player at z 0.
        Assert.Equal(0f, Z("Player"));
        Do("wait 0.5");
        Assert.Equal("Hello, traveller.", Get<TMP_Text>("DialogueText").text);
        Do("press Space", "wait 2");
        Assert.Equal("Billy and his brother have gone wild. Will you stop them?", Get<TMP_Text>("DialogueText").text);
        Assert.Equal("Who is Billy?", ChoiceLabel(2));
        // Choice 2 asks about Billy and must not start a quest.
        Do("click 2", "wait 1");
        Assert.Null(Get<QuestController>("Player").currentQuest);
        Assert.Equal("Billy is the bandit down the road.", Get<TMP_Text>("DialogueText").text);
        Assert.Equal("Accept", ChoiceLabel(1));
        Do("click 2", "wait 1");
        Assert.Equal("In the woods past the river.", Get<TMP_Text>("DialogueText").text);
        // Choice 1 accepts: the box is destroyed, the player is freed and the quest is set.
        Do("click 1");
        Assert.Null(Find("DialogueBox"));
        Assert.False(Player.isInDialogue);
        Assert.Equal("Stop Billy", Get<QuestController>("Player").currentQuest.title);
    }

    /// <summary>
    /// Choices are numbered from 1 as on screen. The label is the first TMP_Text under the shown
    /// choice.
    /// </summary>
    static string ChoiceLabel(int n) => Host.ChoicesShown()[n - 1].GetComponentInChildren<TMP_Text>().text;

    [Fact]
    public void J9_Quests()
    {
        Level();
        AcceptQuest();
        Assert.Equal("Defeat 0/2", Get<QuestUI>("QuestPanel").descriptionText.text);
        Do("touch Player SwordPickup");
        // Four hits kill the regular enemy, raising the count to 1/2. Four more on Billy's clone
        // complete the hunt.
        Hit("Enemy", 4);
        Assert.Equal("Defeat 1/2", Get<QuestUI>("QuestPanel").descriptionText.text);
        Hit("Billy(Clone)", 4);
        Assert.Equal("Report back", Get<QuestUI>("QuestPanel").titleText.text);
        Assert.Equal("Talk to OldMan", Get<QuestUI>("QuestPanel").descriptionText.text);
        // Talking to OldMan again and choosing 1 hands the quest in.
        Do("press E", "wait 2");
        float timeLeft = TimeLeft;
        Do("click 1");
        // Handing in adds 60 s to the clock, less one 0.02 s frame, compared to one decimal.
        Assert.Equal(timeLeft + 60f - 0.02f, TimeLeft, 1);
        Assert.Null(Find("QuestPanel"));
        // Completion removes the quest panel and leaves a BlueSwordPickup in the scene.
        Assert.True(Find("BlueSwordPickup"));
    }

    [Fact]
    public void J10_MeleeEnemy()
    {
        Level();
        Put("Player", 16f);
        Do("wait 0.5");
        // With the player at z 16, the enemy must move toward them, below 19.5, within half a
        // second.
        Assert.True(Z("Enemy") < 19.5f);
        Put("Player", Z("Enemy") - 1f);
        Do("wait 0.1");
        // One unit in front of the enemy is in its attack range, and the swing and its sound start
        // within 0.1 s.
        Assert.True(Get<Enemy>("Enemy").IsAttacking);
        Assert.True(Audio.swing.isPlaying);
        Do("touch Knife Player", "touch Knife Player");
        // Two knife touches with no wait between them cost 5 health in total, taking it from 100
        // to 95.
        Assert.Equal(95f, Player.currentHealth);
        Equip();
        Hit("Enemy", 1);
        // One sword hit takes the enemy from 100 to 75, so the three further hits kill it.
        Assert.Equal(75f, Get<HealthBar>("Enemy").currentHealth);
        // Console output is captured while the enemy dies with no quest accepted, so the log can
        // be checked for exceptions. The original writer is restored before the assertions run.
        System.IO.TextWriter output = System.Console.Out;
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Hit("Enemy", 3); // no quest taken yet
        System.Console.SetOut(output);
        Assert.Null(Find("Enemy"));
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void J11_ExplodingEnemy()
    {
        Level();
        Put("Player", 36f);
        Do("wait 0.1");
        // At z 36 the fuse sound starts within 0.1 s, and the explosion has not yet sounded.
        Assert.True(Audio.fuse.isPlaying);
        Assert.False(Audio.explosion.isPlaying);
        Do("wait 1.45");
        Assert.True(Find("Fuse").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Audio.explosion.isPlaying);
        Do("wait 0.5");
        // By about 2 s the blast has cost 5 health and the exploder is gone.
        Assert.Equal(95f, Player.currentHealth);
        Assert.Null(Find("Exploder"));
    }

    [Fact]
    public void J12_RangedEnemy()
    {
        Level();
        Put("Player", 60f);
        Do("wait 0.02");
        // Within one frame the archer turns to a yaw of 270 degrees toward the player.
        Assert.Equal(270f, Find("Archer").transform.eulerAngles.y, 0);
        Do("wait 3.1");
        GameObject arrow = Find("Arrow(Clone)");
        // After 3.1 s an arrow has been fired and is moving.
        Assert.True(arrow.GetComponent<Rigidbody>().velocity.magnitude > 0f);
        Do("touch Arrow(Clone) Archer");
        // Touching its own archer leaves the arrow intact. Touching the player costs 10 health and
        // destroys it.
        Assert.True(arrow);
        Do("touch Arrow(Clone) Player");
        Assert.Equal(90f, Player.currentHealth);
        Assert.False(arrow);
        Do("wait 3");
        arrow = Find("Arrow(Clone)");
        Do("wait 4");
        // An arrow that misses still disappears: one found 3 s later must be gone 4 s after that.
        Assert.False(arrow);
        Put("Player", 65f);
        Do("wait 1");
        // With the player at z 65, the archer moves away past z 70.3 within a second.
        Assert.True(Z("Archer") > 70.3f);
    }

    [Fact]
    public void J13_Level1Boss()
    {
        Level();
        Put("Player", 110f);
        Do("wait 1");
        // With the player at z 110 the boss reaches about 127 within a second. When the player
        // drops back to 100, the boss goes back to between 128 and 129.
        Assert.InRange(Z("Boss1"), 126.5f, 127.5f);
        Put("Player", 100f);
        Do("wait 0.5");
        Assert.InRange(Z("Boss1"), 128f, 129f);
        Equip();
        Hit("Boss1", 1);
        Assert.Equal(95f, Get<HealthBar>("Boss1").currentHealth);
        Put("Player", 70f);
        Do("wait 0.1");
        // Leaving the fight to z 70 restores the boss from 95 to the full 100 within 0.1 s.
        Assert.Equal(100f, Get<HealthBar>("Boss1").currentHealth);
        Put("Player", Z("Boss1") - 2f);
        Do("wait 0.1", "touch BossKnife Player", "touch BossKnife Player");
        // Two BossKnife touches must leave health between 80 and 88.
        Assert.InRange(Player.currentHealth, 80f, 88f);
    }

    [Fact]
    public void J14_Level2Boss()
    {
        Level();
        Equip();
        Put("Player", 218f);
        Do("wait 3");
        // Three seconds at z 218 cost 10 health, with the laser sound playing.
        Assert.Equal(90f, Player.currentHealth);
        Assert.True(Audio.laser.isPlaying);
        // Keeping the player 3 units in front of the boss for 205 frames of 0.02 s, about 4.1 s,
        // brings the fire breath. Health goes from 90 to 83.
        for (int frame = 0; frame < 205; frame++)
        {
            Put("Player", Z("Boss2") - 3f);
            Do("wait 0.02");
        }
        Assert.Equal(83f, Player.currentHealth);
        Assert.True(Audio.firebreath.isPlaying);
        Hit("Boss2", 1);
        Assert.Equal(95f, Get<HealthBar>("Boss2").currentHealth);
        Put("Player", 170f);
        Do("wait 1");
        Assert.Equal(100f, Get<HealthBar>("Boss2").currentHealth);
        // Retreating to z 170 heals the boss to 100 within a second, leaving it more than 40 units
        // ahead of the player.
        Assert.True(Z("Boss2") > Z("Player") + 40f);
        Put("Player", 218f);
        Do("wait 0.02");
        // With one hit costing 5, setting health to 25 drops it to 20. That must spawn five
        // exploders under MobHolder(Boss) and set backwardsMulti to 1.5.
        Get<HealthBar>("Boss2").currentHealth = 25f;
        Hit("Boss2", 1);
        Transform mobHolder = Find("MobHolder(Boss)").transform;
        Assert.Equal(5, mobHolder.Cast<Transform>().Count(child => child.GetComponent<ExplodingEnemy>()));
        Assert.Equal(1.5f, Get<Lvl2Boss>("Boss2").backwardsMulti);
        // At 5 the next hit kills the boss, and every child of MobHolder(Boss) is cleared with it.
        Get<HealthBar>("Boss2").currentHealth = 5f;
        Hit("Boss2", 1);
        Assert.Null(Find("Boss2"));
        Assert.Empty(mobHolder.Cast<Transform>());
    }

    [Fact]
    public void J15_EnemyHealthAndDrops()
    {
        Level();
        AcceptQuest();
        Do("touch Player SwordPickup");
        Random.InitState(0); // drops a time item
        Hit("Enemy", 1);
        // After one hit the enemy bar's width must read 150.
        Assert.Equal(150f, Find("EnemyBar").GetComponent<RectTransform>().sizeDelta.x);
        Hit("Enemy", 3);
        Assert.Null(Find("Enemy"));
        Assert.Equal("Defeat 1/2", Get<QuestUI>("QuestPanel").descriptionText.text);
        float timeLeft = TimeLeft;
        Do("touch Player TimeItem(Clone)");
        // Touching the time item adds 10 s, less one frame, plays the pickup sound and removes the
        // item.
        Assert.Equal(timeLeft + 10f - 0.02f, TimeLeft, 1);
        Assert.True(Audio.pickup.isPlaying);
        Assert.Null(Find("TimeItem(Clone)"));
        Put("Player", 120f);
        Do("wait 0.02");
        // Dropping Boss1 to 5 lets a single hit kill it, which must leave a BossSwordSpawner.
        Get<HealthBar>("Boss1").currentHealth = 5f;
        Hit("Boss1", 1);
        Assert.True(Find("BossSwordSpawner"));
    }

    [Fact]
    public void J16_Spawner()
    {
        Level();
        Get<SpawnBilly>("BillySpawner").Spawn();
        Do("wait 0.02");
        // The positions are compared as formatted strings, so only their rounded text has to
        // match. The spawner must also remove itself after spawning.
        Assert.Equal(new Vector3(-6f, 0f, 6f).ToString(), Find("Billy(Clone)").transform.position.ToString());
        Assert.Null(Find("BillySpawner"));
    }

    [Fact]
    public void J17_SoundAndMusic()
    {
        Host.Boot();
        // Music is captured before play, to show that the same object survives into the level and
        // is the one the static instance points at.
        GameObject music = Find("Music");
        Do("play", "wait 0.02");
        Assert.Same(music, Find("Music"));
        Assert.Same(music, MusicControlScript.instance.gameObject);
        Audio.playPickup();
        Do("wait 0.5");
        Audio.playPickup();
        Do("wait 0.6");
        // Two pickups 0.5 s apart leave the sound silent 0.6 s after the second one.
        Assert.False(Audio.pickup.isPlaying);
        Put("Player", 36f);
        Do("wait 0.02");
        Assert.True(Audio.fuse.isPlaying);
        Do("wait 1.1");
        // The fuse sound stops within 1.1 s. Leaving to z 0 and coming back plays it again.
        Assert.False(Audio.fuse.isPlaying);
        Put("Player", 0f);
        Do("wait 0.02");
        Put("Player", 36f);
        Do("wait 0.02");
        Assert.True(Audio.fuse.isPlaying);
    }

    [Fact]
    public void J18_FacingTheCamera()
    {
        Level();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Turning 90 sets the player's yaw to 90. The enemy bar's forward axis must point at the
        // main camera, compared as formatted strings.
        Do("turn 90", "wait 0.1");
        Assert.Equal(90f, Find("Player").transform.eulerAngles.y, 1);
        Vector3 toCamera = (Camera.main.transform.position - Find("EnemyBar").transform.position).normalized;
        Assert.Equal(toCamera.ToString(), Find("EnemyBar").transform.forward.ToString());
    }
}

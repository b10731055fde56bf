// The host's scenes: what the editor's scenes would hold, built in code (no scene or art files), each
// script given its inspector values and the choices' events wired as the inspector would.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build picks the objects to create from the loaded scene's name. A scene named neither Menu nor
/// Level gets no objects, and its name is only logged.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each is compared with scene.name by plain string equality, so it must match the name given
    /// to the scene load exactly, folder prefix included.
    /// </summary>
    public const string Menu = "Scenes/MainMenu", Level = "Scenes/RenmeroMain";

    public static void Build(Scene scene)
    {
        Debug.Log("Scene " + scene.name);
        if (scene.name == Menu)
        {
            Make("MainMenu").AddComponent<MainMenu>();
            Make("Music").AddComponent<MusicControlScript>();
        }
        else if (scene.name == Level)
        {
            BuildLevel();
        }
    }

    /// <summary>
    /// Order matters because later objects are wired to earlier ones. AddComponent sends Awake at
    /// once to a script on an active object, before the fields on the following lines are set.
    /// Start waits for the first frame, when every field set here is in place.
    /// </summary>
    static void BuildLevel()
    {
        // Prefabs are assets, out of the scene: they wait under an inactive holder.
        Transform prefabs = Make("Prefabs").transform;
        // Objects parented here are not active in the hierarchy, so their scripts get neither
        // Awake nor Start and GameObject.Find skips them. A copy made with Instantiate keeps the
        // template's own active flag, which is true, so it goes live once it is outside this
        // holder.
        prefabs.gameObject.SetActive(false);

        // Tagged MainCamera so that Camera.main, which looks for that tag on an active object,
        // finds it.
        Make("Main Camera", 0f, -4f, null, "MainCamera").AddComponent<Camera>();
        Make("Music").AddComponent<MusicControlScript>();
        GameObject audioObject = Make("Audio");
        var audio = audioObject.AddComponent<AudioPlayer>();
        // Each name must match a field of AudioPlayer, private ones included. A misspelt name
        // makes GetField return null, and the SetValue call then throws while the level is built.
        // All seven sources sit on one object.
        foreach (string source in new[] { "swing", "explosion", "meleeSwing", "fuse", "pickup", "laser", "firebreath" })
            Set(audio, source, audioObject.AddComponent<AudioSource>());

        var healthBar = Make("PlayerHealthBar").AddComponent<PlayerHealth>();
        healthBar.slider = healthBar.gameObject.AddComponent<Slider>();
        healthBar.text = healthBar.gameObject.AddComponent<TextMeshProUGUI>();
        GameObject respawnCanvas = Make("RespawnCanvas");
        respawnCanvas.AddComponent<ResetAll>();

        // The window holds the dialogue text and a button template. The template stays inactive,
        // so only its copies appear.
        GameObject window = Make("DialogueBox");
        Make("DialogueText", 0f, 0f, window.transform).AddComponent<TextMeshProUGUI>();
        var template = new GameObject("ChoiceButton");
        // The RectTransform has to come before SetParent. Adding a Transform replaces the object's
        // transform, so a parent set on the old one would be lost. The cast at the end of this
        // block also needs it.
        template.AddComponent<RectTransform>();
        template.transform.SetParent(window.transform, false);
        template.AddComponent<Button>();
        Make("Label", 0f, 0f, template.transform).AddComponent<TextMeshProUGUI>();
        template.SetActive(false);
        window.AddComponent<DialogueUI>();
        // No ChoiceHandler is added here, so one must be on the window once DialogueUI is in
        // place. Otherwise GetComponent gives null and this assignment throws.
        window.GetComponent<ChoiceHandler>().buttonTemplate = (RectTransform)template.transform;

        GameObject questPanel = Make("QuestPanel");
        var questUI = questPanel.AddComponent<QuestUI>();
        questUI.titleText = Make("QuestTitle", 0f, 0f, questPanel.transform).AddComponent<TextMeshProUGUI>();
        questUI.descriptionText = Make("QuestGoal", 0f, 0f, questPanel.transform).AddComponent<TextMeshProUGUI>();
        // QuestUI already had Awake when it was added. Once hidden, it gets no Start or Update
        // until something activates the panel.
        questPanel.SetActive(false);

        GameObject player = Make("Player", 0f, 0f, null, "Player");
        var controller = player.AddComponent<PlayerController>();
        controller.controller = player.AddComponent<CharacterController>();
        controller.dialogueUI = window.GetComponent<DialogueUI>();
        controller.respawnCanvas = respawnCanvas;
        player.AddComponent<Animator>();
        player.AddComponent<QuestController>().QuestUIGameObject = questPanel;
        player.AddComponent<AimController>();
        // This child point sits 0.3 above the player's origin and has nothing but its transform.
        Make("ShootMe", 0f, 0f, player.transform).transform.localPosition = new Vector3(0f, 0.3f, 0f);
        GameObject rig = Make("Rig", 0f, 0f, player.transform);
        var activeWeapon = player.AddComponent<ActiveWeapon>();
        activeWeapon.rigController = rig.AddComponent<Animator>();
        activeWeapon.handIk = rig.AddComponent<Rig>();
        activeWeapon.weaponParent = Make("WeaponParent", 0f, 0f, player.transform).transform;
        Transform swordContainer = Make("SwordContainer", 0f, 0f, player.transform).transform;
        swordContainer.localPosition = new Vector3(0f, 2f, 0f); // on the back, out of the laser's way

        // A sword lies loose in the level at z = -5, tagged sword like the weapon templates. Its
        // PickupController is given the player, the sword container and the plain range and force
        // values below.
        GameObject looseSword = Make("LooseSword", 0f, -5f, null, "sword");
        var pickup = looseSword.AddComponent<PickupController>();
        pickup.wc = looseSword.AddComponent<WeaponController>();
        pickup.rb = looseSword.AddComponent<Rigidbody>();
        pickup.coll = looseSword.AddComponent<BoxCollider>();
        looseSword.AddComponent<MeshRenderer>();
        pickup.player = player.transform;
        pickup.swordContainer = swordContainer;
        pickup.pickUpRange = 2.5f;
        pickup.dropForwardForce = 4f;
        pickup.dropUpwardForce = 2f;

        // The heart and time drops are templates under the inactive holder, tagged heart and time.
        // Every Mob's EnemyDrop is given these two.
        GameObject heart = Make("Heart", 0f, 0f, prefabs, "heart");
        heart.AddComponent<ItemCollision>();
        GameObject time = Make("TimeItem", 0f, 0f, prefabs, "time");
        time.AddComponent<ItemCollision>();
        GameObject arrow = Make("Arrow", 0f, 0f, prefabs);
        arrow.AddComponent<ArrowScript>().damage = 10f;
        arrow.AddComponent<Rigidbody>();

        // Billy is only a template under the holder, for the spawner to copy. The Enemy at z = 20
        // is a live one with the same setup. Each gets its own knife child.
        Enemy billy = Mob<Enemy>("Billy", 0f, prefabs, heart, time);
        Make("BillyKnife", 0f, 0f, billy.transform).AddComponent<KnifeCollision>();
        Enemy enemy = Mob<Enemy>("Enemy", 20f, null, heart, time);
        Make("Knife", 0f, 0f, enemy.transform).AddComponent<KnifeCollision>();
        // Both carry the id billy, the one the hunt quest names with requiredAmount 2. So the
        // placed enemy and a spawned copy of Billy share it.
        billy.mobId = enemy.mobId = "billy";

        // One exploder stands in the level at z = 40. The second is a template under the holder,
        // which Boss2 gets as its exploder. Both get a Fuse child with a ParticleSystem.
        ExplodingEnemy exploder = Mob<ExplodingEnemy>("Exploder", 40f, null, heart, time);
        ExplodingEnemy exploderPrefab = Mob<ExplodingEnemy>("Exploder", 0f, prefabs, heart, time);
        foreach (ExplodingEnemy fused in new[] { exploder, exploderPrefab })
            Make("Fuse", 0f, 0f, fused.transform).AddComponent<ParticleSystem>();

        RangedEnemy archer = Mob<RangedEnemy>("Archer", 70f, null, heart, time);
        archer.arrowSpawnPoint = Make("ArrowSpawn", 0f, 0f, archer.transform).transform;
        // The field is set by name with reflection, so renaming it in RangedEnemy breaks this only
        // at run time.
        Set(archer, "arrowPrefab", arrow);

        // Two weapon templates, with damage 25 and 50. The blue one goes to both the boss's sword
        // spawner and the old man's second pickup.
        WeaponController sword = Weapon("Sword", 25f, prefabs), blueSword = Weapon("BlueSword", 50f, prefabs);
        Level1Boss boss = Mob<Level1Boss>("Boss1", 130f, null, heart, time);
        // A Component's tag is its GameObject's tag, so this replaces the Enemy tag that Mob gave.
        boss.tag = "Boss";
        Make("BossKnife", 0f, 0f, boss.transform).AddComponent<BossKnifeCollision>();
        GameObject bossSword = Make("BossSwordSpawner", 2f, 130f);
        bossSword.AddComponent<WeaponPickup>().weaponFab = blueSword;
        // It was active when WeaponPickup was added, so Awake already ran. Now hidden, it gets no
        // Start or Update until something activates it; the boss's EnemyDrop holds it.
        bossSword.SetActive(false);
        boss.GetComponent<EnemyDrop>().swordSpawner = bossSword;

        Lvl2Boss boss2 = Mob<Lvl2Boss>("Boss2", 230f, null, heart, time);
        boss2.gameObject.AddComponent<BoxCollider>();
        boss2.gameObject.AddComponent<LineRenderer>();
        boss2.eyeLaser = Make("Eye", 0f, 0f, boss2.transform).transform;
        boss2.eyeLaser.localPosition = new Vector3(0f, 1f, 0f);
        boss2.laserImpact = Make("LaserImpact", 0f, 0f, boss2.transform).AddComponent<ParticleSystem>();
        boss2.explosionEffect = Make("Firebreath", 0f, 0f, boss2.transform).AddComponent<ParticleSystem>();
        boss2.exploder = exploderPrefab.gameObject;
        Make("MobHolder(Boss)", 0f, 230f);

        // The starter sword pickup stands at x = 2 and the blue one at x = -2, both at z = 4.
        BuildOldMan(billy.gameObject, Pickup("SwordPickup", 2f, sword), Pickup("BlueSwordPickup", -2f, blueSword));
    }

    static void BuildOldMan(GameObject billy, GameObject starterWeapon, GameObject blueSwordPickup)
    {
        // SpawnBilly is given both the template to copy and its own GameObject.
        GameObject spawnerObject = Make("BillySpawner", -6f, 6f);
        var spawner = spawnerObject.AddComponent<SpawnBilly>();
        spawner.mob = billy;
        spawner.spawner = spawnerObject;

        GameObject speaker = Make("OldMan", -3f, 2f);
        var oldMan = speaker.AddComponent<OldMan>();
        oldMan.weapons = new[] { starterWeapon, blueSwordPickup };
        speaker.AddComponent<DialogueController>();
        var activator = speaker.AddComponent<DialgoueActivator>();

        // The talk tree is built leaves first, because each nextDialogue must point at a Dialogue
        // that already exists. Intro leads through Who is Billy? to who, and who leads through
        // Where is he? to where.
        Dialogue where = Talk(new[] { "In the woods past the river." }, "Accept");
        Dialogue who = Talk(new[] { "Billy is the bandit down the road." }, "Accept", "Where is he?");
        // Index 1 is the second name passed to Talk, Where is he?; index 0 is Accept.
        who.choices[1].nextDialogue = where;
        Dialogue intro = Talk(new[] { "Hello, traveller.", "Billy and his brother have gone wild. Will you stop them?" }, "Accept", "Who is Billy?");
        intro.choices[1].nextDialogue = who;
        // With no choice names, Talk gives an empty choices array.
        Dialogue hunting = Talk(new[] { "Billy is still out there." });
        Dialogue reporting = Talk(new[] { "You did it! Take this blue sword, and some time." }, "Thank you");
        Set(activator, "dialogue", intro);

        // Accept does the same in each of the three offers, so the player can accept at any depth
        // of the talk. Listeners run in the order given: the quest is accepted, then the starter
        // weapon is given, then Billy is spawned. Each Wire call adds its own ChoiceEvents, so the
        // old man ends up with four.
        foreach (Dialogue offer in new[] { intro, who, where })
            Wire(speaker, offer, 0, () => oldMan.OnAcceptQuest(0), oldMan.GiveStarterWeapon, spawner.Spawn);
        // Choosing Thank you in the report dialogue completes the quest and then enables the blue
        // sword pickup.
        Wire(speaker, reporting, 0, oldMan.OnCompleteQuest, oldMan.EnableBlueSword);

        // Two quests are chained through nextQuest. Only hunt is in oldMan.quests, so
        // OnAcceptQuest(0) refers to it, and report is reached only as its follow-up. Each rewards
        // 60.
        var report = ScriptableObject.CreateInstance<Quest>();
        report.title = "Report back";
        report.type = QuestType.Talk;
        report.timeReward = 60;
        report.incompleteDialogue = reporting;
        var hunt = ScriptableObject.CreateInstance<Quest>();
        hunt.title = "Stop Billy";
        hunt.mobId = "billy";
        hunt.requiredAmount = 2;
        hunt.timeReward = 60;
        hunt.nextQuest = report;
        hunt.incompleteDialogue = hunting;
        oldMan.quests = new[] { hunt };
    }

    /// <summary>
    /// Positions are local and on the ground plane: x and z are given, and y is always 0. With no
    /// parent the object sits at the root, so its local position is its world position.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float z = 0f, Transform parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent, false);
        made.transform.localPosition = new Vector3(x, 0f, z);
        return made;
    }

    // As Unity's loader gives a script its serialized fields, private ones too.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    // An enemy as its prefab holds it: animator (Melee leads to EnemySwing), body, drops and a health bar that faces the camera.
    static T Mob<T>(string name, float z, Transform parent, GameObject heart, GameObject time) where T : Mob
    {
        GameObject body = Make(name, 0f, z, parent, "Enemy");
        // Only the Melee trigger leads anywhere on this Animator. A trigger with no entry in
        // triggerStates leaves the state unchanged.
        body.AddComponent<Animator>().triggerStates["Melee"] = "EnemySwing";
        body.AddComponent<Rigidbody>();
        var drop = body.AddComponent<EnemyDrop>();
        drop.health = heart;
        drop.time = time;
        var bar = new GameObject(name + "Bar");
        // As in the dialogue window, the RectTransform comes before SetParent, so the parent is
        // set on the transform that stays. The bar is 200 by 20.
        bar.AddComponent<RectTransform>().sizeDelta = new Vector2(200f, 20f);
        bar.transform.SetParent(body.transform, false);
        bar.AddComponent<Billboard>();
        body.AddComponent<HealthBar>().healthBar = (RectTransform)bar.transform;
        // The Mob script is added last, so its Awake finds the Animator, Rigidbody, EnemyDrop and
        // HealthBar already there. Under the inactive holder, Awake waits until a copy goes live.
        return body.AddComponent<T>();
    }

    static WeaponController Weapon(string name, float damage, Transform prefabs)
    {
        // Weapon templates sit under the inactive holder, tagged sword, and weaponName repeats the
        // object's name.
        GameObject blade = Make(name, 0f, 0f, prefabs, "sword");
        blade.AddComponent<MeshRenderer>();
        var weapon = blade.AddComponent<WeaponController>();
        weapon.weaponName = name;
        weapon.weaponDamage = damage;
        return weapon;
    }

    static GameObject Pickup(string name, float x, WeaponController weapon)
    {
        GameObject pickup = Make(name, x, 4f);
        pickup.AddComponent<WeaponPickup>().weaponFab = weapon;
        return pickup;
    }

    static Dialogue Talk(string[] lines, params string[] choices)
    {
        var dialogue = ScriptableObject.CreateInstance<Dialogue>();
        dialogue.content = lines;
        // Choices keep the order of the names given, and Wire and nextDialogue index them in that
        // order.
        dialogue.choices = System.Array.ConvertAll(choices, content => new Choice { content = content });
        return dialogue;
    }

    // The dialogue's ChoiceEvents, sized by its own OnValidate as the editor does, with the calls for one choice.
    static void Wire(GameObject speaker, Dialogue dialogue, int choice, params UnityAction[] calls)
    {
        var events = speaker.AddComponent<ChoiceEvents>();
        Set(events, "dialogue", dialogue);
        // The choice index must be below the count that OnValidate gives Events, or the indexing
        // below throws.
        events.OnValidate();
        // Every choice gets a fresh UnityEvent, so choices not wired here still have an event, one
        // with no listeners.
        foreach (ChoiceEvent pickedChoice in events.Events) Set(pickedChoice, "onPickedChoice", new UnityEvent());
        // Listeners run in the order passed in, which sets the order of the calls when the choice
        // is picked.
        foreach (UnityAction call in calls) events.Events[choice].OnPickedChoice.AddListener(call);
    }
}

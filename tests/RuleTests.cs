/*
 * Checks the side rules the jobs depend on, each on a freshly loaded level: movement speed
 * modifiers, which kills count for a quest, the exploder's fuse reset, and random drops.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Game;

// The rules and branches that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void HolsteredIsFasterAndBlockingSlower()
    {
        Level();
        Equip();
        // Holstered, a second's walk covers 4 units instead of 3. After drawing again, blocking
        // with LongAttack adds only 2, ending at 6.
        Do("press X", "hold Vertical 1");
        Assert.Equal(4f, Z("Player"), 1);
        Do("press X", "hold Vertical+LongAttack 1");
        Assert.Equal(6f, Z("Player"), 1);
    }

    [Fact]
    public void OnlyTheQuestsMobCountsAndACompleteDialogueFollows()
    {
        Level();
        AcceptQuest();
        Do("touch Player SwordPickup");
        Hit("Exploder", 4);
        Assert.Null(Find("Exploder"));
        Assert.Equal("Defeat 0/2", Get<QuestUI>("QuestPanel").descriptionText.text);
        // The live quest is edited in place to need one kill, have no follow-up and carry a
        // one-line complete dialogue. The next enemy kill then completes it, and talking shows
        // that line.
        Quest hunt = Get<QuestController>("Player").currentQuest;
        hunt.nextQuest = null;
        hunt.requiredAmount = 1;
        hunt.completeDialogue = ScriptableObject.CreateInstance<Dialogue>();
        hunt.completeDialogue.content = new[] { "Thank you." };
        Hit("Enemy", 4);
        Assert.True(Get<QuestController>("Player").completed);
        Do("press E", "wait 1");
        Assert.Equal("Thank you.", Get<TMP_Text>("DialogueText").text);
    }

    [Fact]
    public void ExploderResetsOutOfRange()
    {
        Level();
        Put("Player", 36f);
        Do("wait 1.6");
        var exploder = Get<ExplodingEnemy>("Exploder");
        Assert.True(exploder.timer < 0.5f && Find("Fuse").GetComponent<ParticleSystem>().isPlaying);
        Put("Player", 0f);
        Do("wait 0.02");
        // Leaving range puts timer back to timeForExplosion, stops the fuse particles and flags
        // the sound for replay.
        Assert.Equal(exploder.timeForExplosion, exploder.timer);
        Assert.False(Find("Fuse").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Audio.fuseReplay);
    }

    [Fact]
    public void DropsHealAndAddTimeOrExpire()
    {
        Level();
        var drop = Get<EnemyDrop>("Enemy");
        Random.InitState(4); // rolls above 80: no drop
        drop.DropItem(Vector3.zero);
        Do("wait 0.02");
        Assert.Null(Find("Heart(Clone)") ?? Find("TimeItem(Clone)"));
        Random.InitState(1); // a heart
        drop.DropItem(Vector3.zero);
        Player.TakeDamage(10);
        Do("wait 0.02", "touch Player Heart(Clone)");
        Assert.Equal(100f, Player.currentHealth);
        Random.InitState(0); // a time item
        drop.DropItem(Vector3.zero);
        // A time item survives 9.9 s and is gone by 10.1 s.
        Do("wait 9.9");
        Assert.True(Find("TimeItem(Clone)"));
        Do("wait 0.2");
        Assert.Null(Find("TimeItem(Clone)"));
    }
}

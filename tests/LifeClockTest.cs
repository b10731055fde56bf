/*
 * Builds a minimal player scene by hand instead of booting the host, then steps the engine frame
 * by frame to check the countdown. The clock starts at TimeUtil.timeLimit, increaseTime extends
 * it, and PermaDeath loads only after the extended time plus the death delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;

// The stand-in's scene is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LifeClockTest
{
    [Fact]
    public void J4_WhenTheClockRunsOutPermaDeathLoads()
    {
        Engine.Reset();
        var respawnCanvas = new GameObject("RespawnCanvas");
        respawnCanvas.AddComponent<ResetAll>();
        var healthBar = new GameObject("PlayerHealthBar").AddComponent<PlayerHealth>();
        healthBar.slider = healthBar.gameObject.AddComponent<Slider>();
        healthBar.text = healthBar.gameObject.AddComponent<TextMeshProUGUI>();
        var player = new GameObject("Player");
        var controller = player.AddComponent<PlayerController>();
        controller.controller = player.AddComponent<CharacterController>();
        controller.respawnCanvas = respawnCanvas;
        player.AddComponent<Animator>();
        player.AddComponent<ActiveWeapon>().rigController = player.AddComponent<Animator>();

        Engine.Step();
        float timeLeft = TimeUtil.endTime - TimeUtil.Current();
        Assert.Equal(TimeUtil.timeLimit, timeLeft, 1);
        controller.increaseTime(10);
        // Steps to half a second before the extended deadline, where the scene must not have
        // changed yet. The next loop covers the remaining 0.5 s plus deathDelay, with 0.1 s to
        // spare.
        for (int frame = 0; frame < (timeLeft + 10 - 0.5f) / Time.deltaTime; frame++) Engine.Step();
        Assert.NotEqual("Scenes/UIScenes/PermaDeath", SceneManager.GetActiveScene().name);
        for (int frame = 0; frame < (0.5f + controller.deathDelay + 0.1f) / Time.deltaTime; frame++) Engine.Step();
        Assert.Equal("Scenes/UIScenes/PermaDeath", SceneManager.GetActiveScene().name);
    }
}

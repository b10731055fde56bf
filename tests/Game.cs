/*
 * Shared test helpers. They boot the host and send it text commands, failing the test on any reply
 * that isn't null. They also find scene objects by name and script the common sequences:
 * equipping, striking and accepting the quest.
 */
using UnityEngine;
using Xunit;

// Plays the host's level through its commands.
static class Game
{
    public static void Level()
    {
        Host.Boot();
        Do("play", "wait 0.02");
    }

    public static void Do(params string[] commands)
    {
        // Host.Run returns null on success. A command fails the test as soon as it returns
        // anything else, so later commands don't run.
        foreach (string command in commands) Assert.Null(Host.Run(command));
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static PlayerController Player => Get<PlayerController>("Player");
    public static AudioPlayer Audio => Get<AudioPlayer>("Audio");
    public static float Z(string name) => Find(name).transform.position.z;
    public static float TimeLeft => TimeUtil.endTime - TimeUtil.Current();

    // Stands for walking there: the level is laid out along z.
    public static void Put(string name, float z) => Find(name).transform.position = new Vector3(0f, 0f, z);

    public static void Equip()
    {
        Get<OldMan>("OldMan").GiveStarterWeapon();
        Do("touch Player SwordPickup");
    }

    public static void Hit(string target, int times)
    {
        // Each strike is a short attack held for 0.02 s and a sword touch on the target, then a
        // one-second wait.
        for (int i = 0; i < times; i++) Do("hold ShortAttack 0.02", "touch Sword(Clone) " + target, "wait 1");
    }

    public static void AcceptQuest() => Do("touch Player OldMan", "press E", "wait 1", "press Space", "wait 2", "click 1");
}

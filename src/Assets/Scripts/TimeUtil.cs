/*
 * Keeps the game's deadline across reloads: beginTime sets endTime to now plus the full limit, or,
 * after updateTime, to now plus what was left at timeOfDeath. For example, endTime 300 and death
 * at 120 leave 180.
 */
using UnityEngine;

public static class TimeUtil
{
    public static float timeLimit = 300f; // seconds of life at the start of a new game
    public static float endTime;
    public static float timeOfDeath;

    static float timeLeft;
    static bool respawning = false;

    public static float Current()
    {
        return Time.time;
    }

    public static void beginTime()
    {
        if (respawning)
        {
            endTime = Current() + timeLeft;
            respawning = false;
        }
        else
        {
            endTime = Current() + timeLimit;
        }
    }

    public static void updateTime()
    {
        timeLeft = endTime - timeOfDeath;
        respawning = true;
    }
}

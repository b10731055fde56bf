// The host: does Unity's part on the stand-in in stubs/. It loads the scenes, runs the frames and turns the
// player's commands, one a line, into input, clicks and contacts (the stand-in has no physics).
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Boot()
    {
        Engine.Reset();
        // Unsubscribing first keeps a repeated Boot from building each scene twice; removing a
        // handler that was never added does nothing.
        SceneManager.sceneLoaded -= Scenes.Build;
        SceneManager.sceneLoaded += Scenes.Build;
        SceneManager.LoadScene(Scenes.Menu);
        Engine.Step();
    }

    // Runs one command; returns what it has to say, or null.
    public static string Run(string line)
    {
        // Runs of spaces count as one separator, so a blank or all-space line gives no words and
        // no reply.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        try
        {
            switch (words[0])
            {
                case "hold":
                    // For example, "hold Horizontal+Vertical 2 0.5" sets both axes to 0.5 for 2
                    // seconds of frames and then removes them; without a fourth word the axes are
                    // held at 1.
                    string[] held = words[1].Split('+');
                    foreach (string name in held) Input.axes[name] = words.Length > 3 ? Number(words[3]) : 1f;
                    Wait(Number(words[2]));
                    foreach (string name in held) Input.axes.Remove(name);
                    return null;
                case "wait":
                    Wait(Number(words[1]));
                    return null;
                case "press":
                    // Key names match KeyCode members ignoring case; an unknown name throws and
                    // comes back as the reply.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "turn":
                    Camera.main.transform.Rotate(0f, Number(words[1]), 0f, Space.World);
                    break;
                case "click":
                    Click(int.Parse(words[1]));
                    break;
                case "play":
                    GameObject.Find("MainMenu").GetComponent<MainMenu>().PlayGame();
                    break;
                case "quit":
                    GameObject.Find("MainMenu").GetComponent<MainMenu>().QuitGame();
                    break;
                case "touch":
                case "leave":
                    Contact(words[1], words[2], words[0] == "touch");
                    break;
                case "status":
                    return Status();
                default:
                    return "unknown command: " + words[0];
            }
        }
        catch (Exception e)
        {
            // Any failure, including a missing word such as "wait" with no time, becomes the
            // answer instead of ending the session.
            return e.GetType().Name + ": " + e.Message;
        }
        // Commands that only set state take effect in this one frame; hold and wait return early
        // because Wait has already run their frames, and a failed command runs no frame.
        Engine.Step();
        return null;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Wait(float seconds)
    {
        // Rounds the time to whole fixed steps: with a 0.02 s step, 1 s gives 50 frames, while
        // 0.01 s is exactly half a step, rounds to even and gives none; a negative time also gives
        // none.
        for (int frames = (int)Math.Round(seconds / Time.fixedDeltaTime); frames > 0; frames--) Engine.Step();
    }

    /// <summary>
    /// Choices count from 1 on the command line; 0 or a number past the shown buttons throws an
    /// out-of-range error, which Run reports.
    /// </summary>
    static void Click(int choice) => ChoicesShown()[choice - 1].onClick.Invoke();

    // The dialogue window's choice buttons, in order.
    public static List<Button> ChoicesShown()
    {
        var shown = new List<Button>();
        foreach (Transform child in GameObject.Find("DialogueBox").transform)
            if (child.gameObject.activeSelf && child.GetComponent<Button>() is Button button) shown.Add(button);
        return shown;
    }

    // What Unity's physics would report when the two come into or out of contact.
    static void Contact(string first, string second, bool touch)
    {
        GameObject a = GameObject.Find(first), b = GameObject.Find(second);
        // The message names the first missing object, so when both are missing only the first name
        // is reported.
        if (!a || !b) throw new ArgumentException("nothing named " + (a ? second : first));
        // Each side gets the trigger message with the other's collider, whatever isTrigger says; a
        // leave sends no collision message at all.
        a.SendMessage(touch ? "OnTriggerEnter" : "OnTriggerExit", b.GetComponent<Collider>());
        b.SendMessage(touch ? "OnTriggerEnter" : "OnTriggerExit", a.GetComponent<Collider>());
        if (!touch) return;
        a.SendMessage("OnCollisionEnter", new Collision(b));
        b.SendMessage("OnCollisionEnter", new Collision(a));
    }

    static string Status()
    {
        GameObject player = GameObject.Find("Player");
        if (!player) return "scene " + SceneManager.GetActiveScene().name;
        GameObject panel = GameObject.Find("QuestPanel"), text = GameObject.Find("DialogueText");
        QuestUI quest = panel ? panel.GetComponent<QuestUI>() : null;
        return FormattableString.Invariant($"position {player.transform.position} health {player.GetComponent<PlayerController>().currentHealth} ") +
            FormattableString.Invariant($"time {TimeUtil.endTime - TimeUtil.Current():F1} ") +
            $"quest [{(quest ? quest.titleText.text + ": " + quest.descriptionText.text : "")}] " +
            $"dialogue [{(text ? text.GetComponent<TMP_Text>().text : "")}]";
    }
}

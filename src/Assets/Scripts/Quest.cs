/*
 * Quest asset created from the "Quest" Create menu, holding a title, time reward, kill target,
 * type, dialogue and an optional follow-up quest.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Quest")]

public class Quest : ScriptableObject
{
    public string title = null;
    public int timeReward = 0;
    public int requiredAmount = 0;
    public string mobId = null;
    public QuestType type = QuestType.Kill;
    public Quest nextQuest = null;
    public Dialogue completeDialogue = null;
    public Dialogue incompleteDialogue = null;
}

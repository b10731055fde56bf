/*
 * Holds the player's active quest, its kill count, the object that assigned it and a completed
 * flag, and renders progress to a QuestUI. SetCurrentQuest assigns a quest and gives the assigner
 * the quest's incomplete dialogue. OnRequirementHasbeenMet switches to the complete dialogue and
 * chains into nextQuest when one is set. questUI is found only in Start when a quest is preset or
 * in SetCurrentQuest, so UpdateQuestUI and SetQuestUIVisibility need one of those to run first.
 */
using UnityEngine;

public class QuestController : MonoBehaviour
{
    public Quest currentQuest = null;
    public int currentAmount = 0;
    public GameObject assigner = null;
    public bool completed = false;

    public GameObject QuestUIGameObject = null;

    private QuestUI questUI = null;

    public bool hasRequirementMet()
    {
        // For example, 3 kills against a requiredAmount of 3 returns true.
        return currentAmount >= currentQuest.requiredAmount;
    }

    public void Start()
    {
        if (currentQuest)
        {
            questUI = QuestUIGameObject.GetComponent<QuestUI>();
            questUI.gameObject.SetActive(true);
        }
    }

    private void UpdateText()
    {
        if (!currentQuest)
        {
            Debug.Log("CurrentQuest not found.");
            return;
        }       

        Debug.Log(currentQuest.title);

        if (currentQuest.type == QuestType.Kill)
        {
            // Kill quests show text such as "Defeat 2/5" and talk quests show the assigner's
            // object name; any other type renders nothing.
            questUI.Render(currentQuest.title, "Defeat " + currentAmount + "/" + currentQuest.requiredAmount);
        }
        else if (currentQuest.type == QuestType.Talk)
        {
            questUI.Render(currentQuest.title, "Talk to " + assigner.name);
        }
    }

    public void SetCurrentQuest(Quest quest, GameObject assigner)
    {
        questUI = QuestUIGameObject.GetComponent<QuestUI>();
        currentQuest = quest;
        this.assigner = assigner;
        completed = false;

        assigner.GetComponent<DialgoueActivator>().SetDialogue(currentQuest.incompleteDialogue);

        UpdateText();
    }

    public void UpdateQuestUI()
    {
        if (!questUI)
        {
            throw new System.Exception("Failed to referance QuestUI.");
        }

        UpdateText();
    }

    public void SetQuestUIVisibility(bool value)
    {
        if (!questUI)
        {
            Debug.Log("Failed to find QuestUI");
            return;
        }

        questUI.gameObject.SetActive(value);
    }

    public void OnRequirementHasbeenMet()
    {
        if (!completed)
        {
            if (currentQuest.completeDialogue)
            {
                assigner.GetComponent<DialgoueActivator>().SetDialogue(currentQuest.completeDialogue);
                completed = true;
            }

            // A follow-up quest restarts the count and clears completed, so the chain moves on.
            // The assigner keeps the complete dialogue only until SetCurrentQuest replaces it with
            // the next quest's incomplete dialogue.
            if (currentQuest.nextQuest)
            {
                currentAmount = 0;
                completed = false;
                SetCurrentQuest(currentQuest.nextQuest, assigner);
            }
        }
    }
}

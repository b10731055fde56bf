/*
 * Quest-giving character that finds the player's PlayerController and QuestController on start and
 * hides its weapon objects. It exposes methods that reveal those weapons, hand out quests and pay
 * rewards, while quest progress itself lives on the player's QuestController.
 */
using UnityEngine;

public class OldMan : MonoBehaviour
{
    PlayerController playerController = null;

    QuestController quest = null;

    public Quest[] quests = null;

    public GameObject[] weapons = null;

    public void Start()
    {
        GameObject player = GameObject.Find("Player");

        // Start fails with an exception if the player or its PlayerController is missing, since
        // the quest methods use both.
        if (!player)
        {
            throw new System.Exception("Failed to find Player.");
        }
        
        playerController = player.GetComponent<PlayerController>();

        if (!playerController)
        {
            throw new System.Exception("Failed to get PlayerController from Player's GameObject");
        }

        quest = player.GetComponent<QuestController>();

        foreach(GameObject weapon in weapons)
        {
            weapon.SetActive(false);
        }
    }

    public void GiveStarterWeapon()
    {
        // Needs at least one entry in weapons; EnableBlueSword needs two.
        weapons[0].SetActive(true);
    }

    public void EnableBlueSword()
    {
        weapons[1].SetActive(true);
    }

    public void OnCompleteQuest()
    {
        // Pays out only for a quest this object assigned and that is not yet marked completed; the
        // reward extends the player's time limit.
        if (!quest.completed && quest.assigner == gameObject)
        {
            Debug.Log(quest.currentQuest.title + " has been completed.");
            playerController.increaseTime(quest.currentQuest.timeReward);

            quest.SetQuestUIVisibility(false);
            quest.completed = true;
        }
    }

    public void OnAcceptQuest(int index)
    {
        quest.SetCurrentQuest(quests[index], gameObject);
        quest.SetQuestUIVisibility(true);

        Debug.Log(quests[index].title + " has been accepted");
    }
}

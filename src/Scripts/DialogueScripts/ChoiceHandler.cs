/*
 * Turns a dialogue's choices into buttons and carries out the pick. DialogueUI stores the
 * speaker's choice events here first, and ShowChoices clones one button per choice. A click clears
 * the buttons and fires the event at the same index. It then either opens the next dialogue with
 * that dialogue's events from the speaker, or closes the UI.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChoiceHandler : MonoBehaviour
{
    public RectTransform buttonTemplate;
    private DialogueUI dialogueUI;
    List<GameObject> currentChoices = new List<GameObject>();

    private ChoiceEvent[] choiceEvents;

    GameObject currentSpeaker;

    void Start()
    {
        dialogueUI = GetComponent<DialogueUI>();
    }

    public void AddChoiceEvents(ChoiceEvent[] choiceEvents, GameObject speaker)
    {
        this.choiceEvents = choiceEvents;
        this.currentSpeaker = speaker;
    }

    public void ShowChoices(Choice[] choices)
    {
        Cursor.visible = true;
        for (int i = 0; i < choices.Length; i++)
        {
            var choice = choices[i];
            // Each iteration gets its own copy of the index, because a lambda capturing i would
            // see the final value, choices.Length.
            int choiceIndex = i;

            Debug.Log(choice.content);

            GameObject choiceObject = Instantiate(buttonTemplate.gameObject, gameObject.transform);


            // The clone takes the template's active state, so it is switched on here.
            choiceObject.SetActive(true);
            choiceObject.GetComponent<Button>().onClick.AddListener(() => OnPickedChoice(choice, choiceIndex));
            choiceObject.GetComponentInChildren<TMP_Text>().SetText(choice.content);
            currentChoices.Add(choiceObject);
        }
    }


    void ClearChoices()
    {
        foreach (var choice in currentChoices)
        {
            Destroy(choice);
        }
    }

    void OnPickedChoice(Choice choice, int choiceIndex)
    {
        ClearChoices();

        // Events are matched by index. Picking the second of three buttons fires choiceEvents[1],
        // and a missing or shorter array fires nothing.
        if (choiceEvents != null && choiceIndex < choiceEvents.Length)
        {
            choiceEvents[choiceIndex].OnPickedChoice?.Invoke();
        }

        // The events are dropped so the next dialogue fires none of them unless matching ones are
        // added below.
        choiceEvents = null;

        if (choice.nextDialogue)
        {
            if (currentSpeaker)
            {
                var controllers = currentSpeaker.GetComponents<ChoiceEvents>();
                foreach (var controller in controllers)
                {
                    if (controller.Dialogue == choice.nextDialogue)
                    {
                        dialogueUI.AddChoicesEvents(controller.Events, currentSpeaker);
                        Debug.Log("found");
                        break;
                    }
                }
            }
            dialogueUI.ShowDialogue(choice.nextDialogue);
        }
        else
        {
            currentSpeaker = null;
            dialogueUI.CloseDialogue();
        }
    }
}

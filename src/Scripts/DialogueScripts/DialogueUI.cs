/*
 * Drives the dialogue panel. ShowDialogue opens it, flags the player as in dialogue, and starts a
 * coroutine that types each line through TypeWriter and waits for Space between lines. At the end
 * it hands any choices to ChoiceHandler or closes. CloseDialogue undoes this and runs once from
 * Start, so the panel starts hidden.
 */
using StarterAssets;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;


[RequireComponent(typeof(TypeWriter), typeof(ChoiceHandler))]
public class DialogueUI : MonoBehaviour
{
    TMP_Text textLabel;
    public Dialogue diagloue;

    TypeWriter writer;

    ChoiceHandler choiceHandler;

    public bool IsOpen { get; private set; }

    private PlayerController PlayerController;


    // Start is called before the first frame update
    void Start()
    {

        GameObject player = GameObject.Find("Player");
        if (player)
        {
            this.PlayerController = player.GetComponent<PlayerController>();
        }

        textLabel = GetComponentInChildren<TMP_Text>();
        writer = GetComponent<TypeWriter>();
        choiceHandler = GetComponent<ChoiceHandler>();

        CloseDialogue();

    }

    public void SetText(string content)
    {
        writer.Run(content, textLabel);
    }
    public void ShowDialogue(Dialogue dialogue)
    {
        IsOpen = true;
        this.PlayerController.isInDialogue = true;

        // The object must be active before StartCoroutine, because Unity cannot start a coroutine
        // on an inactive object.
        gameObject.SetActive(true);
        Cursor.lockState = CursorLockMode.None;

        StartCoroutine(StepThroughDialogue(dialogue));
    }

    public void AddChoicesEvents(ChoiceEvent[] choiceEvents, GameObject speaker)
    {
        choiceHandler.AddChoiceEvents(choiceEvents, speaker);
    }

    IEnumerator StepThroughDialogue(Dialogue dialogue)
    {
        for (int i = 0; i < dialogue.content.Length; i++)
        {
            string line = dialogue.content[i];
            yield return writer.Run(line, textLabel);
            if (i == dialogue.content.Length - 1 && dialogue.HasChoices()) break;
            yield return new WaitUntil(() => Input.GetKeyDown(KeyCode.Space));
        }
        if (dialogue.HasChoices())
        {
            choiceHandler.ShowChoices(dialogue.choices);
        }
        else
        {
            CloseDialogue();
        }
    }

    public void CloseDialogue()
    {
        IsOpen = false;

        // Deactivating the object also stops a running StepThroughDialogue.
        gameObject.SetActive(false);
        textLabel.SetText("");

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        this.PlayerController.isInDialogue = false;
    }
}

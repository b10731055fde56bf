/*
 * Ties editor-assigned UnityEvents to a Dialogue's choices. Choice holds a button's text and the
 * dialogue it leads to, and ChoiceEvent wraps one event. ChoiceEvents pairs a Dialogue with one
 * event per choice, matched by index, which ChoiceHandler fires when that choice is picked.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Choice
{
    public string content;
    public Dialogue nextDialogue;
}
[System.Serializable]
public class ChoiceEvent
{
    [HideInInspector]
    public string name;

    [SerializeField]
    private UnityEvent onPickedChoice;
    public UnityEvent OnPickedChoice
    {
        get
        {
            return onPickedChoice;
        }
    }
}
public class ChoiceEvents : MonoBehaviour
{
    [SerializeField]
    private Dialogue dialogue;

    [SerializeField]
    private ChoiceEvent[] events;

    public ChoiceEvent[] Events
    {
        get { return events; }
    }

    public Dialogue Dialogue
    {
        get { return dialogue; }
    }
    public void OnValidate()
    {
        if (dialogue == null)
        {
            return;
        }
        if (dialogue.choices == null)
        {
            return;
        }
        // Once the lengths match nothing is renamed, so editing only a choice's text keeps the old
        // event name.
        if (events != null && events.Length == dialogue.choices.Length)
        {
            return;
        }
        if (events == null)
        {
            events = new ChoiceEvent[dialogue.choices.Length];
        }
        else
        {
            // Resize keeps existing events by index and either pads with nulls or drops the tail.
            // For example, 2 events and 3 choices leave a null third slot, which the loop below
            // fills.
            System.Array.Resize(ref events, dialogue.choices.Length);
        }
        for (int i = 0; i < dialogue.choices.Length; i++)
        {
            var choice = dialogue.choices[i];
            if (events[i] != null)
            {
                events[i].name = choice.content;
            }
            else
            {
                events[i] = new ChoiceEvent()
                {
                    name = choice.content
                };
            }
        }
    }
}

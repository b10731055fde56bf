/*
 * Returns the first ChoiceEvents on this object, from those cached at Start, whose Dialogue is the
 * given asset, or null if none matches.
 */
using UnityEngine;

public class DialogueController : MonoBehaviour
{
    ChoiceEvents[] choiceEvents;


    // Start is called before the first frame update
    void Start()
    {
        choiceEvents = GetComponents<ChoiceEvents>();
    }

    public ChoiceEvents findCurrentChoiceEvent(Dialogue dialogue)
    {
        foreach (var controller in choiceEvents)
        {
            if (controller.Dialogue == dialogue)
            {
                return controller;
            }

        }
        return null;
    }
}

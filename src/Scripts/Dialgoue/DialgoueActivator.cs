/*
 * Lets the player start a dialogue from inside this object's trigger. Entering registers this as
 * the player's Interactable and leaving clears it. Interact hands the matching choice events and
 * this speaker to the dialogue UI before opening the dialogue.
 */
using StarterAssets;
using UnityEngine;




public class DialgoueActivator : MonoBehaviour, Interactable
{
    [SerializeField]
    private Dialogue dialogue;
    public void Interact(PlayerController player)
    {
        var controllers = GetComponents<ChoiceEvents>();

        foreach (var controller in controllers)
        {
            if (controller.Dialogue == dialogue)
            {
                player.dialogueUI.AddChoicesEvents(controller.Events, gameObject);
                break;
            }
        }
        // The events are registered first so they are in place when this dialogue's choices
        // appear.
        player.dialogueUI.ShowDialogue(dialogue);
    }

    public void SetDialogue(Dialogue newDialogue)
    {
        this.dialogue = newDialogue;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && other.TryGetComponent(out PlayerController player))
        {
            player.Interactable = this;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player")) return;

        if (other.TryGetComponent(out PlayerController player))
        {
            // The Interactable is cleared only if it still points here, so leaving this trigger
            // does not drop another activator entered since.
            if (player.Interactable is DialgoueActivator dialgoueActivator && dialgoueActivator == this)
            {
                player.Interactable = null;
            }
        }
    }
}

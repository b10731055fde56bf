/// <summary>
/// A contract for anything the player can act on, given that player.
/// </summary>
public interface Interactable
{
    void Interact(PlayerController player);
}

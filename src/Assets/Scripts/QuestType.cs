/// <summary>
/// Lists the two quest kinds the game tells apart: Kill and Talk.
/// </summary>
public enum QuestType
{
    Kill,
    Talk
}

/*
 * Asset holding dialogue lines and optional choices; HasChoices is false when choices is null or
 * empty.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Dialogue")]
public class Dialogue : ScriptableObject
{
    public string[] content;

    public Choice[] choices;

    public bool HasChoices()
    {
        return choices != null && choices.Length > 0;
    }
}

/*
 * Writes a quest's title and description into its two assigned text fields.
 */
using TMPro;
using UnityEngine;

public class QuestUI : MonoBehaviour
{
    public TMP_Text titleText;
    public TMP_Text descriptionText;

    public void Render(string title, string description)
    {
        titleText.SetText(title);
        descriptionText.SetText(description);
    }
}

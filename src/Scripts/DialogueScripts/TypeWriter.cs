/*
 * Reveals a string in a text label frame by frame at writingSpeed characters per second; the
 * returned Coroutine lets a caller wait for the full text.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TypeWriter : MonoBehaviour
{
    public float writingSpeed = 50f; // characters per second

    public Coroutine Run(string textToType, TMP_Text textLabel)
    {
        return StartCoroutine(TypeText(textToType, textLabel));
    }

    IEnumerator TypeText(string textToType, TMP_Text textLabel)
    {
        textLabel.SetText(string.Empty);

        float t = 0;
        int charIndex = 0;

        while (charIndex < textToType.Length)
        {
            t += Time.deltaTime * writingSpeed;
            // At 50 per second with 0.016 s frames, t grows by 0.8 each frame, so the first
            // character appears in the second frame; Min keeps Substring within the string.
            charIndex = System.Math.Min((int)t, textToType.Length);

            textLabel.SetText(textToType.Substring(0, charIndex));

            yield return null;
        }

        textLabel.SetText(textToType);
    }
}

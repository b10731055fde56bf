/*
 * Menu buttons: Start frees and shows the cursor, PlayGame loads "Scenes/" plus sceneToLoad (by
 * default "Scenes/RenmeroMain"), and QuitGame exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public string sceneToLoad = "RenmeroMain";

    public void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
    public void PlayGame()
    {
        SceneManager.LoadScene("Scenes/" + sceneToLoad);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}

/*
 * Restarts play by reloading whichever scene is active at the call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetAll : MonoBehaviour
{
    public void EnableRespawn()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}

/*
 * Spawn creates one mob at this object's position and then deactivates the spawner object.
 */
using UnityEngine;

public class SpawnBilly : MonoBehaviour
{
    public GameObject mob;
    public GameObject spawner;

    public void Spawn()
    {
        Debug.Log("Spawn Billy!");
        Instantiate(mob, gameObject.transform.position, Quaternion.identity);
        spawner.SetActive(false);
    }
}

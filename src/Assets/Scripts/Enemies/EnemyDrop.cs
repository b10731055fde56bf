/*
 * Rolls loot when an enemy dies. A Boss-tagged owner also switches on the sword spawner. One roll
 * decides whether anything drops, and a second roll picks a time or a health prefab, spawned 5
 * units above the death point.
 */
using UnityEngine;

public class EnemyDrop : MonoBehaviour
{
    private float totalDropRate = 80;
    private float healthToTimeRatio = 50; 
    public GameObject health;
    public GameObject time;
    public GameObject swordSpawner;

    public void DropItem(Vector3 deathPos) {
        // Both arguments are ints, so the roll is an integer from 0 to 99. A value of 80 or less
        // drops in 81 of 100 cases, and a second roll of 50 to 99 picks time in half of those
        // drops.
        float randomNumber = Random.Range(0, 100);
        Debug.Log(deathPos);

        if (this.gameObject.tag == "Boss")
        {
            swordSpawner.SetActive(true);
        }

        if (randomNumber <= totalDropRate) {
            float HPToTime = Random.Range(0, 100);
            Vector3 itemDropPos = new Vector3(deathPos.x, deathPos.y + 5, deathPos.z);
            if (HPToTime >= healthToTimeRatio)
            {
                // The time prefab is turned -90 degrees about X, while the health prefab keeps the
                // identity rotation.
                Instantiate(time, itemDropPos, Quaternion.identity * Quaternion.Euler(-90, 0, 0));
            }
            else {
                Instantiate(health, itemDropPos, Quaternion.identity);
            }
            Debug.Log("Dropped an Item");
        }
        else {
            Debug.Log("Did Not drop item");
        }
    }
}

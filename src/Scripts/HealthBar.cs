/*
 * Tracks one mob's health and bar. takeDamage subtracts the amount and sizes the bar to twice the
 * health. At zero or below it drops loot through this object's EnemyDrop, destroys the mob and
 * reports the kill to the PlayerController found at Start. resetHealth refills to 100.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class HealthBar : MonoBehaviour
{
    [SerializeField]
    public const float maxHealth = 100f;
    public RectTransform healthBar;
    public float currentHealth = maxHealth;
    public EnemyDrop itemDrop;
    private PlayerController playerController;

    // Start is called before the first frame update
    void Start()
    {
        itemDrop = this.gameObject.GetComponent<EnemyDrop>();
        GameObject player = GameObject.Find("Player");
        playerController = player.GetComponent<PlayerController>();
    }

    public void takeDamage(float amount, GameObject mob) {
        currentHealth -= amount;
        if(currentHealth <= 0) {
            itemDrop.DropItem(this.transform.position);
            // Destroy takes effect at the end of the frame, so the kill report and the bar update
            // below still run.
            Destroy(this.gameObject);
            playerController.OnKillMob(mob);
        }
        // Width is health times 2, so 70 health gives a 140-wide bar and full health gives 200.
        if(healthBar != null)
            healthBar.sizeDelta = new Vector2(currentHealth * 2, healthBar.sizeDelta.y);
    }

    public void resetHealth(){
        currentHealth = maxHealth;
        if(healthBar != null)
            healthBar.sizeDelta = new Vector2(currentHealth * 2, healthBar.sizeDelta.y);
    }

}

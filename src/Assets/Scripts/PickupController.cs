/*
 * Lets the player pick up this item with E when within pickUpRange and drop it with the Drop
 * button. It switches the item between free physics and a kinematic trigger parented to
 * swordContainer. The static slotFull is shared by every PickupController, so only one item can be
 * held at a time.
 */
using UnityEngine;

public class PickupController : MonoBehaviour
{
    public WeaponController wc;
    public Rigidbody rb;
    public BoxCollider coll;
    public Transform player, swordContainer;
    public float pickUpRange;
    public float dropForwardForce, dropUpwardForce;

    public bool equipped;
    public static bool slotFull;

    // Start is called before the first frame update
    void Start()
    {
        // Matches physics and WeaponController state to the serialized equipped flag; an item that
        // starts equipped also claims the shared slot.
        if (!equipped)
        {
            wc.enabled = false;
            rb.isKinematic = false;
            coll.isTrigger = false;
        }
        if (equipped)
        {
            wc.enabled = true;
            rb.isKinematic = true;
            coll.isTrigger = true;
            slotFull = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 distanceToPlayer = player.position - transform.position;
        if (!equipped && distanceToPlayer.magnitude < pickUpRange && Input.GetKeyDown(KeyCode.E) && !slotFull)
        PickUp();

        if (equipped && Input.GetButton("Drop"))
            Drop();
    }

    private void PickUp()
    {
        equipped = true;
        slotFull = true;

        // Kinematic plus trigger keeps physics from moving the held item or colliding with it.
        rb.isKinematic = true;
        coll.isTrigger = true;

        transform.SetParent(swordContainer);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        transform.localScale = Vector3.one;

        wc.enabled = true;
    }
    private void Drop()
    {
        equipped = false;
        slotFull = false;

        transform.SetParent(null);

        rb.isKinematic = false;
        coll.isTrigger = false;

        // The dropped item starts with the player's movement velocity, then gets forward and
        // upward impulses and a random spin equal on all three axes.
        rb.velocity = player.GetComponent<CharacterController>().velocity;
        Debug.Log(rb.velocity);
        rb.AddForce(player.forward * dropForwardForce, ForceMode.Impulse);
        rb.AddForce(player.up * dropUpwardForce, ForceMode.Impulse);
        float random = Random.Range(-1f, 1f);
        rb.AddTorque(new Vector3(random, random, random));

        wc.enabled = false;
    }

    private void OnDestroy()
    {
        // Frees the shared slot if the held item is destroyed, so another item can be picked up.
        if (equipped)
            slotFull = false;
    }
}

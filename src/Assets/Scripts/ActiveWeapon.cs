/*
 * Drives the player's held weapon from input. Each frame it reads attack, block and holster input
 * and forwards swings to the equipped WeaponController. It mirrors that state into the rig
 * Animator's "swing" trigger and its "block" and "holster_weapon" bools. Equip swaps in a new
 * weapon by destroying the old one and parenting the new one under weaponParent, and Start equips
 * any WeaponController already among the children. isHolstered and isBlocking are public so other
 * scripts can read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations.Rigging;

public class ActiveWeapon : MonoBehaviour
{
    public WeaponController weapon;
    public Rig handIk;
    public Transform weaponParent;
    public Transform weaponLeftGrip;
    public Transform weaponRightGrip;
    public Animator rigController;
    public MeshRenderer meshRender;


    public bool isHolstered = false;
    public bool isBlocking = false;

    // Start is called before the first frame update
    private void Start()
    {
        WeaponController existingWeapon = GetComponentInChildren<WeaponController>();
        if (existingWeapon)
        {
            Equip(existingWeapon);
        }
    }

    private void Update()
    {
        // Clearing the trigger every frame drops a swing request that the animator did not consume
        // on the frame it was set.
        rigController.ResetTrigger("swing");

        // If there's a weapon, isn't holstered and can attack, did we press fire?
        if(weapon && !isHolstered && weapon.CanAttack)
        {
            // Only one of short attack, block or neither applies per frame, and only while
            // CanAttack is true. ShortAttack clears CanAttack, so this allows one swing per
            // cooldown, and during that cooldown isBlocking keeps its last value.
            if (Input.GetButton("ShortAttack"))
            {
                weapon.ShortAttack();
                rigController.SetTrigger("swing");
            }
            else if (Input.GetButton("LongAttack"))
            {
                isBlocking = true;
                rigController.SetBool("block", isBlocking);
            }
            else
            {
                rigController.SetBool("block", false);
                isBlocking = false;
            }
        }

        // Toggle holster
        if(weapon && Input.GetKeyDown(KeyCode.X))
        {
            // Reads the animator's current holster state rather than trusting isHolstered, then
            // flips both so they agree.
            isHolstered = rigController.GetBool("holster_weapon");
            rigController.SetBool("holster_weapon", !isHolstered);
            isHolstered = !isHolstered;
            StartCoroutine(ToggleOnMeshRender());
        }
   }
    public void Equip(WeaponController newWeapon) {
        // Unequip old weapon, if necessary
        if(weapon)
        {
            Destroy(weapon.gameObject);
        }
        // Save referance
        weapon = newWeapon;

        // meshRender must come from the newly equipped weapon, since ToggleOnMeshRender switches
        // it on and off.
        meshRender = weapon.GetComponent<MeshRenderer>();
        // New parent and position
        weapon.transform.parent = weaponParent;
        // Zeroed local position and rotation snap the weapon onto weaponParent. The animator then
        // plays the state named "equip_" plus weaponName, e.g. "equip_sword".
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;
        // Trigger weapon equip
        rigController.Play("equip_" + weapon.weaponName);
    }

    IEnumerator ToggleOnMeshRender()
    {
        if (isHolstered)
        {
            // Holstering hides the mesh only after 0.65 s, so it stays visible for that long after
            // the toggle. Drawing the weapon shows it again on the next frame.
            yield return new WaitForSeconds(0.65f);
            meshRender.enabled = !isHolstered;
        }
        else
        {
            yield return new WaitForSeconds(0.0f);
            meshRender.enabled = !isHolstered;
        }
    }
}

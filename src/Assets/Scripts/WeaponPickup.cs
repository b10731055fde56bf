/*
 * Trigger pickup: anything with an ActiveWeapon that enters it gets a fresh clone of weaponFab
 * equipped, replacing its current weapon.
 */
using UnityEngine;

public class WeaponPickup : MonoBehaviour
{
    public WeaponController weaponFab;

    private void OnTriggerEnter(Collider other)
    {
        ActiveWeapon newWeapon = other.gameObject.GetComponent<ActiveWeapon>();
        if(newWeapon)
        {
            WeaponController weaponClone = Instantiate(weaponFab);
            // Equip the weapon
            newWeapon.Equip(weaponClone);
        }
    }
}

/*
 * Holds a weapon's name, damage and cooldowns and gates its swings. ShortAttack clears CanAttack,
 * plays the swing sound and restores CanAttack after ShortAttackCD seconds. Enemies treat
 * CanAttack being false as the window in which a sword collision deals damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    private Animator anim;

    public string weaponName;
    public bool CanAttack = true;
    public float ShortAttackCD = 1f; // Sword attack cooldown
    public float LongAttackCD = 3f; // Block attack cooldown
    public float weaponDamage = 5f;
    public AudioPlayer audio;

    void Start()
    {
        anim = GetComponent<Animator>();
        audio = GameObject.Find("Audio").GetComponent<AudioPlayer>();
    }

    public void ShortAttack()
    {
        CanAttack = false;
        audio.playSwordSwing();
        StartCoroutine(ResetShortAttackCD());

    }
    IEnumerator ResetShortAttackCD()
    {
        yield return new WaitForSeconds(ShortAttackCD);
        CanAttack = true;
    }
}

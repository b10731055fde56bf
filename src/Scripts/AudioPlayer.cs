/*
 * Holds the sound effects that enemies and pickups reach through the "Audio" object. Most play
 * methods skip the call while their source is already playing, so a clip is not restarted midway.
 * playExplosion restarts without a check, and the fuse also waits on a latch.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    // Audio sources
    public AudioSource swing;
    public AudioSource explosion;
    public AudioSource meleeSwing;
    public AudioSource fuse;
    public AudioSource pickup;
    public AudioSource laser;
    public AudioSource firebreath;

    // Audio replay 
    public bool fuseReplay = true;
    public bool explosionReplay = true;


    public void playSwordSwing()
    {
        if (!meleeSwing.isPlaying)
        {
            meleeSwing.Play();
        }
    }
    public void playExplosion() {
        explosion.Play();
    }
    public void playMeleeSwing() {
        if (!swing.isPlaying) {
            swing.Play();
        }
    }
    public void playFuse() {
        // fuseReplay is cleared after one play and set again only by resetFuse, so the fuse sounds
        // once per arming even after its clip ends.
        if (!fuse.isPlaying && fuseReplay) {
            fuse.Play();
            fuseReplay = false;
        }
    }
    public void playPickup() {
        if (!pickup.isPlaying)
        {
            pickup.Play();
        }
    }
    public void resetFuse() {
        fuseReplay = true;
    }
    public void playLaser()
    {
        if (!laser.isPlaying)
        {
            laser.Play();
        }
    }
    public void playFirebreath()
    {
        if (!firebreath.isPlaying)
        {
            firebreath.Play();
        }
    }
}

/*
 * Plays the assigned clip once on the given audio source, letting it overlap earlier sounds.
 */
using UnityEngine;

public class PlaySoundEvent : MonoBehaviour
{
    public AudioSource soundFXSource;
    public AudioClip soundClip;

    public void PlayAudioEvent()
    {
        soundFXSource.PlayOneShot(soundClip);
    }
}

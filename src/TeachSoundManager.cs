/*
 * Plays tutorial voice clips from AudioSources on child objects found by name; playSound stops the
 * clip it started last, so its clips don't overlap.
 */
using UnityEngine;

public class TeachSoundManager : MonoBehaviour
{
    private AudioSource lastAudio = null;

	void Start ()
    {
	
	}

	void Update ()
    {
	
	}

    public void playSound(string name)
    {
        if (lastAudio != null)
        {
            lastAudio.Stop();
        }

        AudioSource audio = gameObject.FindChildByName(name).GetComponent<AudioSource>();

        if (audio != null)
        {
            audio.Play();
        }

        // Kept even when null, in which case the next call has nothing to stop.
        lastAudio = audio;
    }

    public void playSoundNoStop(string name)
    {
        // Neither stops nor records a clip, so a following playSound won't stop this one.
        AudioSource audio = gameObject.FindChildByName(name).GetComponent<AudioSource>();

        if (audio != null)
        {
            audio.Play();
        }
    }
}

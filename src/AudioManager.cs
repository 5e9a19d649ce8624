/*
 * Forwards sound events at a position and the music and SFX bus volumes to FMOD; a volume from 0
 * to 10 is divided by ten, so 7 becomes 0.7.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    public void PlayOneShotAt(string audioEvent, Vector3 position)
    {
        FMODUnity.RuntimeManager.PlayOneShot(audioEvent, position);
    }

    // Volumes run from 0 to 10.
    public void SetMusicBusVolume(int volume)
    {
        FMODUnity.RuntimeManager.GetBus("bus:/Music").setVolume(volume / 10f);
    }

    public void SetSFXBusVolume(int volume)
    {
        FMODUnity.RuntimeManager.GetBus("bus:/SFX").setVolume(volume / 10f);
    }
}

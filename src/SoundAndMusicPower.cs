using UnityEngine;

/// <summary>
/// Music and sound effects. The engine here has no audio, so each clip is logged when it plays.
/// </summary>
public class SoundAndMusicPower : KeptSingleton<SoundAndMusicPower>
{
    public AudioClip clipVehicle;

    void Play(string clip)
    {
        Debug.Log("Sound: " + clip);
    }

    public void PlayClipClick() { Play("click"); }
    public void PlayClipBrick() { Play("brick"); }
    public void PlayClipTankShot() { Play("tank shot"); }
    public void playMusicBG() { Play("music on"); }
    public void StopBgMusic() { Play("music off"); }

    public void SetClipVehicle(AudioClip clip)
    {
        clipVehicle = clip;
    }
}

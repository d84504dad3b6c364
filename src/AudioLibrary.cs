using UnityEngine;

public class AudioLibrary : Singleton<AudioLibrary>
{
    [SerializeField]
    private AudioClip[] _enemyDeathSounds;

    public AudioClip[] GetEnemyDeathSounds()
    {
        return _enemyDeathSounds;
    }
}

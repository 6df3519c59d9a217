using UnityEngine;

/// <summary>
/// Plays the sound clips, found by name under Resources/Sound.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private AudioSource effectSource;

    void Awake()
    {
        effectSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayEffect(string name, bool loop = false)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + name);
        if (!loop)
        {
            effectSource.PlayOneShot(clip);
            return;
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        source.Play();
    }
}

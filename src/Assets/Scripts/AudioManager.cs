/*
 * Plays sound effects and songs, and fades audio mixer parameters over time. All effects share one
 * AudioSource, so a new effect cuts off the one already playing. Songs live in a separate array,
 * and its first entry also plays the between-level clips. ChangeValueMixer reads the parameter's
 * current value and then starts a coroutine that moves it to the target.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    protected AudioClip[] m_AudioFx;
    [SerializeField]
    protected AudioSource m_AudioSource;
    [SerializeField]
    protected AudioMixer m_audioMix;

    [SerializeField]
    AudioSource[] m_song;

    public static AudioManager instance;
    [SerializeField]
    private AudioClip[] m_audioBetweenLevels;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {
    }
    public void PlayAudioFx(int clipIndex)
    {
        m_AudioSource.clip = m_AudioFx[clipIndex];
        m_AudioSource.Play();
    }

    public void ChangeValueMixer(string name, float volume, float duration)
    {
        var lvl = GetMixerLevel(name);
        StartCoroutine(LerpSound(name, lvl, volume, duration));
    }
    public void CutSong()
    {
        for (var i = 0; i < m_song.Length; i++)
        {

            m_song[i].volume = 0;
        }
    }
    public void ResetSong(int index)
    {
        m_song[index].Stop();
        m_song[index].Play();

    }
    /// <summary>
    /// t climbs from 0 to 1 over duration seconds. For example, a duration of 2 at 60 fps adds
    /// about 0.0083 per frame. The loop exits before t is used at 1, so the final SetFloat is what
    /// lands the value exactly on the target.
    /// </summary>
    System.Collections.IEnumerator LerpSound(string name, float currentVolume, float destinationVolume, float duration)
    {
        float t = 0;
        float volume = currentVolume;
        while (t < 1)
        {
            volume = Mathf.Lerp(currentVolume, destinationVolume, t);
            m_audioMix.SetFloat(name, volume);
            t += Time.deltaTime / duration;
            yield return null;
        }
        m_audioMix.SetFloat(name, destinationVolume);


    }
    public void SwitchFightSong(int index)
    {
        m_song[0].clip = m_audioBetweenLevels[index];
        m_song[0].Play();
        
    }






    public float GetMixerLevel(string name)
    {
        // Returns 0 when the mixer has no exposed parameter with that name, so a fade on that name
        // starts from 0.
        if (m_audioMix.GetFloat(name, out float volume))
            return volume;
        else
            return 0;
    }


}

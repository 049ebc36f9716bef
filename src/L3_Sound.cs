/*
 * Plays clips on a fixed set of AudioSources, one per Channel value, kept on a GameObject that
 * survives scene loads. Initialize must run before any play call and builds the sources only once.
 * PlaySE sets the clip and volume on the chosen source and restarts it.
 */
using UnityEngine;

// 効果音の再生（チャンネルごとにAudioSourceを持つ）
public class L3_Sound
{
    public enum Channel
    {
        System01,
        System02,
        System03,
        System04,
        Voice
    }

    private static AudioSource[] audioSources;

    public static void Initialize()
    {
        if (audioSources != null) return;
        GameObject GO = new GameObject("L3_Sound");
        Object.DontDestroyOnLoad(GO);
        // Five Channel values give five sources, so an int channel must be from 0 to 4.
        audioSources = new AudioSource[System.Enum.GetValues(typeof(Channel)).Length];
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i] = GO.AddComponent<AudioSource>();
        }
    }

    public static void PlaySE(AudioClip clip, Channel channel, float volume)
    {
        PlaySE(clip, (int)channel, volume);
    }

    public static void PlaySE(AudioClip clip, int channel, float volume)
    {
        if (clip == null) return;
        audioSources[channel].clip = clip;
        audioSources[channel].volume = volume;
        audioSources[channel].Play();
    }

    // 空いているチャンネルで鳴らす（空きがなければ最初のチャンネル）
    public static void PlaySEAutoChannel(AudioClip clip, float volume)
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (!audioSources[i].isPlaying)
            {
                PlaySE(clip, i, volume);
                return;
            }
        }
        // When all five sources are busy, whatever plays on channel 0 is cut off.
        PlaySE(clip, 0, volume);
    }
}

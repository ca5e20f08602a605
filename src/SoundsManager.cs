/*
 * Plays short sound effects through a pool of AudioSource children. Init creates 20 idle channels.
 * PlaySound takes a channel, plays a clip at a slightly random pitch and returns the channel to
 * the pool once the clip should have ended. Each named Play method draws from its own inspector
 * array of clips. All static calls rely on _this and the pool set up in Init, and playback is
 * skipped while sounds are off in Settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UniArmy;

public class SoundsManager : Manager
{
    [FormerlySerializedAs("Screams")]
    [SerializeField]
    private AudioClip[] ScreamsMale;
    [SerializeField]
    private AudioClip[] ScreamsFemale;
    [SerializeField]
    private AudioClip[] Chopps;
    [SerializeField]
    private AudioClip[] BodyHits;
    [SerializeField]
    private AudioClip[] ButtonClick;
    [SerializeField]
    private AudioClip[] ItemBuy;
    [SerializeField]
    private AudioClip[] WoodenBreak;

    /// <summary>
    /// Holds the idle channels; a popped source stays in use until its scheduled callback pushes it
    /// back.
    /// </summary>
    private static Stack<AudioSource> _sources;

    private static SoundsManager _this;
    public override void Init()
    {
        base.Init();
        _this = this;

        _sources = new Stack<AudioSource>();

        for (int i = 0; i < 20; i++)
        {
			AudioSource newSource = new GameObject().AddComponent<AudioSource>();
			newSource.transform.SetParent(transform);
			newSource.transform.SetAsFirstSibling();
            newSource.gameObject.name = "AudioChannel";

            _sources.Push(newSource);
        }

        OnInitComplete();
    }

    public static void PlayMaleScream()
    {
        PlaySoundFromCollection(_this.ScreamsMale);
    }

    public static void PlayFemaleScream()
    {
        PlaySoundFromCollection(_this.ScreamsFemale);
    }

    public static void PlayChopp()
    {
        PlaySoundFromCollection(_this.Chopps);
    }

    public static void PlayBodyHit()
    {
        PlaySoundFromCollection(_this.BodyHits);
    }

    public static void PlayButtonClick()
    {
        PlaySoundFromCollection(_this.ButtonClick);
    }

    public static void PlayItemBuy()
    {
        PlaySoundFromCollection(_this.ItemBuy);
    }

    public static void PlayWoodenBreak()
    {
        PlaySoundFromCollection(_this.WoodenBreak);
    }

    public static void PlaySoundFromCollection(IList<AudioClip> clips)
    {
        if (Settings.SoundsEnabled == false) return;

        switch (clips.Count)
        {
            case 0: return;
            case 1: PlaySound(clips[0]);
                break;
            // Random.Range with ints excludes the upper bound, so with 4 clips the index runs from
            // 0 to 3.
            default: PlaySound(clips.ElementAt(Random.Range(0, clips.Count)));
                break;
        }
    }

	public static void PlaySound(AudioClip clip)
	{
        if (Settings.SoundsEnabled == false || clip == null) return;
		AudioSource source = GetAudioSource();
		source.transform.SetParent(_this.transform);
        source.gameObject.name = "Sound: " + clip.name;
		source.clip = clip;
        // A pitch from 0.95 to 1.05 varies repeated sounds; a lower pitch plays longer, which the
        // release delay below accounts for.
        source.pitch = Random.Range(0.95f, 1.05f);
		source.Play();
		// The release delay is the clip length divided by the pitch, plus 0.1 s: a 2 s clip at
		// pitch 0.95 is returned after about 2.2 s. Sources created in GetAudioSource are also
		// pushed here, so channels added under load stay in the pool.
		_this.Invoke(clip.length / source.pitch + 0.1f, () =>
		{
			source.clip = null;
            source.gameObject.name = "AudioChannel";
			_sources.Push(source);
		});
	}

    private static AudioSource GetAudioSource()
    {
        // When every channel is busy, a new one is created instead of cutting off a playing sound,
        // so more than 20 overlapping sounds grow the pool.
        if (_sources.Count > 0)
            return _sources.Pop();

		AudioSource newSource = new GameObject().AddComponent<AudioSource>();
		newSource.gameObject.name = "AudioChannel";
		newSource.transform.SetParent(_this.transform);
		newSource.transform.SetAsFirstSibling();
        return newSource;
    }
}

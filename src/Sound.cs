/*
 * Plays sound effects and background music through AudioSources created at run time and parented
 * to the Sound component returned by Instance(). Each Play*Sound method picks a random clip from
 * its array, avoiding the clip it picked last time, and plays it on a new source that is destroyed
 * after three seconds. Background music uses one looping source, held in a static field shared by
 * every Sound component, and Start only sets it up when none exists yet.
 */
using System;
using UnityEngine;

public class Sound : MonoBehaviour {
    public AudioClip[] impactSounds;
    public AudioClip[] breakSounds;
    public AudioClip[] wooshSounds;
    public AudioClip[] babySounds;
    public AudioClip[] winSounds;
    public AudioClip[] lossSounds;
    [Tooltip("the default background music")]
    public AudioClip bgmusic;
    public float bgmusicVolume = 0.1f;

    static AudioSource bgMusicPlayer;
    /// <summary>
    /// The last-picked indices are static, so all Sound components share them. The starting value
    /// -1 is never drawn, so the first pick excludes nothing.
    /// </summary>
    static int lastImpactSounded = -1;
    static int lastBreakSounded = -1;
    static int lastWooshSounded = -1;
    static int lastBabySounded = -1;
    static int lastWinSounded = -1;
    static int lastLossSounded = -1;

    public void PlayImpactSound(Vector3 p, bool is3D){
        PlaySoundFromArray(impactSounds, ref lastImpactSounded, p, is3D);
    }

    public void PlayBreakSound(Vector3 p, bool is3D){
        PlaySoundFromArray(breakSounds, ref lastBreakSounded, p, is3D);
    }

    public void PlayWooshSound(Vector3 p, bool is3D){
        PlaySoundFromArray(wooshSounds, ref lastWooshSounded, p, is3D);
    }
    public void PlayBabySound(Vector3 p, bool is3D){
        PlaySoundFromArray(babySounds, ref lastBabySounded, p, is3D);
    }

    public void PlayWinSound(Vector3 p, bool is3D){
        PlaySoundFromArray(winSounds, ref lastWinSounded, p, is3D);
    }

    public void PlayLossSound(Vector3 p, bool is3D){
        PlaySoundFromArray(lossSounds, ref lastLossSounded, p, is3D);
    }

    public void UseBackGroundMusic(AudioClip song){
        // A different clip, including null, tears down the current player, while the same clip
        // leaves it playing so repeated calls don't restart the music.
        if(bgMusicPlayer != null && bgMusicPlayer.clip != song){
            bgMusicPlayer.Stop();
            Destroy(bgMusicPlayer.gameObject);
            bgMusicPlayer = null;
        }
        if (song != null) {
            // A new player is made only when there is none or the old one has stopped. A
            // standAloneTime of -1 skips the timed destroy, so the music source lasts until it is
            // replaced.
            if(bgMusicPlayer == null || !bgMusicPlayer.isPlaying){
                if(bgMusicPlayer != null){Destroy(bgMusicPlayer.gameObject);}
                bgMusicPlayer = PlaySound(song, Vector3.zero, false, standAlone:true, standAloneTime:-1);
                bgMusicPlayer.loop = true;
                bgMusicPlayer.volume = bgmusicVolume;
            }
        }
    }

    void Start() {
        if(bgMusicPlayer == null){
            UseBackGroundMusic(bgmusic);
        }
    }
    public static AudioSource PlaySound(AudioClip noise, Vector3 p, bool is3D, bool standAlone = false, float standAloneTime = 3){
        AudioSource audioSource = null;
		// Calls that are not standalone reuse the one source in s_asrc, so each new sound cuts off
		// the one before it. Standalone calls always get a new object.
		if(!standAlone){audioSource = s_asrc;}
        if (audioSource == null) {
            GameObject audio = new GameObject("<AudioSource>");
            audioSource = audio.AddComponent<AudioSource>();
            if(!standAlone){s_asrc = audioSource;}
            audio.transform.SetParent(Instance().transform);
        }
        audioSource.transform.position = p;
        audioSource.clip = noise;
        audioSource.spatialBlend = is3D ? 1 : 0;
        audioSource.Play();
        // When standAloneTime is zero or less, nothing destroys the source, and the caller must
        // remove it.
        if(standAlone && standAloneTime > 0) {
            Destroy(audioSource.gameObject, standAloneTime);
        }
        return audioSource;
    }

    public void PlaySound(AudioClip noise){
        PlaySound(noise, Vector3.zero, false, standAlone:true);
    }

    public int RandomNumberThatIsnt(int minInclusive, int maxExclusive, int andNot = -1) {
        int currNum = minInclusive - 1;

        // Draws again while the value equals andNot, but only when the range holds more than one
        // value. For example, with 0..1 and andNot 0, it returns 0 after one draw.
        do {
            currNum = UnityEngine.Random.Range(minInclusive, maxExclusive);
        } while (currNum == andNot && (maxExclusive - minInclusive) > 1);

        return currNum;
    }

    void PlaySoundFromArray(AudioClip[] clipArray, ref int index, Vector3 p, bool is3D){
        if(clipArray != null && clipArray.Length > 0){
            // The pick is written back through ref so the next call avoids it. With three clips
            // and a last pick of 1, the result is 0 or 2.
            index = RandomNumberThatIsnt(0, clipArray.Length, andNot:index);
            PlaySound(clipArray[index], p, is3D, standAlone:true);
        }
    }

    static AudioSource s_asrc;

    static Sound instance;
    /// <summary>
    /// The first call finds an existing Sound or creates one and caches it, so later calls return
    /// the same component.
    /// </summary>
    public static Sound Instance() {
        if (instance==null) {
            instance = FindObjectOfType(typeof(Sound)) as Sound;
            if (instance == null) {
                GameObject soundBox = new GameObject("<"+typeof(Sound).Name+">");
                instance = soundBox.AddComponent<Sound>();
            }
        }
        return instance;
    }
}

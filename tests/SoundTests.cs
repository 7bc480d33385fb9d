/*
 * Checks the Sound singleton. Each play method places a clip from its own array at the given point
 * and never repeats the previous clip. Background music loops and is replaced only by a different
 * clip. A second Sound brought in by a level load is gone a frame later. A second class checks
 * that the title screen saves its slider values to PlayerPrefs and that Benchmark03 spawns either
 * kind of text.
 */
using System;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SoundTests : LevelTest
{
    [Fact]
    public void EachCategoryPlaysItsOwnClipsNeverTheSameTwiceInARow()
    {
        Begin();
        Sound sound = Sound.Instance();
        Vector3 at = new Vector3(1, 2, 3);
        (Action play, AudioClip[] clips)[] categories =
        {
            (() => sound.PlayImpactSound(at, true), sound.impactSounds),
            (() => sound.PlayBreakSound(at, true), sound.breakSounds),
            (() => sound.PlayWooshSound(at, true), sound.wooshSounds),
            (() => sound.PlayBabySound(at, true), sound.babySounds),
            (() => sound.PlayWinSound(at, true), sound.winSounds),
            (() => sound.PlayLossSound(at, true), sound.lossSounds),
        };
        // Each category plays ten times. The last AudioSource found is read as the one just
        // played.
        foreach ((Action play, AudioClip[] clips) in categories)
        {
            AudioClip last = null;
            for (int i = 0; i < 10; i++)
            {
                play();
                AudioClip clip = All<AudioSource>().Last().clip;
                AssertNear(at, All<AudioSource>().Last().transform.position);
                Assert.Contains(clip, clips);
                // last starts null, so the first play always passes this check.
                Assert.NotSame(last, clip);
                last = clip;
            }
        }
        // When the range offers only the excluded value, it returns 0 rather than another number.
        Assert.Equal(0, sound.RandomNumberThatIsnt(0, 1, andNot: 0));
    }

    [Fact]
    public void MusicLoopsAndOnlyADifferentClipReplacesIt()
    {
        Begin();
        Sound sound = Sound.Instance();
        // Exactly one source loops: it holds the level's music clip at bgmusicVolume and is
        // playing.
        AudioSource music = All<AudioSource>().Single(a => a.loop);
        Assert.Same(Globals.Instance().music, music.clip);
        Assert.Equal(sound.bgmusicVolume, music.volume);
        Assert.True(music.isPlaying);

        // Passing the clip already playing keeps the same source.
        sound.UseBackGroundMusic(music.clip);
        Engine.Frame();
        Assert.Same(music, All<AudioSource>().Single(a => a.loop));
        AudioClip other = new AudioClip();
        // A different clip gets a new looping source, and the old one is gone after a frame.
        sound.UseBackGroundMusic(other);
        Engine.Frame();
        Assert.Same(other, All<AudioSource>().Single(a => a.loop).clip);
        Assert.True(music == null);
    }

    [Fact]
    public void TheFirstKeptObjectOutlivesLoadsAndLaterCopiesGo()
    {
        Begin();
        Sound sound = Sound.Instance();
        SceneManager.LoadScene("Level2");
        // Right after the load both Sound objects exist. After one frame only the first remains.
        Assert.Equal(2, All<Sound>().Length);
        Engine.Frame();
        Assert.Same(sound, All<Sound>().Single());
    }

}

public class TitleAndTextTests : LevelTest
{
    [Fact]
    public void TitleSavesTheSlidersAsSoundAndMusic()
    {
        // The component and its sliders are built by hand, and setAudio writes the slider values
        // under the keys sound and music.
        Title_audio title = new GameObject("Title").AddComponent<Title_audio>();
        title.soundSlider = new GameObject("Sound").AddComponent<Slider>();
        title.musicSlider = new GameObject("Music").AddComponent<Slider>();
        title.soundSlider.value = 0.25f;
        title.musicSlider.value = 0.75f;
        title.setAudio();
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("sound"));
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("music"));
    }

    [Fact]
    public void BenchmarkSpawnsTextMeshProOrTextMeshInTheFont()
    {
        Font font = new Font { material = new Material() };
        // One spawner keeps its default SpawnType and makes TextMeshPro objects. The other, set to
        // 1, makes TextMesh objects in TheFont, and each renderer shares the font's material.
        new GameObject("Pro").AddComponent<Benchmark03>();
        Benchmark03 mesh = new GameObject("Mesh").AddComponent<Benchmark03>();
        mesh.SpawnType = 1;
        mesh.TheFont = font;
        Engine.Frame();
        Assert.Equal(12, All<TextMeshPro>().Count(t => t.text == "@"));
        TextMesh[] texts = All<TextMesh>();
        Assert.Equal(12, texts.Count(t => t.text == "@" && t.font == font));
        Assert.All(texts, t => Assert.Same(font.material, t.GetComponent<Renderer>().sharedMaterial));
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh run with Level1 loaded as the start builds it, before its first frame.
/// </summary>
public abstract class LevelTest
{
    protected LevelTest()
    {
        Engine.Reset();
        Host.Register();
        SceneManager.LoadScene("Level1");
    }

    /// <summary>
    /// The level's first two frames: its objects start, then the ones that they spawned.
    /// </summary>
    protected static void Begin()
    {
        Engine.Frame();
        Engine.Frame();
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType(typeof(T)) as T;

    protected static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    protected static BallControl Player => All<BallControl>().First(b => b.isPlayer);

    protected static BallControl[] Enemies => All<BallControl>().Where(b => b.isEnemy).ToArray();

    protected static int Played(AudioClip[] clips) => All<AudioSource>().Count(a => a.isPlaying && clips.Contains(a.clip));

    protected static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, got {actual}");
    }
}

// The start: plays a short session on the Unity stand-in as a player would, through input and
// messages only, and prints what the player would see after each step.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Each AudioSource is reported once, by the first Show that finds it playing; HashSet.Add
    /// returns false after that, so a source that keeps playing, or is stopped and played again, is
    /// not listed twice.
    /// </summary>
    static readonly HashSet<AudioSource> heard = new HashSet<AudioSource>();
    static readonly Dictionary<ParticleSystem, int> emitted = new Dictionary<ParticleSystem, int>();

    /// <summary>
    /// Finds the first active object or component of type T that passes which, or of any kind when
    /// which is null; First throws InvalidOperationException when none matches.
    /// </summary>
    static T Find<T>(Func<T, bool> which = null) where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(which ?? (_ => true));
    }

    public static void Main()
    {
        // Must come first: LoadScene looks the level up in SceneManager.scenes and throws
        // KeyNotFoundException for an unregistered name.
        Host.Register();
        SceneManager.LoadScene("Level1");
        // At 1/64 s per frame from 0, 134 frames reach only 2.09375 s, below 2.1, so a 135th runs
        // and Show prints 2.11 s.
        Engine.Run(2.1f);
        Show("Level 1 starts, two seconds pass");

        BallControl player = Find<BallControl>(b => b.isPlayer);
        Rigidbody body = player.GetComponent<Rigidbody>();
        Host.Press(player);
        Host.Drag(2, 1);
        LineRenderer arrow = Find<LineRenderer>();
        Show("Press on the ball, drag it to +2,+1: arrow from " + arrow.GetPosition(0) + " to " + arrow.GetPosition(1));
        Host.Release();
        Show("Let go: velocity " + body.velocity);
        // The candy has no Rigidbody, so Collide swaps no velocities here; any change comes from
        // the scripts' OnCollisionEnter.
        Host.Collide(player.gameObject, Find<item_candy>().gameObject);
        Show("The ball hits the candy: velocity " + body.velocity + ", HP " + player.HP);
        BallControl enemy = Find<BallControl>(b => b.isEnemy);
        // Both balls have a Rigidbody, so Collide swaps their velocities before either gets
        // OnCollisionEnter.
        Host.Collide(player.gameObject, enemy.gameObject);
        Show("It hits an enemy ball: enemy HP " + enemy.HP);
        // The Wall template was taken out by Engine.Prefab, so only walls placed in the scene can
        // be found.
        Host.Collide(enemy.gameObject, Find<Wall>().gameObject);
        Show("The enemy ball hits a block");
        Host.Exit(Find<LevelBoundary>(), enemy.gameObject);
        Show("The enemy ball leaves the arena");

        Host.Fling(player, 1, 1);
        Host.Collide(player.gameObject, Find<item_grow>().gameObject);
        Show("Second swipe: the ball hits the grow pickup: scale " + player.transform.localScale);
        Host.Collide(player.gameObject, Find<item_tnt>().gameObject);
        Show("It hits the TNT");

        HUD.Instance().NextLevel();
        Engine.Run(0.5f);
        Show("Press Next");
        player = Find<BallControl>(b => b.isPlayer);
        Host.Fling(player, 1, 0);
        Show("One swipe, of one allowed");
        Host.Fling(player, 1, 0);
        Show("Another swipe");

        Host.Press("Cancel");
        Show("Press Cancel");
        HUD.Instance().Quit();
        // Run stops early once Application.Quit sets Engine.quit, so the printed time shows when
        // the quit took effect.
        Engine.Run(60);
        Console.WriteLine("Quit at " + Time.time + " s");
    }

    static void Show(string step)
    {
        HUD hud = HUD.Instance();
        string shown = (hud.retryButton.gameObject.activeSelf ? " [Retry]" : "")
            + (hud.nextLevelButton.gameObject.activeSelf ? " [Next]" : "")
            + (hud.inGameMenu.activeSelf ? " [Menu]" : "");
        // Deferred: heard.Add runs only when string.Join enumerates this, after the particle loop.
        IEnumerable<string> played = UnityEngine.Object.FindObjectsOfType<AudioSource>()
            .Where(a => a.isPlaying && heard.Add(a)).Select(a => a.clip.name);
        List<string> effects = new List<string>();
        foreach (ParticleSystem effect in UnityEngine.Object.FindObjectsOfType<ParticleSystem>())
        {
            // A system not seen before gets 0, so all its particles count as new.
            emitted.TryGetValue(effect, out int before);
            if (effect.particleCount > before)
            {
                effects.Add(effect.gameObject.name + " x" + (effect.particleCount - before));
            }
            emitted[effect] = effect.particleCount;
        }
        Console.WriteLine($"== {SceneManager.GetActiveScene().name}, {Time.time:0.00} s: {step}");
        // Line breaks in the message become spaces to keep each step on one line.
        Console.WriteLine($"   \"{hud.GUIOutput.text.Replace("\n", " ")}\" {hud.moveCountOutput.text}{shown}, blocks left: {UnityEngine.Object.FindObjectsOfType<Wall>().Length}");
        Console.WriteLine($"   played: {string.Join(", ", played)}; emitted: {string.Join(", ", effects)}");
    }
}

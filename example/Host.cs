// The host's part of Unity for this game, on the stand-in in stubs/: it builds each level as its
// scene would hold it, registers the levels by name, and hands on input, hits and exits as the
// player and the physics engine would. Art and clips are blank placeholders: named objects.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    static readonly AudioClip theme = new AudioClip { name = "theme" };

    public static void Register()
    {
        SceneManager.scenes["Level1"] = () => Build(3, "Level2", theme);
        SceneManager.scenes["Level2"] = () => Build(1, "Level1", new AudioClip { name = "boss" });
    }

    static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        return go.AddComponent<T>();
    }

    static AudioClip[] Clips(string name) => new[] { new AudioClip { name = name + "1" }, new AudioClip { name = name + "2" } };

    static void Build(int maxMoves, string next, AudioClip music)
    {
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);

        HUD hud = Add<HUD>("HUD");
        hud.GUIOutput = Add<TextMeshProUGUI>("Output");
        hud.moveCountOutput = Add<TextMeshProUGUI>("Swipes");
        hud.retryButton = Add<Button>("Retry");
        hud.nextLevelButton = Add<Button>("Next");
        hud.inGameMenu = new GameObject("Menu");

        Globals globals = Add<Globals>("Globals");
        globals.maxMoves = maxMoves;
        globals.wallsBrokenToWin = 3;
        globals.NextLevel = next;
        globals.music = music;
        globals.thingsToOutput = new[]
        {
            new Globals.OutputThingies { text = "Drag your ball and let go", timeToShow = 1.5f },
            new Globals.OutputThingies { text = "Break 3 blocks to win", timeToShow = 1.5f },
        };

        Sound sound = Add<Sound>("Sound");
        sound.gameObject.AddComponent<DontTossMe>().thereCanBeOnlyOne = "Sound";
        sound.impactSounds = Clips("impact");
        sound.breakSounds = Clips("break");
        sound.wooshSounds = Clips("woosh");
        sound.babySounds = Clips("baby");
        sound.winSounds = Clips("win");
        sound.lossSounds = Clips("loss");
        sound.bgmusic = theme;

        TheParticles particles = Add<TheParticles>("Particles");
        particles.blockBreak = Add<ParticleSystem>("blockBreak");
        particles.collisions = Enumerable.Range(0, 4).Select(i => Add<ParticleSystem>("collision" + i)).ToArray();
        particles.identifyPlayer = Add<ParticleSystem>("identifyPlayer");
        particles.swipe = new GameObject("swipe");

        GameObject block = Engine.Prefab(new GameObject("Wall"));
        Wall wall = block.AddComponent<Wall>();
        wall.spriteList = new[] { new Sprite { name = "whole" }, new Sprite { name = "cracked" }, new Sprite { name = "crumbling" } };
        wall.baseSprite = wall.spriteList[0];
        block.AddComponent<BoxCollider>();
        block.AddComponent<SpriteRenderer>().color = new Color(0.6f, 0.4f, 0.2f);
        block.AddComponent<Rigidbody>();
        WallGenerator walls = Add<WallGenerator>("Walls");
        walls.gameObject.AddComponent<BoxCollider2D>().size = new Vector3(8, 6);
        walls.prefab_wall = block;
        walls.HP = 2;

        BallControl player = Add<BallControl>("Player");
        player.isPlayer = true;
        player.HP = 100;
        player.gameObject.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
        player.gameObject.AddComponent<SphereCollider>();

        GameObject ball = Engine.Prefab(new GameObject("Enemy"));
        BallControl enemy = ball.AddComponent<BallControl>();
        enemy.isEnemy = true;
        enemy.HP = 10;
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>();
        BallGenerator enemies = Add<BallGenerator>("Enemies", 2, 1);
        enemies.gameObject.AddComponent<BoxCollider2D>().size = new Vector3(2, 2);
        enemies.prefab_ball = ball;
        enemies.ballCount = 2;

        LevelBoundary boundary = Add<LevelBoundary>("Boundary");
        boundary.gameObject.AddComponent<BoxCollider>().size = new Vector3(12, 10, 2);
        boundary.ballsToPushOutToWin = 2;
        boundary.loseIfThisManyPlayerBallsLeave = 1;

        Add<item_candy>("Candy", -1, -1).gameObject.AddComponent<SphereCollider>();
        Add<item_grow>("Grow", -2, -1).gameObject.AddComponent<SphereCollider>();
        item_tnt tnt = Add<item_tnt>("TNT", -3, -2);
        tnt.blastRadius = 2;
        tnt.gameObject.AddComponent<SphereCollider>();
    }

    /// <summary>
    /// Clicks on the ball and holds the mouse button down for a frame.
    /// </summary>
    public static void Press(BallControl ball)
    {
        Input.mousePosition = ball.transform.position;
        ball.gameObject.SendMessage("OnMouseDown");
        Input.held.Add("mouse0");
        Engine.Frame();
    }

    /// <summary>
    /// Presses a key or button ("F9", "Cancel", or "mouse0" away from any ball) for a frame, then
    /// lets it go for a frame.
    /// </summary>
    public static void Press(string button)
    {
        Input.held.Add(button);
        Engine.Frame();
        Input.held.Remove(button);
        Engine.Frame();
    }

    public static void Drag(float dx, float dy)
    {
        Input.mousePosition += new Vector3(dx, dy);
        Engine.Frame();
    }

    public static void Release()
    {
        Input.held.Remove("mouse0");
        Engine.Frame();
    }

    public static void Fling(BallControl ball, float dx, float dy)
    {
        Press(ball);
        Drag(dx, dy);
        Release();
    }

    /// <summary>
    /// As the physics engine would for two bodies of one mass meeting head on: they swap velocities,
    /// then each gets OnCollisionEnter with a contact point halfway between them.
    /// </summary>
    public static void Collide(GameObject a, GameObject b)
    {
        Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
        if (ra != null && rb != null)
        {
            (ra.velocity, rb.velocity) = (rb.velocity, ra.velocity);
        }
        Vector3 point = (a.transform.position + b.transform.position) / 2;
        a.SendMessage("OnCollisionEnter", new Collision(b, point));
        b.SendMessage("OnCollisionEnter", new Collision(a, point));
        Engine.Frame();
    }

    /// <summary>
    /// A ball leaving the boundary's trigger.
    /// </summary>
    public static void Exit(LevelBoundary boundary, GameObject ball)
    {
        boundary.gameObject.SendMessage("OnTriggerExit", ball.GetComponent<Collider>());
        Engine.Frame();
    }
}

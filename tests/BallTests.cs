/*
 * Checks ball behaviour in Level1 by driving input through Host, contacts through SendMessage and
 * time through Engine. It reads the results back from particle counts, playing audio sources,
 * rigidbody velocities and Globals. Most tests call Begin first, so the balls the generator spawns
 * exist before Player or Enemies is looked up. The tests cover aiming and flinging, which balls
 * respond, collision damage and effect choice, the delayed player marker and the generator's
 * scatter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BallTests : LevelTest
{
    [Fact]
    public void DragAimsAnArrowAwayAndReleaseFlings()
    {
        Begin();
        BallControl player = Player;
        // The ball's position is captured before the press, and every later arrow point is
        // measured against it.
        Vector3 ball = player.transform.position;
        TheParticles particles = TheParticles.Instance();

        Host.Press(player);
        Assert.Equal(1, particles.identifyPlayer.particleCount);
        Assert.Equal(1, Played(Sound.Instance().babySounds));
        // A drag of (2, 1) puts the arrow's far end at ball minus the drag, so the arrow points
        // away from the drag. The swipe effect sits one unit along -forward from the ball.
        Host.Drag(2, 1);
        LineRenderer arrow = All<LineRenderer>().Single();
        AssertNear(ball, arrow.GetPosition(0));
        AssertNear(ball - new Vector3(2, 1), arrow.GetPosition(1));
        Assert.True(particles.swipe.activeSelf);
        AssertNear(ball - Vector3.forward, particles.swipe.transform.position);

        Host.Release();
        // On release the velocity is the negated drag, so a drag of (2, 1) becomes (-2, -1), and
        // one move is counted.
        AssertNear(new Vector3(-2, -1), player.GetComponent<Rigidbody>().velocity);
        Assert.Equal(1, Globals.Instance().MoveCount);
        // The same line renderer is kept rather than replaced, and all its points are collapsed
        // onto the ball.
        Assert.Same(arrow, All<LineRenderer>().Single());
        Assert.All(Enumerable.Range(0, arrow.positionCount), i => AssertNear(ball, arrow.GetPosition(i)));
        Assert.False(particles.swipe.activeSelf);
        Assert.Equal(1, Played(Sound.Instance().wooshSounds));

        // A bare press with no drag and release leaves the move count at 1.
        Host.Press("mouse0");
        Assert.Equal(1, Globals.Instance().MoveCount);
    }

    [Fact]
    public void OnlyThePlayerIsFlungAndALossStopsAiming()
    {
        Begin();
        BallControl enemy = Enemies[0];
        // Flinging an enemy neither moves it nor counts a move.
        Host.Fling(enemy, 2, 1);
        AssertNear(Vector3.zero, enemy.GetComponent<Rigidbody>().velocity);
        Assert.Equal(0, Globals.Instance().MoveCount);

        // After a loss, pressing the player still plays one baby sound, but dragging draws no
        // arrow.
        Globals.Instance().TriggerLoss("lost");
        Host.Press(Player);
        Host.Drag(2, 1);
        Assert.Equal(1, Played(Sound.Instance().babySounds));
        Assert.Empty(All<LineRenderer>());
    }

    [Fact]
    public void HitsCostHpAndPickTheEffectByStrength()
    {
        Begin();
        BallControl player = Player;
        BallControl enemy = Enemies[0];
        ParticleSystem[] bands = TheParticles.Instance().collisions;
        // The enemy moves at -1, so relative speed equals strength. For i = 1, the player moves at
        // 1.5 and the gap is 2.5. HP then drops by 2.5 and band 1 emits (int)2.5 + 1 = 3 particles
        // at (1, 2).
        float[] strengths = { 1.5f, 2.5f, 5, 8 };
        enemy.GetComponent<Rigidbody>().velocity = new Vector3(-1, 0);
        for (int i = 0; i < bands.Length; i++)
        {
            float hp = player.HP;
            player.GetComponent<Rigidbody>().velocity = new Vector3(strengths[i] - 1, 0);
            // The Collision is built by hand with the other object and a contact point, and
            // OnCollisionEnter is invoked directly without physics.
            player.gameObject.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject, new Vector3(i, 2)));
            Assert.Equal(hp - strengths[i], player.HP, 4);
            Assert.Equal((int)strengths[i] + 1, bands[i].particleCount);
            AssertNear(new Vector3(i, 2), bands[i].transform.position);
        }
        // Hitting a wall adds a fifth impact sound but no baby sound, so only the four ball hits
        // played one.
        player.gameObject.SendMessage("OnCollisionEnter", new Collision(All<Wall>()[0].gameObject, Vector3.zero));
        Assert.Equal(5, Played(Sound.Instance().impactSounds));
        Assert.Equal(4, Played(Sound.Instance().babySounds));

        // With the player still and the enemy moving at its own HP, the hit costs the enemy all
        // its HP. The enemy survives the call and is gone after the next frame.
        enemy.GetComponent<Rigidbody>().velocity = new Vector3(enemy.HP, 0);
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        enemy.gameObject.SendMessage("OnCollisionEnter", new Collision(player.gameObject, Vector3.zero));
        Assert.False(enemy == null);
        Engine.Frame();
        Assert.True(enemy == null);
    }

    [Fact]
    public void MarksThePlayerOnceTwoSecondsIn()
    {
        ParticleSystem marker = TheParticles.Instance().identifyPlayer;
        // This test has no Begin, so time counts from the load. No marker has been emitted after
        // two seconds, one appears on the next frame, and it never repeats.
        Engine.Run(2);
        Assert.Equal(0, marker.particleCount);
        Engine.Frame();
        Assert.Equal(1, marker.particleCount);
        AssertNear(Player.transform.position - Vector3.forward, marker.transform.position);
        Engine.Run(3);
        Assert.Equal(1, marker.particleCount);
    }

    [Fact]
    public void ScattersInsideTheBoxAwayFromTheOrigin()
    {
        BallGenerator generator = Find<BallGenerator>();
        // The generator is moved before Begin so the spawn uses the new position. The z of 3
        // carries over to every ball.
        generator.transform.position = new Vector3(10, 5, 3);
        Begin();
        Bounds box = generator.GetComponent<BoxCollider2D>().bounds;
        float radius = generator.prefab_ball.GetComponent<SphereCollider>().radius;
        Transform[] balls = Enemies.Select(b => b.transform).ToArray();
        Assert.Equal(generator.ballCount, balls.Length);
        foreach (Transform ball in balls)
        {
            Assert.Same(generator.transform, ball.parent);
            Assert.InRange(ball.position.x, box.min.x, box.min.x + box.size.x);
            Assert.InRange(ball.position.y, box.min.y, box.min.y + box.size.y);
            Assert.Equal(3, ball.position.z);
            // No two balls are closer than two collider radii, so none overlap.
            Assert.All(balls.Where(other => other != ball), other => Assert.True(Vector3.Distance(ball.position, other.position) >= 2 * radius));
        }
    }
}

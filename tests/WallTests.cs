/*
 * Checks blocks and pickups: a Wall's damage and breaking, the WallGenerator's layout and its
 * preview gizmos, the candy and grow pickups, and TNT's blast. Collisions go through Host.Collide
 * with the ball's velocity set beforehand. Gizmo output is read from Gizmos.drawn after clearing
 * it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WallTests : LevelTest
{
    [Fact]
    public void HitsDamageTheBlockThenBreakIt()
    {
        Begin();
        Wall wall = All<Wall>()[0];
        Rigidbody block = wall.GetComponent<Rigidbody>();
        Rigidbody ball = Player.GetComponent<Rigidbody>();
        ParticleSystem effect = TheParticles.Instance().blockBreak;

        // A speed-1 hit leaves CurrentHP at 1, swaps in spriteList[1] and sets drag to 50, but
        // breaks nothing yet.
        ball.velocity = new Vector3(1, 0);
        Host.Collide(Player.gameObject, wall.gameObject);
        Assert.Equal(1, wall.CurrentHP);
        Assert.Same(wall.spriteList[1], wall.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(50, block.drag);
        Assert.Equal(0, Globals.Instance().WallsBroken);

        // A hit at 2.5 breaks the block. It counts a broken wall, plays a break sound and emits 20
        // particles in the block's colour at its position.
        ball.velocity = new Vector3(2.5f, 0);
        Host.Collide(Player.gameObject, wall.gameObject);
        Assert.Equal(1, Globals.Instance().WallsBroken);
        Assert.Equal(1, Played(Sound.Instance().breakSounds));
        Assert.Equal(20, effect.particleCount);
        Assert.Equal(wall.GetComponent<SpriteRenderer>().color, effect.main.startColor);
        AssertNear(wall.transform.position, effect.transform.position);
        Assert.True(wall == null);
    }

    [Theory]
    [InlineData(false, 24)]
    [InlineData(true, 48)]
    public void LaysBlocksOverTheBoxAsThePreviewDraws(bool fill, int count)
    {
        WallGenerator generator = Find<WallGenerator>();
        generator.fill = fill;
        Begin();
        Wall[] blocks = All<Wall>();
        Assert.Equal(count, blocks.Length);
        Assert.Equal(8, blocks.Select(b => b.transform.position.x).Distinct().Count());
        Assert.Equal(6, blocks.Select(b => b.transform.position.y).Distinct().Count());
        Assert.All(blocks, b => Assert.Same(generator.transform, b.transform.parent));
        Assert.All(blocks, b => Assert.Equal(generator.HP, b.CurrentHP));

        Gizmos.drawn.Clear();
        generator.gameObject.SendMessage("OnDrawGizmos");
        // Positions and gizmo centres are compared as sorted strings, so the drawing order doesn't
        // matter.
        Assert.Equal(blocks.Select(b => b.transform.position.ToString()).OrderBy(p => p), Gizmos.drawn.Select(d => d.center.ToString()).OrderBy(p => p));

        // Destroying a block sets triggered only after the frame in which the destroy takes
        // effect.
        Assert.False(generator.triggered);
        Object.Destroy(blocks[0].gameObject);
        Engine.Frame();
        Assert.True(generator.triggered);
    }

    [Fact]
    public void PickupsActOnTheHitterThenGo()
    {
        Begin();
        Rigidbody ball = Player.GetComponent<Rigidbody>();
        item_candy candy = Find<item_candy>();
        item_grow grow = Find<item_grow>();
        // Candy doubles the hitter's velocity, from (1, 2) to (2, 4). Grow sets its scale to (2,
        // 2, 2). Both pickups are then removed.
        ball.velocity = new Vector3(1, 2);
        Host.Collide(Player.gameObject, candy.gameObject);
        AssertNear(new Vector3(2, 4), ball.velocity);
        Host.Collide(Player.gameObject, grow.gameObject);
        AssertNear(new Vector3(2, 2, 2), Player.transform.localScale);
        Assert.True(candy == null && grow == null);
    }

    [Fact]
    public void TntPushesBallsAndBreaksBlocksWithinItsRadius()
    {
        Begin();
        item_tnt tnt = Find<item_tnt>();
        Vector3 at = tnt.transform.position;
        Gizmos.drawn.Clear();
        tnt.gameObject.SendMessage("OnDrawGizmosSelected");
        // The selection gizmo is a single cube centred on the TNT whose side is twice blastRadius.
        Assert.Equal(new Bounds(at, Vector3.one * (2 * tnt.blastRadius)), Gizmos.drawn.Single());

        BallControl enemy = Enemies[0];
        enemy.transform.position = at + new Vector3(0, 1);
        Wall[] blocks = All<Wall>().OrderBy(w => (w.transform.position - at).sqrMagnitude).ToArray();
        Host.Collide(Player.gameObject, tnt.gameObject);
        // The enemy sits 1 unit straight above, so its push is blastPower scaled by 1 - 1/radius²,
        // straight up. A radius of 2, for example, gives 0.75 of blastPower.
        float power = tnt.blastPower * (1 - 1 / (tnt.blastRadius * tnt.blastRadius));
        AssertNear(new Vector3(0, power), enemy.GetComponent<Rigidbody>().velocity);
        AssertNear(Vector3.zero, Player.GetComponent<Rigidbody>().velocity);
        // The nearest block is broken, the farthest keeps full HP, and the player is left at rest.
        Assert.True(blocks[0] == null);
        Assert.Equal(blocks.Last().HP, blocks.Last().CurrentHP);
        Assert.True(tnt == null);
    }
}

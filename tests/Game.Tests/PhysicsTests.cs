// Balls move and hit things: in the built game scene a ball given a velocity flies,
// bounces off the walls and the blocks, hits a block once a contact, passes through the trigger
// items and lands on the floor; the aim line's cap sits where the aim meets a wall.
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    static BallManager balls => Singleton<BallManager>.Instance;

    static void Classic()
    {
        TestHost.Start();
        TestHost.GoClassic();
    }

    /// <summary>The first ball in play at a world position with a velocity.</summary>
    static Ball Launch(Vector2 world, Vector2 velocity, int power = 1)
    {
        Ball b = balls.balls[0];
        b.transform.position = world;
        b.ownCollider.isTrigger = false;
        b.isRunning = true;
        b.power = power;
        b.ownBody.velocity = velocity;
        balls.ballCountInField = 1;
        return b;
    }

    static T Cell<T>() where T : MapHolder
    {
        foreach (MapHolder h in Singleton<BlockManager>.Instance.blockMap)
            if (h is T t && h.gameObject.activeInHierarchy) return t;
        return null;
    }

    [Fact]
    public void ABallFliesBouncesOffTheWallAndLandsOnTheFloor()
    {
        Classic();
        Ball b = Launch(new Vector2(0, -3.5f), new Vector2(8, -1));
        float maxX = 0;
        bool turned = false;
        for (int i = 0; i < 120 && b.isRunning; i++)
        {
            TestHost.Frames(1);
            maxX = Mathf.Max(maxX, b.transform.position.x);
            turned |= b.ownBody.velocity.x < 0;
        }
        // The right wall's inner face is at x 3.6; the ball's radius is 0.1.
        Assert.True(turned, "bounced off the right wall");
        Assert.InRange(maxX, 3.3f, 3.51f);
        // CatchGrass called DownTrigger: the ball lies on the floor line, a trigger at rest,
        // and it set the next launch point.
        Assert.False(b.isRunning);
        Assert.True(b.ownCollider.isTrigger);
        Assert.Equal(0f, b.transform.localPosition.y);
        Assert.Equal(Vector2.zero, b.ownBody.velocity);
        Assert.Equal(0, balls.ballCountInField);
        Assert.InRange(b.transform.localPosition.x, 60f, 160f);
        Assert.Equal(b.transform.localPosition.x, balls.launchPoint.localPosition.x);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ABallHitsABlockOnceAContactAndBouncesOffIt()
    {
        Classic();
        BlockHolder h = Cell<BlockHolder>();
        h.HP = h.maxHP = 10;
        Vector3 at = h.block.transform.position;
        Ball b = Launch(new Vector2(at.x, at.y - 1.5f), new Vector2(0, 8), 3);
        for (int i = 0; i < 30 && b.ownBody.velocity.y > 0; i++) TestHost.Frames(1);
        Assert.True(b.ownBody.velocity.y < 0, "bounced down off the block");
        Assert.Equal(7, h.HP);
        for (int i = 0; i < 120 && b.isRunning; i++) TestHost.Frames(1);
        Assert.False(b.isRunning);
        Assert.Equal(7, h.HP);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ABallPassesThroughATriggerItem()
    {
        Classic();
        BallAdder adder = Cell<BallAdder>();
        Vector3 at = adder.transform.position;
        Ball b = Launch(new Vector2(at.x, at.y - 1.5f), new Vector2(0, 8));
        int before = balls.ballIngre;
        for (int i = 0; i < 30 && adder.gameObject.activeSelf; i++) TestHost.Frames(1);
        // The adder took the ball (one more next turn) and the ball went on upward.
        Assert.False(adder.gameObject.activeSelf);
        Assert.Equal(before + 1, balls.ballIngre);
        Assert.Equal(new Vector2(0, 8), b.ownBody.velocity);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>The aim line as BallManager.Aim draws it: at the launch point, turned to the shot.</summary>
    static Transform Aim(Vector2 shot)
    {
        ArrowLiner liner = balls.arrowLiner;
        liner.gameObject.SetActive(true);
        liner.transform.localPosition = new Vector3(balls.BallStartX, 0);
        balls.nowAngle = Mathf.Atan2(-shot.x, shot.y) * Mathf.Rad2Deg;
        liner.transform.localEulerAngles = new Vector3(0, 0, balls.nowAngle);
        liner.MakeLine(-shot);
        return liner.transform.Find("Cap");
    }

    [Fact]
    public void TheAimLinesCapSitsWhereTheAimMeetsAWall()
    {
        Classic();
        float y0 = balls.transform.position.y, r = 0.002f * GlobalDefines.g_BallScale * balls.ballSize;

        // Up and right at 45 degrees: the cast circle meets the right wall (inner face x 3.6).
        Transform cap = Aim(new Vector2(1, 1).normalized);
        Assert.Equal(3.6f - r, cap.position.x, 3);
        Assert.Equal(y0 + 3.6f - r, cap.position.y, 3);
        // The bounce line turns off the left-facing normal: twice the 45 degrees off straight down.
        Assert.Equal(90f, balls.arrowLiner.subLine.transform.localEulerAngles.z, 2);

        // Straight up: the blocks are not on the wall layer, so the cap is under the top wall (4.45).
        cap = Aim(Vector2.up);
        Assert.Equal(0f, cap.position.x, 3);
        Assert.Equal(4.45f - r, cap.position.y, 3);
        Assert.Empty(EngineHost.Exceptions);
    }
}

// GameScene_stage: the game core's parts: the ball manager's ball prefabs (one for each
// Ball.g_BallKind) and launch point, and the stage clear popup's labels, stars and buttons.
using UnityEngine;

public static partial class Scenes
{
    static void CoreParts(BallManager balls, PopupParent popPa)
    {
        balls.ballSamples = new GameObject[(int)Ball.g_BallKind.END];
        balls.ballSamples[(int)Ball.g_BallKind.BASE] = BallSample<Ball>("Ball");
        balls.ballSamples[(int)Ball.g_BallKind.COPY] = BallSample<CopyBall>("CopyBall");
        balls.ballSamples[(int)Ball.g_BallKind.BOUNCE] = BallSample<BounceBall>("BounceBall");
        balls.ballSamples[(int)Ball.g_BallKind.BOUNCY_COPY] = BallSample<BounceCopyBall>("BounceCopyBall");
        balls.launchPoint = Make("LaunchPoint", balls.transform).transform;
        balls.arrowLiner.gameObject.SetActive(false);

        StageClearUI clear = popPa.m_StageClearPopup.GetComponent<StageClearUI>();
        Transform c = clear.transform;
        clear.titleLabel = Label("Title", c, "", 0, 300);
        clear.moneyLabel = Label("Money", c, "", 0, 80);
        clear.stars = new GameObject[3];
        for (int i = 0; i < 3; i++) clear.stars[i] = Label("Star" + (i + 1), c, "*", (i - 1) * 120, 180).gameObject;
        clear.nextButton = Label("NextButton", c, "Next", 200, -200).gameObject;
        Label("ReplayButton", c, "Replay", 0, -200);
        Label("HomeButton", c, "Home", -200, -200);
    }

    /// <summary>A ball: tagged and layered "Ball", a body without gravity, a circle of diameter 1
    /// (BallManager scales it to the ball's size in pixels), its bounce sign and, for the bouncy
    /// kinds, its shield.</summary>
    static GameObject BallSample<T>(string name) where T : Ball
    {
        GameObject go = Make(name);
        go.tag = "Ball";
        go.layer = LayerMask.NameToLayer("Ball");
        go.AddComponent<SpriteRenderer>().sprite = Art("ball");
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        T ball = go.AddComponent<T>();
        ball.bounceSignObject = Hidden("BounceSign", go.transform);
        SpriteRenderer shield = typeof(T) == typeof(BounceBall) || typeof(T) == typeof(BounceCopyBall) ? Renderer("Shield", go.transform, "ball_shield") : null;
        if (ball is BounceBall b) b.shield = shield;
        if (ball is BounceCopyBall bc) bc.shield = shield;
        return Prefab(go);
    }
}

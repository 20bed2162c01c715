// Backgrounds, sound switches, effects, tracking and the editor tools in the scenes;
// effects of ten frames or more, per-frame delays and restarts.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectTests
{
    [Fact]
    public void TheSparkleCountsItsFramesFromTheAtlasAndStepsThroughThem()
    {
        TestHost.Start();
        UISprite sprite = GameObject.Find("Sparkle").GetComponent<UISprite>();
        // sparkle1..4 count; the bare "sparkle" (no number) does not.
        Assert.Equal(4, sprite.GetComponent<ImageRotationEffect>().SpriteCount);
        // 0.1 s a step (6 frames); a name after the first stays two steps, as the loop steps on
        // only when the number it shows again is the one shown last; then the image hides for the
        // 1.5 s cycle pause.
        Assert.Equal(new[] { "sparkle1 6", "sparkle2 12", "sparkle3 12", "sparkle4 12", "- 90", "sparkle1 12" }, Runs(sprite, 160).GetRange(0, 6));
    }

    /// <summary>What the sprite shows frame by frame ("-" hidden), as "name frames" runs.</summary>
    static List<string> Runs(UISprite sprite, int frames)
    {
        var runs = new List<string>();
        string last = null;
        for (int i = 0; i < frames; i++)
        {
            string now = sprite.enabled ? sprite.spriteName : "-";
            if (now == last) runs[runs.Count - 1] = now + " " + (int.Parse(runs[runs.Count - 1].Split(' ')[1]) + 1);
            else runs.Add(now + " 1");
            last = now;
            TestHost.Frames(1);
        }
        return runs;
    }

    /// <summary>An effect of type T on a new sprite showing fx1, over an atlas of fx1 to fx{frames},
    /// 0.1 s a step; it starts when its object goes live.</summary>
    static T Fx<T>(int frames, bool loop, params float[] delays) where T : MonoBehaviour
    {
        UIAtlas atlas = new GameObject("FxAtlas").AddComponent<UIAtlas>();
        for (int i = 1; i <= frames; i++) atlas.spriteList.Add(new UISpriteData { name = "fx" + i });
        GameObject go = new GameObject("Fx");
        go.SetActive(false);
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.spriteName = "fx1";
        T effect = go.AddComponent<T>();
        Scenes.Set(effect, "m_effectImage", sprite);
        Scenes.Set(effect, "m_atlas", atlas);
        Scenes.Set(effect, "Loop", loop);
        Scenes.Set(effect, "AutoStart", !(effect is CustomRotationEffect)); // that one starts on enable
        if (delays.Length > 0) Scenes.Set(effect, "m_CustomDelayList", new List<float>(delays));
        go.SetActive(true);
        return effect;
    }

    [Fact]
    public void ALoopOfTwelveFramesStepsPastTheTenth()
    {
        TestHost.Start();
        ImageRotationEffect noDelay = Fx<ImageRotationEffect>(12, true);
        noDelay.NoDelay = true;
        var loops = new MonoBehaviour[] { Fx<ImageRotationEffect>(12, true), Fx<CollectionRotateEffect>(12, true), Fx<CustomRotationEffect>(12, true, 0.1f), noDelay };
        var shown = new HashSet<string>[] { new(), new(), new(), new() };
        for (int f = 0; f < 200; f++)
        {
            for (int i = 0; i < loops.Length; i++) shown[i].Add(loops[i].GetComponent<UISprite>().spriteName);
            TestHost.Frames(1);
        }
        Assert.All(shown, names => Assert.Contains("fx12", names));
    }

    [Fact]
    public void TheCustomEffectTakesItsOwnDelaysAndARestartedEffectIsSeen()
    {
        TestHost.Start();
        // The loop takes the list's delays in turn (0.1 s, 0.5 s), a step at a time.
        UISprite loop = Fx<CustomRotationEffect>(3, true, 0.1f, 0.5f).GetComponent<UISprite>();
        Assert.Equal(new[] { "fx1 6", "fx2 36", "fx3 36", "- 90" }, Runs(loop, 170).GetRange(0, 4));

        // Once: frame N waits the list's Nth delay, then the image hides; enabled again, it plays again.
        UISprite once = Fx<CustomRotationEffect>(3, false, 0.1f, 0.5f, 0.2f).GetComponent<UISprite>();
        Assert.Equal(new[] { "fx1 6", "fx2 30", "fx3 12", "- 10" }, Runs(once, 58));
        once.gameObject.SetActive(false);
        once.gameObject.SetActive(true);
        Assert.Equal(new[] { "fx1 6", "fx2 30", "fx3 12", "- 10" }, Runs(once, 58));

        // A finished effect started again is seen.
        CollectionRotateEffect shine = Fx<CollectionRotateEffect>(2, false);
        TestHost.Frames(20);
        Assert.False(shine.GetComponent<UISprite>().enabled);
        shine.EffectStart();
        Assert.Equal(new[] { "fx1 6", "fx2 6", "- 8" }, Runs(shine.GetComponent<UISprite>(), 20));
    }

    [Fact]
    public void TheBgmOptionStopsAndRestartsTheMusicSources()
    {
        TestHost.Start();
        AudioSource menu = GameObject.Find("MainBGUI").GetComponent<AudioSource>();
        AudioSource music = GameObject.Find("BGMPlayer").GetComponent<BGMPlayer>().m_target;
        SwitchBgm(false, menu, music);
        SwitchBgm(true, menu, music);

        TestHost.GoClassic();
        AudioSource game = GameObject.Find("BGCollecter").GetComponent<AudioSource>();
        SwitchBgm(false, game);
        SwitchBgm(true, game);
    }

    /// <summary>Sets OPTION_BGM, runs a frame: each source is then enabled and playing, or neither.</summary>
    static void SwitchBgm(bool on, params AudioSource[] sources)
    {
        STD.I.OPTION_BGM = on;
        TestHost.Frames(1);
        foreach (AudioSource s in sources) Assert.Equal((on, on), (s.enabled, s.isPlaying));
    }

    [Fact]
    public void ATallScreenGetsBackgroundCopiesAndAWiderCamera()
    {
        TestHost.Start();
        TestHost.GoClassic();
        HighDupler high = Object.FindObjectOfType<HighDupler>();
        high.ScreenWidget.height = 2000;
        typeof(HighDupler).GetField("once", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(high, false);
        TestHost.Frames(1);
        Assert.Equal(3, high.transform.childCount);
        Assert.Equal(2000 / 1280f * 5, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void TrackingSoundSwitchLogoAndTheEditorTools()
    {
        TestHost.Start();
        TestHost.Tap("ClassicButton", "AddTrackingValue");
        Assert.Contains("LogAdd 클래식_시작_클릭 1", Net_ST.I.Logs);
        Assert.True(GameObject.Find("Logo_Other") != null && GameObject.Find("Logo_KR") == null);
        TestHost.Frames(1);
        Assert.Matches(@"UI Root/HeartWait/Label: [0-5]:[0-5][0-9]", TestHost.Show());

        STD.I.OPTION_FX = false;
        GameObject classic = GameObject.Find("ClassicButton");
        classic.SetActive(false);
        classic.SetActive(true);
        Assert.Equal(0f, classic.GetComponent<UIPlaySound>().volume);

        UIModifier modifier = Object.FindObjectOfType<UIModifier>();
        modifier.DoYourJob();
        UILabel nick = modifier.transform.Find("Nick").GetComponent<UILabel>();
        Assert.Equal(36, nick.fontSize);
        Assert.Same(modifier.gameObject, nick.anchorTarget);

        UIModifier_cat cat = Object.FindObjectOfType<UIModifier_cat>();
        cat.DoYourJob();
        UISprite back = cat.transform.GetChild(0).GetComponent<UISprite>();
        Assert.Equal("cat_back", back.spriteName);
        Assert.Same(cat.atlasName, back.atlas);
        Assert.Null(cat.GetComponent<UISprite>().atlas);
    }
}

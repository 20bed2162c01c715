// Backgrounds, sound switches, effects, tracking and the editor tools in the scenes (issue 14).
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
        var runs = new List<string>();
        string last = null;
        for (int i = 0; i < 160; i++)
        {
            string now = sprite.enabled ? sprite.spriteName : "-";
            if (now == last) runs[runs.Count - 1] = now + " " + (int.Parse(runs[runs.Count - 1].Split(' ')[1]) + 1);
            else runs.Add(now + " 1");
            last = now;
            TestHost.Frames(1);
        }
        // 0.1 s a step (6 frames); a name after the first stays two steps, as the loop's repeat
        // check reads only the last digit; then the image hides for the 1.5 s cycle pause.
        Assert.Equal(new[] { "sparkle1 6", "sparkle2 12", "sparkle3 12", "sparkle4 12", "- 90", "sparkle1 12" }, runs.GetRange(0, 6));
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

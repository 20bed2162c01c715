// The ad airship: it comes after the ready time of play, and tapping it pays 20 gems
// once, counted up on StarUI.
using UnityEngine;
using Xunit;

public class AirshipTests
{
    [Fact]
    public void TheAirshipComesAfterTheReadyTimeAndPaysTwentyOnce()
    {
        TestHost.Start();
        TestHost.GoClassic();
        PopupParent popPa = Object.FindObjectOfType<PopupParent>();
        Singleton<PersonalADManager>.Instance.TimeForAirship = GlobalDefines.g_AdAirshipReadyTime - 0.5f;
        TestHost.Frames(20);
        Assert.True(popPa.airship == null);
        TestHost.Frames(20);
        Assert.True(popPa.airship != null);
        Assert.Same(popPa.transform, popPa.airship.transform.parent);

        TestHost.Tap("AdAirship", "ShowAd");
        TestHost.Tap("AdAirship", "ShowAd");
        TestHost.Frames(60);
        Assert.Contains("StarUI/Label: 300", TestHost.Show());
        TestHost.Frames(120);
        Assert.Equal(320, Net_ST.I.INVEN_GEM);
        Assert.Contains("StarUI/Label: 320", TestHost.Show());
        Assert.Equal(0f, Singleton<PersonalADManager>.Instance.TimeForAirship, 1);
        Assert.Equal(1, TrackingDataReport.InGameAirshipAd);

        // It flies off and is gone; the clock starts again.
        TestHost.Frames(120);
        Assert.True(popPa.airship == null);
        Assert.Equal(320, Net_ST.I.INVEN_GEM);
    }
}

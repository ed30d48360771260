using Xunit;

public class SplashTests : GameTest
{
    [Fact]
    public void FirstStartOfflineReachesMenuWithDefaultAdsAndSecondStartIsNotFirst()
    {
        Do("run 1");
        Assert.Equal(1, UnityEngine.Host.sceneIndex);
        Assert.True(Logged("Ads: banner load banner-default"));
        Assert.True(Logged("Ads: interstitial load interstitial-default"));
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("TheFirstPlayGame"));
        Assert.True(AllInOne.Instance.isTheFirstPlayGame);

        Restart();
        Do("run 1");
        Assert.False(AllInOne.Instance.isTheFirstPlayGame);
    }
}

/*
 * Follows the Menu scene on to Loading and Main: clicking the banner prints the URL it opens and
 * its close button leads on, while without BannerManager a fallback timer moves on.
 */
using UnityEngine;
using Xunit;

namespace PixelGTA.Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void BannerShowsOpensItsUrlAndCloseGoesOnToLoadingThenMain()
        {
            Host.LoadScene("Menu");
            Host.Run(0.1f);
            Assert.Contains("open URL https://", Play("click Banner"));
            Play("click CloseButton", "wait 0.6");
            Assert.Equal("Loading", Application.loadedLevelName);
            Play("wait 1");
            Assert.Equal("Main", Application.loadedLevelName);
        }

        [Fact]
        public void WithoutBannerManagerTheMenuGoesOnAfterFifteenSeconds()
        {
            Host.LoadScene("Menu");
            // With BannerManager gone only the timer is left, which must not fire by 14.5 seconds
            // but must by 16.
            Object.Destroy(Find("BannerManager"));
            Play("wait 14.5");
            Assert.Equal("Menu", Application.loadedLevelName);
            Play("wait 1.5");
            Assert.Equal("Loading", Application.loadedLevelName);
        }
    }
}

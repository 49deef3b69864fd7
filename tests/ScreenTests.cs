/*
 * Drives the splash, splash ad, main menu and options screens through typed commands, then checks
 * which scene is loaded, what the labels read and what the console prints. The base class resets
 * everything per test, so a pref such as NoAds only carries through the later commands of the same
 * test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : HostTest
{
    /// <summary>
    /// Reads the UI Text on the object of that name in the loaded scene.
    /// </summary>
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void TheSplashOpensItsAdAfterThreeSecondsOrSkipsItWithNoAds()
    {
        // Checks the timing edge: at 2.8 seconds the splash is still up, and 0.2 more reaches
        // three seconds, when it switches to the ad.
        Run("load Splash", "wait 2.8");
        Assert.Equal("Splash", Application.loadedLevelName);
        Run("wait 0.2");
        Assert.Equal("Splash Ad", Application.loadedLevelName);
        PlayerPrefs.SetInt("NoAds", 1);
        Run("load Splash");
        // With NoAds set and no ad scenes to pick from, the same three-second wait leads to the
        // main menu instead.
        GameObject.Find("Splash Screen").GetComponent<SplashScreenScript>().AdScenes = new string[0];
        Run("wait 3");
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheSplashAdOpensTheStoreLinkOnATapOrGoesOnAfterFiveSeconds()
    {
        // Each store value must print its own link on a tap, and the tap also moves on to the main
        // menu.
        foreach ((Store store, string url) in new[] { (Store.Google, "YOUR_GOOGLE_PLAY_URL"), (Store.Amazon, "YOUR_AMAZON_URL"), (Store.IOS, "YOUR_IOS_URL") })
        {
            Run("load Splash Ad");
            GameObject.Find("Splash Ad").GetComponent<SplashAd>().ActiveStore = store;
            Run("tap");
            Assert.Contains("Open URL: " + url, this.Output.ToString());
            Assert.Equal("Main Menu", Application.loadedLevelName);
        }
        // Without a tap the ad stays until five seconds: 4.8 keeps it, and 0.2 more leaves it.
        Run("load Splash Ad", "wait 4.8");
        Assert.Equal("Splash Ad", Application.loadedLevelName);
        Run("wait 0.2");
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheMenuOpensItsScenesAndHidesRemoveAdsWithNoAds()
    {
        Run("load Main Menu", "play");
        Assert.Equal("Game", Application.loadedLevelName);
        Run("load Main Menu", "options");
        Assert.Equal("Options", Application.loadedLevelName);
        PlayerPrefs.SetInt("NoAds", 1);
        // With NoAds set the button is gone, so the host reports the command as unknown rather
        // than running it.
        Run("load Main Menu", "removeads");
        Assert.Null(GameObject.Find("Button Remove Ads"));
        Assert.Contains("No such command here: removeads", this.Output.ToString());
    }

    [Fact]
    public void TheTopScoreIsZeroAtFirstThenTheBestScore()
    {
        Run("load Main Menu");
        Assert.Equal("Top Score:\n0", TextOf("Label Top Score"));
        Run("load Game", "wait 0.5");
        // After three gems have landed the score is 3, which the menu then shows as the top score.
        Land('A');
        Land('A');
        Land('A');
        Run("load Main Menu");
        Assert.Equal("Top Score:\n3", TextOf("Label Top Score"));
    }

    [Fact]
    public void OptionsSwitchTheGemsAndTheAudioOfTheNextGameBothWays()
    {
        Run("load Options");
        Assert.Equal(("Alternative Gems: OFF", "Audio: ON"), (TextOf("Label Alternative Gems"), TextOf("Label Audio")));
        // Each command flips its option once, so gems go from OFF to ON and audio from ON to OFF.
        Run("gems", "audio");
        Assert.Equal(("Alternative Gems: ON", "Audio: OFF"), (TextOf("Label Alternative Gems"), TextOf("Label Audio")));
        Run("esc");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        // The move in a new game must show alternative sprites in the preview and play no move
        // sound while audio is off.
        Run("load Game", "wait 0.5", "a");
        Assert.StartsWith("Alternative ", GameObject.Find("Preview 1").GetComponent<Image>().sprite.name);
        Assert.DoesNotContain("Sound - Move", this.Output.ToString());
        // Turning audio back on shows the switch works both ways and that the options persist:
        // AltGems stays 1 while MuteAudio returns to 0.
        Run("load Options", "audio", "load Game", "wait 0.5", "a");
        Assert.Equal(1, PlayerPrefs.GetInt("AltGems"));
        Assert.Equal(0, PlayerPrefs.GetInt("MuteAudio"));
        Assert.Contains("Sound: Sound - Move", this.Output.ToString());
    }
}

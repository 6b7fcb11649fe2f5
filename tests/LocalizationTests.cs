/*
 * Checks that GetText gives English by default, gives French once the saved language changes and
 * Synchronize runs, and wraps an unknown key in # signs.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests
{
    [Fact]
    public void TextsFollowTheSavedLanguage()
    {
        Host.Reset();

        Assert.Equal("Tap to play", Localization.GetText("ui.homeTapToPlay"));

        PlayerPrefs.SetString("ppKeyLanguage", "French");
        Localization.Synchronize();
        Assert.Equal("Touchez pour jouer", Localization.GetText("ui.homeTapToPlay"));
        Assert.Equal("#ui.unknown#", Localization.GetText("ui.unknown"));
    }
}

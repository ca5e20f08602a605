/*
 * Checks start-up from a fresh Launch: the loading slider's progress and the switch to the menu,
 * PlayerPrefs, Storage and ItemsManager upgrades surviving a quit and a second Launch, and the
 * version written when focus is lost.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoadingBarFillsThenTheMenuOpens()
    {
        Launch();
        Run("wait 1");
        Assert.Equal("Loading", Scene);
        // One second in, the slider must lie between 25 and 40; 2.1 more seconds, 3.1 in all, must
        // reach the menu scene.
        Assert.InRange(Find("LoadingSlider").GetComponent<Slider>().value, 25f, 40f);
        Run("wait 2.1");
        Assert.Equal("[3]MainScene", Scene);
        Assert.NotNull(Find("Main_Panel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void InvitationIsSeededOnFirstLaunchAndReadBackLater()
    {
        Launch();
        Assert.Equal(1, PlayerPrefs.GetInt("invitation"));
        // Zeroing the key before quitting shows the relaunch reads it back: Invitation stays
        // false, while seeding it again would restore 1.
        PlayerPrefs.SetInt("invitation", 0);
        Run("quit");
        Launch();
        Assert.False(GlobalVariables.Invitation);
    }

    [Fact]
    public void StorageValuePersistsAcrossLaunches()
    {
        Launch();
        Storage.SetInt("rd", 4);
        Storage.SetString("cv", "1.2");
        Run("quit");
        Launch();
        Assert.Equal(4, Storage.GetInt("rd"));
        Assert.Equal("1.2", Storage.GetString("cv"));
    }

    [Fact]
    public void SavedUpgradesAreReadBackOnTheNextLaunch()
    {
        Launch();
        UniArmy.ItemsManager.upgrades["Weapons_0"] = 2f;
        UniArmy.ItemsManager.upgrades["Helmets_0"] = 3f;
        UniArmy.ItemsManager.Save();
        Run("quit");
        Launch();
        Assert.Equal(2f, UniArmy.ItemsManager.upgrades["Weapons_0"]);
        Assert.Equal(3f, UniArmy.ItemsManager.upgrades["Helmets_0"]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LeavingTheAppRecordsTheVersionPlayed()
    {
        Launch();
        Run("wait 1");
        // Neither the launch nor a second of play writes cv; losing focus writes it, and it then
        // equals Application.version.
        Assert.False(Storage.HasKey("cv"));
        Run("focus off");
        Assert.Equal(Application.version, Storage.GetString("cv"));
    }
}

/*
 * Tests the surface menu scene from the outside, through the GameTest helpers. Each test loads the
 * menu with Menu() and drives it with clicks, button presses, held axes or direct calls on
 * SurfaceButtons. It then advances frames and checks the open menus, toggles, saved prefs, log
 * lines and the loaded level. Calling Menu() again inside a test loads a fresh start, which shows
 * what the next start reads back. Tests that change static fields on SurfaceButtons or
 * MarketplaceScript put them back in finally blocks so the change does not carry into later tests.
 */
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Returns the names of the menus instantiated under menusWrapper, in child order. An empty
    /// array means every tab's menu is closed, which is how the tests check that a menu has
    /// finished closing.
    /// </summary>
    static string[] Menus(SurfaceButtons sb)
    {
        List<string> names = new List<string>();
        foreach (Transform menu in sb.menusWrapper.transform) names.Add(menu.name);
        return names.ToArray();
    }

    [Fact]
    public void TitleShowsOnFirstLaunchOnlyAndItsClickLogsInToTheStoreASecondLater()
    {
        SurfaceButtons sb = Menu();
        Click("1 Title Screen(Clone)");
        // Thirty frames are not enough for the store login line to appear, but seventy frames in
        // all are. This bounds the login delay between those two frame counts.
        Host.Frames(30);
        Assert.Null(Named("1 Title Screen(Clone)"));
        Assert.DoesNotContain("Store unavailable: Steam is not running", Host.Log);
        Host.Frames(40);
        Assert.Contains("Store unavailable: Steam is not running", Host.Log);
        // The buy-more prompt and toggle stay off because the store reported itself unavailable.
        Assert.False(sb.buyMore_imagePrompt.activeSelf);
        Assert.False(sb.buyMore_toggle.interactable);

        // A second load inside the same test no longer shows the title screen.
        Menu();
        Assert.Null(Named("1 Title Screen(Clone)"));
    }

    [Fact]
    public void PlanetToggleSavesThePlanetSwapsTheSurfaceClosesTheMenuAndIsSelectedOnTheNextStart()
    {
        UtilityManager.RegisterPurchase("ShopItem.Map.CalypsoMap");
        SurfaceButtons sb = Menu();
        // raised starts at Centauri, so the assertion below can only pass if the event fired with
        // the new planet.
        PlanetChoices raised = PlanetChoices.AlphaCentauri;
        SurfaceButtons.PlanetChange heard = p => raised = p;
        SurfaceButtons.OnPlanetChange += heard;
        Click("Story");
        Host.Frame();
        Click("Calypso");
        Host.Frames(40);
        // Unsubscribes before asserting so the static event does not keep this lambda alive after
        // the test.
        SurfaceButtons.OnPlanetChange -= heard;

        Assert.Equal(PlanetChoices.AlphaCalypso, raised);
        // Calypso is index 1, the same value the arcade test writes to CurrentlySelectedPlanet to
        // get AlphaCalypsoDive.
        Assert.Equal(1, SurfaceButtons.GetCurrentPlanet());
        Assert.Equal("Calypso(Clone)", Assert.Single(sb.surfaceWrapper.Cast()).name);
        Assert.True(sb.calypsoButtonHighlight.activeSelf);
        Assert.False(sb.centauriButtonHighlight.activeSelf);
        Assert.Equal("Calypso Planet", sb.storyTabImage.sprite.name);
        Assert.Equal("Calypso Planet", sb.arcadeTabImage.sprite.name);
        Assert.Contains("Master Story Menu - Centauri CONSOLE(Clone): Slider", Host.Log);
        Assert.Empty(Menus(sb));

        // A fresh start reads the saved planet back and turns on its toggle.
        Assert.True(Menu().toggleCalypso.isOn);
    }

    [Fact]
    public void TabOpensItsMenuAndPressingItAgainCancelOrAnotherTabClosesIt()
    {
        SurfaceButtons sb = Menu();
        Click("Stash");
        Host.Frame();
        Assert.Equal(new[] { "Master Stash Menu CONSOLE(Clone)" }, Menus(sb));
        Click("Stash");
        // Opening a menu shows it after one frame, but closing one needs time, so closes are
        // checked after forty frames.
        Host.Frames(40);
        Assert.Empty(Menus(sb));

        Click("Prefs");
        Host.Frames(2);
        Host.Press("Cancel");
        Host.Frames(40);
        Assert.Empty(Menus(sb));
        // Cancel also turns off the tab's own toggle, not only the menu.
        Assert.False(sb.toggleMenuMid_prefs.isOn);

        Click("Shop");
        Host.Frame();
        Click("Stash");
        Host.Frames(40);
        // Choosing another tab replaces the open menu, leaving only the newest one under the
        // wrapper.
        Assert.Equal(new[] { "Master Stash Menu CONSOLE(Clone)" }, Menus(sb));

        // With nothing selected, Cancel still closes the open menu.
        EventSystem.current.SetSelectedGameObject(null);
        Host.Press("Cancel");
        Host.Frames(40);
        Assert.Empty(Menus(sb));

        // Only the new menu's input loop runs, so a Submit loads the first dive ever once: the tutorial.
        Click("Arcade");
        Host.Frame();
        Click("Story");
        Host.Frame();
        // Disabling the Lock2 image is what lets Submit start mission 2. The Story test shows
        // Submit does nothing while the image is on.
        Named("Lock2").GetComponent<Image>().enabled = false;
        EventSystem.current.SetSelectedGameObject(Named("Mission2"));
        Host.Press("Submit");
        Host.Frame();
        Assert.Equal("TutorialScene", Host.Level);
    }

    [Fact]
    public void DiveOnThePlanetsFirstMissionShowsTheComicThenTheFirstDiveEverLoadsTheTutorial()
    {
        Menu();
        Click("Story");
        Host.Frame();
        Assert.Equal("MissionCentauri1", UIStoryOption.GetCurrentMission());
        Assert.Equal("MissionCentauri1", Named("MissionText").GetComponent<Text>().text);
        // The comic panel appears at once on the click. After 290 frames the menu scene is still
        // loaded, and twenty frames later the tutorial loads, since no TutorialSeen pref exists.
        Click("Dive");
        Assert.NotNull(Named("Level1 Dive Panel - Centauri(Clone)"));
        Host.Frames(290);
        Assert.Equal(Scenes.Menu, Host.Level);
        Host.Frames(20);
        Assert.Equal("TutorialScene", Host.Level);
    }

    [Fact]
    public void Story_AfterAContinueTheNextMissionIsSelectedAndSubmitDivesAtOnceOnlyWhenItIsUnlocked()
    {
        // Continue with continuedMission set to Centauri1 makes the menu open on the following
        // mission. TutorialSeen lets the final Submit load the mission itself rather than the
        // tutorial.
        PlayerPrefs.SetInt("Continue", 1);
        PlayerPrefs.SetInt("TutorialSeen", 1);
        SurfaceButtons.continuedMission = MissionName.MissionCentauri1;
        try
        {
            Menu();
            Host.Frames(2);
            Assert.Equal("MissionCentauri2", UIStoryOption.GetCurrentMission());
            // Mission 2 is still locked, so Dive is not interactable and the Submit below leaves
            // the menu scene loaded.
            Assert.False(Named("Dive").GetComponent<Button>().interactable);
            Host.Press("Submit");
            Host.Frames(2);
            Assert.Equal(Scenes.Menu, Host.Level);
            // Runs a Submit with nothing selected, which must not throw. The selection is then
            // restored so the last Submit acts on the mission again.
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            EventSystem.current.SetSelectedGameObject(null);
            Host.Press("Submit");
            Host.Frame();
            EventSystem.current.SetSelectedGameObject(selected);

            Named("Lock2").GetComponent<Image>().enabled = false;
            Host.Press("Submit");
            Host.Frame();
            Assert.Equal("MissionCentauri2", Host.Level);
        }
        finally
        {
            // Puts the static back so later tests start with no continued mission.
            SurfaceButtons.continuedMission = MissionName.NULL;
        }
    }

    [Fact]
    public void ArcadeDiveLoadsTheSelectedPlanetsEndlessDive()
    {
        PlayerPrefs.SetInt("CurrentlySelectedPlanet", 1);
        Menu();
        Click("Arcade");
        Host.Frame();
        Click("Dive");
        Host.Frame();
        Assert.Equal("AlphaCalypsoDive", Host.Level);
    }

    [Fact]
    public void Endless_CentauriLoadsAfterFourSecondsCalypsoAndLokiAtOnce()
    {
        // Centauri waits before loading: the menu scene is still there at 230 frames and the dive
        // has loaded by 250. Each later call first reloads the menu, because the previous call
        // changed the level.
        Menu().CentauriEndless();
        Host.Frames(230);
        Assert.Equal(Scenes.Menu, Host.Level);
        Host.Frames(20);
        Assert.Equal("AlphaCentauriDive", Host.Level);
        Menu().CalypsoEndless();
        Host.Frame();
        Assert.Equal("AlphaCalypsoDive", Host.Level);
        Menu().LokiEndless();
        Host.Frame();
        Assert.Equal("AlphaLokiDive", Host.Level);
    }

    [Fact]
    public void RadioPlaysTheDefaultClipsThenEachPurchasedSongAndTurnsOffAfterTheLast()
    {
        UtilityManager.RegisterPurchase("ShopItem.Music.Red1");
        SurfaceButtons sb = Menu();
        List<string> played = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            // The first two toggles play the two default clips. The third plays the purchased Red
            // song, so the purchased songs follow the defaults.
            sb.ToggleRadio2();
            played.Add(sb.radioAudio.clip.name);
        }
        Assert.Equal(new[] { "Surface Theme", "Surface Ambience", "Red" }, played);
        // A toggle past the last clip turns the radio off. The next toggle starts it again, and
        // SilenceRadio then stops it and logs the power-off trigger.
        sb.ToggleRadio2();
        Assert.False(sb.radioAudio.isPlaying);
        sb.ToggleRadio2();
        sb.SilenceRadio();
        Assert.False(sb.radioAudio.isPlaying);
        Assert.Contains("Radio: PowerOffRadioTrigger", Host.Log);

        // Empties the default clips and clears the Red purchase, then rebuilds the radio list. The
        // field and the method are reached by their string names. With no clips at all, the test
        // pins that ToggleRadio2 throws ArgumentOutOfRangeException.
        Host.Set(sb, "defaultRadioClip", new AudioClip[0]);
        UtilityManager.SetCurrentStarStuff(0);
        PlayerPrefs.SetInt("ShopItem.Music.Red1", 0);
        Host.Call(sb, "AssignRadioAudio");
        Assert.Throws<ArgumentOutOfRangeException>(() => sb.ToggleRadio2());
    }

    [Fact]
    public void Radio_ASongPreviewSilencesTheRadioAndDisablesItsButtonUntilTheShopCloses()
    {
        SurfaceButtons sb = Menu();
        sb.ToggleRadio2();
        Click("Shop");
        Host.Frame();
        Click("SongRed1");
        // Previewing a song in the shop silences the radio and disables its button. Closing the
        // shop re-enables the button after forty frames.
        Assert.False(sb.radioAudio.isPlaying);
        Assert.False(sb.radio.GetComponent<Button>().interactable);
        Click("Shop");
        Host.Frames(40);
        Assert.True(sb.radio.GetComponent<Button>().interactable);
    }

    [Fact]
    public void AConfirmedSongIsRefusedWithoutStarStuffElseCostsItsPriceGoesOnTheRadioAndOpensTheStashOnIt()
    {
        SurfaceButtons sb = Menu();
        Click("Shop");
        Host.Frame();
        Click("SongRed1");
        Click("Buy");
        Click("Yes");
        // Each test starts with no saved prefs, so there is no star stuff. The confirm is refused,
        // nothing is bought and the popup stays open.
        Host.Frames(2);
        Assert.False(UtilityManager.CheckPurchase("ShopItem.Music.Red1"));
        Assert.True(Named("PurchasePopUp").activeSelf);

        UtilityManager.SetCurrentStarStuff(150);
        Click("Yes");
        Host.Frames(40);
        // Worked price: 150 minus the song's 100 leaves 50. The label shows the same value.
        Assert.Equal(50, UtilityManager.GetCurrentStarStuff());
        Assert.Equal("50", sb.currentStarStuff.text);
        Assert.True(UtilityManager.CheckPurchase("ShopItem.Music.Red1"));
        // After the purchase the stash tab opens on the new song, whose toggle now carries a
        // StashToggle.
        Assert.True(sb.toggleMenuMid_stash.isOn);
        Assert.True(Named("SongRed1").GetComponent<Toggle>().isOn);
        Assert.NotNull(Named("SongRed1").GetComponent<StashToggle>());
        // Three toggles reach the first purchased clip, as in the radio test.
        for (int i = 0; i < 3; i++) sb.ToggleRadio2();
        Assert.Equal("Red", sb.radioAudio.clip.name);
    }

    [Fact]
    public void Shop_BuyOpensNoPopupWithNothingChosenOrForAnOwnedItem()
    {
        UtilityManager.RegisterPurchase("ShopItem.Music.Red1");
        Menu();
        Click("Shop");
        Host.Frame();
        Click("Buy");
        // Buy opens no popup before any item is chosen. Choosing an item already owned opens none
        // either.
        Assert.False(Named("PurchasePopUp").activeSelf);
        Click("SongRed1");
        Click("Buy");
        Assert.False(Named("PurchasePopUp").activeSelf);
    }

    [Fact]
    public void Shop_AMapRunsTheUnlockPopupAndItsPlanetBecomesSelectable()
    {
        UtilityManager.SetCurrentStarStuff(500);
        SurfaceButtons sb = Menu();
        Click("Shop");
        Host.Frame();
        Click("CalypsoMap");
        Click("Buy");
        Click("Yes");
        Host.Frames(3);
        Assert.True(sb.popUp_planet1Completed.activeInHierarchy);
        // The map costs all 500, leaving 0. The planet becomes selectable only after the unlock
        // popup is clicked and given eighty frames.
        Assert.Equal(0, UtilityManager.GetCurrentStarStuff());
        Click("Planet1Completed");
        Host.Frames(80);
        Assert.True(sb.toggleCalypso.interactable);
        Assert.False(sb.calypsoLock.gameObject.activeSelf);
        Assert.Equal("NEW PLANET UNLOCKED!", sb.planetLockText.text);
        Assert.True(UtilityManager.CheckPurchase("ShopItem.Map.CalypsoMap"));
        Assert.Empty(Menus(sb));
    }

    [Fact]
    public void Shop_WithTheItemDoublerEverySecondPurchaseIsFree()
    {
        UtilityManager.SetCurrentStarStuff(1000);
        SurfaceButtons sb = Menu();
        Assert.False(MarketplaceScript.HasItemDoubler);
        sb.marketplace.OnItemDoublerPurchased();
        try
        {
            // Sets the chosen item directly instead of clicking through the shop, so
            // ConfirmPurchase can run three times in a row.
            SurfaceButtons.currentItemChoice = "ShopItem.Suit.Gold";
            SurfaceButtons.currentItemType = StashSkinType.Diver;
            SurfaceButtons.currentItemPrice = 100;
            List<int> left = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                sb.ConfirmPurchase();
                left.Add(UtilityManager.GetCurrentStarStuff());
            }
            // Worked trace at price 100: 1000 goes to 900 (paid), stays 900 (free), then goes to
            // 800 (paid).
            Assert.Equal(new[] { 900, 900, 800 }, left);
        }
        finally
        {
            // Clears the doubler through reflection on its static property so later tests start
            // without it.
            typeof(MarketplaceScript).GetProperty("HasItemDoubler").SetValue(null, false);
        }
    }

    [Fact]
    public void ClickingAStashItemEquipsItAndTheNextStartRemembersIt()
    {
        UtilityManager.RegisterPurchase("ShopItem.Suit.Gold");
        SurfaceButtons sb = Menu();
        Click("Stash");
        Host.Frame();
        Click("SuitGold");
        Assert.Equal("Gold", sb.diverAnim.GetComponent<SkeletonAnimation>().Skin);
        // The equipped skin survives a fresh start.
        Assert.Equal("Gold", Menu().diverAnim.GetComponent<SkeletonAnimation>().Skin);
    }

    [Fact]
    public void Stash_SubmitEquipsTheSelectedBuddyAndAnItemNotOwnedIsNotEquipped()
    {
        SurfaceButtons sb = Menu();
        Click("Stash");
        Host.Frames(2);
        // SuitGold is not owned here. Neither a Submit nor a click on it changes the diver from
        // the default skin.
        EventSystem.current.SetSelectedGameObject(Named("SuitGold"));
        Host.Frame();
        Host.Press("Submit");
        Host.Frame();
        Click("SuitGold");
        Assert.Equal("default", sb.diverAnim.GetComponent<SkeletonAnimation>().Skin);

        EventSystem.current.SetSelectedGameObject(Named("BuddyRobo"));
        Host.Frame();
        Host.Press("Submit");
        Host.Frame();
        // The Robo buddy needs no purchase. Submitting on it equips it, and a fresh start keeps
        // it.
        Assert.Equal("Robo", sb.buddySkin.GetComponent<Image>().sprite.name);
        Assert.Equal("Robo", Menu().buddySkin.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PendingUnlockCodesTwoThreeAndFourShowTheirPopupsAndUnlockThePlanet()
    {
        // Each pending code is stored before the menu loads. The expected popup is picked per map:
        // Calypso, Loki, or the game-completed popup for Ganymede.
        foreach (ShopItem_Map map in new[] { ShopItem_Map.CalypsoMap, ShopItem_Map.LokiMap, ShopItem_Map.GanymedeMap })
        {
            SurfaceButtons.SetUnlockPlanet(map);
            SurfaceButtons sb = Menu();
            Host.Frames(2);
            GameObject popUp = map == ShopItem_Map.CalypsoMap ? sb.popUp_planet1Completed
                : map == ShopItem_Map.LokiMap ? sb.popUp_planet2Completed : sb.popUp_gameCompleted;
            Assert.True(popUp.activeInHierarchy);
            // Showing the popup clears the pending code, so it is shown only once.
            Assert.Equal(0, PlayerPrefs.GetInt("OnLoadMasterMenu_UnlockPlanet"));
            Host.Click(popUp);
            Host.Frames(80);
            // The purchase key is built from the enum name, for example "ShopItem.Map." +
            // CalypsoMap gives "ShopItem.Map.CalypsoMap".
            Assert.True(UtilityManager.CheckPurchase("ShopItem.Map." + map));
            if (map == ShopItem_Map.CalypsoMap) Assert.True(sb.toggleCalypso.interactable);
            if (map == ShopItem_Map.LokiMap) Assert.True(sb.toggleLoki.interactable);
        }
    }

    [Fact]
    public void Unlocks_AnOwnedPlanetUnlocksAtOnceAndAGoldCompletionOf25GivesItsSuitOnce()
    {
        UtilityManager.RegisterPurchase("ShopItem.Map.LokiMap");
        // A gold completion of 25 on Calypso is what shows the suit popup. Owning Loki alone
        // unlocks it at load, with no completion popup.
        MarketplaceScript.goldCompletion_calypso = 25;
        try
        {
            SurfaceButtons sb = Menu();
            Assert.True(sb.toggleLoki.interactable);
            Assert.False(sb.lokiLock.gameObject.activeSelf);
            Host.Frames(2);
            Assert.True(sb.popUp_planet2Suit.activeInHierarchy);
            Assert.False(sb.popUp_planet2Completed.activeSelf);
            Click("Planet2Suit");
            Host.Frames(2);
            Assert.True(UtilityManager.CheckPurchase("ShopItem.Suit." + Stash_SuitName.Calypso));

            // A second start does not show the suit popup again once the suit is owned.
            sb = Menu();
            Host.Frames(2);
            Assert.False(sb.popUp_planet2Suit.activeInHierarchy);
        }
        finally
        {
            // Puts the static back so later tests start with no gold completion.
            MarketplaceScript.goldCompletion_calypso = 0;
        }
    }

    [Fact]
    public void ShouldersStepThePlanetsTriggersStepTheTabsRetryPlaysTheRadioAndBuddyTriggerTalks()
    {
        SurfaceButtons sb = Menu();
        // The first shoulder pair steps between the planets, right to Calypso and left back to
        // Centauri.
        Host.Press("RightTrigger1");
        Host.Frame();
        Assert.True(sb.toggleCalypso.isOn);
        Host.Press("LeftTrigger1");
        Host.Frame();
        Assert.True(sb.toggleCentauri.isOn);

        Click("Story");
        Host.Frames(2);
        // The second trigger pair steps between the tabs, here from Story to Arcade.
        Host.Press("RightTrigger2");
        Host.Frames(40);
        Assert.True(sb.toggleMenuMid_arcade.isOn);
        Assert.False(sb.toggleMenuMid_story.isOn);
        Assert.Equal(new[] { "Master Arcade Menu - Centauri CONSOLE STEAM LINUX(Clone)" }, Menus(sb));
        // A trigger pressed down over several frames is one press.
        Host.Hold("RightShoulder2Mac", 0.5f);
        Host.Frame();
        Host.Hold("RightShoulder2Mac", 1f);
        Host.Frames(40);
        // The held trigger moves exactly one tab, from Arcade to Stash.
        Assert.True(sb.toggleMenuMid_stash.isOn);

        Host.Press("Retry");
        Host.Frame();
        // Retry starts the radio, and BuddyTrigger shows one of the buddy's lines.
        Assert.True(sb.radioAudio.isPlaying);
        Host.Press("BuddyTrigger");
        Host.Frame();
        Assert.Contains(Named("Buddy").GetComponent<Text>().text, Named("Buddy").GetComponent<BuddyTextGenerator>().BuddyText);
    }

    [Fact]
    public void Gamepad_MovingOntoExitClosesTheMenuAndAnOpenPopupPausesTheInput()
    {
        SurfaceButtons sb = Menu();
        Click("Prefs");
        Host.Frames(2);
        // From Prefs, the right trigger lands on the exit toggle. That closes the open menu and
        // selects exit without quitting.
        Host.Press("RightTrigger2");
        Host.Frames(40);
        Assert.Empty(Menus(sb));
        Assert.Equal(sb.toggleMenuMid_exit.gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.DoesNotContain("Quit", Host.Log);

        // Activating a popup's parent pauses the menu input, so the shoulder press leaves Centauri
        // selected.
        sb.popUp_planet1Completed.transform.parent.gameObject.SetActive(true);
        Host.Press("RightTrigger1");
        Host.Frame();
        Assert.True(sb.toggleCentauri.isOn);
    }

    [Fact]
    public void TurningVfxOffHidesTheMenuEffectsAndTheDiveCameraEffectsAndIsLoadedAtStart()
    {
        SurfaceButtons sb = Menu();
        Click("Prefs");
        Host.Frame();
        Click("VFX");
        // Turning VFX off hides the day-night circle and the texture canvas.
        Assert.False(sb.dayNightCircle.activeSelf);
        Assert.False(Named("Texture Canvas(Clone)").activeSelf);

        // A fresh start keeps the effects hidden, and the dive's camera effects are disabled as
        // well.
        Menu();
        Assert.False(SettingButtons.VFXEnabled);
        Assert.False(Named("Texture Canvas(Clone)").activeSelf);
        Dive();
        Assert.False(UnityEngine.Object.FindObjectOfType<CC_Blend>().enabled);
        Assert.False(UnityEngine.Object.FindObjectOfType<CC_AnalogTV>().enabled);
    }

    [Fact]
    public void ExitQuitsAndTheBuyMoreTabOpensAndClosesItsMenu()
    {
        SurfaceButtons sb = Menu();
        sb.buyMore_toggle.isOn = true;
        Host.Frame();
        Assert.Equal(new[] { "Master Menu BuyMore(Clone)" }, Menus(sb));
        sb.buyMore_toggle.isOn = false;
        Host.Frames(40);
        Assert.Empty(Menus(sb));
        sb.buyMore_toggle.isOn = true;
        Host.Frame();
        // Buying a map while the buy-more menu is open also closes that menu.
        sb.marketplace.OnMapPurchased(ShopItem_Map.CalypsoMap);
        Host.Frames(40);
        Assert.Empty(Menus(sb));
        Click("Exit");
        Assert.Contains("Quit", Host.Log);
    }

    [Fact]
    public void ClickingTheBuddyShowsALineOfItsText()
    {
        Menu();
        Click("Buddy");
        // Clicking the buddy shows a line taken from its BuddyText.
        Assert.Contains(Named("Buddy").GetComponent<Text>().text, Named("Buddy").GetComponent<BuddyTextGenerator>().BuddyText);
    }
}

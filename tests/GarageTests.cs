/*
 * Drives the customisation scene through typed clicks and keys. It covers previewing and buying
 * cars, paints and the licence plate, and the not-enough-money prompt. It also checks that an
 * unbought preview is reverted on leaving or on Escape, that icon paging stops at its limits, and
 * that the rating prompt and the camera behave. EnterGarage resets the game, adds one amount of
 * money and loads the scene, so each test starts with exactly that balance.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    private static CustomizationManager Customization { get { return Singleton<CustomizationManager>.Instance; } }

    /// <summary>
    /// FirstLaunch clears PlayerPrefs first, so the money added afterwards becomes the whole
    /// balance.
    /// </summary>
    private static void EnterGarage(int money)
    {
        Play.FirstLaunch();
        Singleton<SaveScore>.Instance.AddMoney(money);
        Play.GoTo(Constants.CUSTOMIZE_MENU_SCENE_NUMBER);
    }

    [Fact]
    public void BuyingAPreviewedCarTakesTheMoneyRemovesTheLockAndOpensTheOffer()
    {
        EnterGarage(1500);
        // The second icon slot selects car index 1, which costs 1000 and is not owned, so the
        // unlock icon and the slot's lock mark are shown.
        Play.Lines("click SelectCarMenu", "click IconSlot_2");
        Assert.Equal(1, Customization.SelectedCar);
        Assert.NotNull(GameObject.Find("Car_1(Clone)"));
        Assert.True(Play.Shown("Icon_Unlock"));
        Assert.Equal("1000", Play.Label("CostLabel"));
        Assert.True(GameObject.Find("IconSlot_2").transform.Find("Locked").gameObject.activeSelf);

        // Buying takes 1000 from 1500, leaving 500 stored under Money. It also marks Bought_Car_1,
        // hides the lock, opens the special offer and logs an analytics hit for the body.
        Play.Lines("click Icon_Unlock");
        Assert.Equal(500, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bought_Car_1"));
        Assert.False(GameObject.Find("IconSlot_2").transform.Find("Locked").gameObject.activeSelf);
        Assert.True(Play.Shown("SpecialOffer"));
        Assert.Contains("Boughtcar/Body_1//-1", Analytics.gua.Hits);

        // Clicking the offer asks for pack_9, which is answered unpaid, and the offer then closes.
        Play.Lines("click OfferBG");
        Assert.True(Play.Said("purchase asked: pack_9, answered unpaid"));
        Assert.False(Play.Shown("SpecialOffer"));
    }

    [Fact]
    public void TooLittleMoneyOpensTheMoneyPromptWhichLeadsToTheShop()
    {
        EnterGarage(50);
        // The paint in slot 3 costs more than 50, so the unlock opens NotEnoughMoney and the
        // balance stays 50.
        Play.Lines("click SelectPaintMenu", "click IconSlot_3", "click Icon_Unlock");
        Assert.True(Play.Shown("NotEnoughMoney"));
        Assert.Equal(50, Singleton<SaveScore>.Instance.Money);

        // Accepting the prompt loads the shop, and the unbought paint preview is put back to paint
        // 0 on the way out.
        Play.Lines("click Money_Yes", "wait 2.5");
        Assert.Equal(Constants.SHOP_SCENE_NUMBER, Application.loadedLevel);
        Assert.Equal(0, Customization.SelectedPaint);
    }

    [Fact]
    public void LeavingWithAnUnboughtItemPutsTheLastOwnedSetBack()
    {
        EnterGarage(0);
        Play.Lines("click SelectPaintMenu", "click IconSlot_3");
        Assert.Equal(2, Customization.SelectedPaint);
        Color previewed = GameObject.Find("Body_0").GetComponent<MeshRenderer>().materials[0].color;
        // Paint index 2 tints the body with a red channel of 2/8, which is 0.25.
        Assert.Equal(2f / 8f, previewed.r, 3);

        // Leaving through the shop button stores SelectedPaint as 0, the last owned paint, not the
        // previewed 2.
        Play.Lines("click Shop_btn", "wait 2.5");
        Assert.Equal(Constants.SHOP_SCENE_NUMBER, Application.loadedLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedPaint"));
    }

    [Fact]
    public void EscapeRevertsAnUnboughtCarThenReturnsToTheSelectMenuThenLeaves()
    {
        EnterGarage(0);
        // The first Escape reverts the unbought car to 0 and stays in CarMenu. The second returns
        // to SelectMenu, and the third leaves for the main menu.
        Play.Lines("click SelectCarMenu", "click IconSlot_3", "key Escape");
        Assert.Equal(0, Customization.SelectedCar);
        Assert.True(Play.Shown("CarMenu"));
        Play.Lines("key Escape");
        Assert.True(Play.Shown("SelectMenu"));
        Play.Lines("key Escape", "wait 2.5");
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Application.loadedLevel);
    }

    [Fact]
    public void IconPagingStopsAtTheLastItems()
    {
        EnterGarage(0);
        Play.Lines("click SelectPaintMenu");
        // Six right clicks are more than the paging allows, so it stops with slot 4 on the last
        // paint, PAINT_AVAILABLE_AMOUNT - 1. Six left clicks then return to the first page, where
        // slot 1 is paint 0.
        for (int i = 0; i < 6; i++) Play.Lines("click Icon_Right");
        Play.Lines("click IconSlot_4");
        Assert.Equal(Constants.PAINT_AVAILABLE_AMOUNT - 1, Customization.SelectedPaint);
        for (int i = 0; i < 6; i++) Play.Lines("click Icon_Left");
        Play.Lines("click IconSlot_1");
        Assert.Equal(0, Customization.SelectedPaint);
    }

    [Fact]
    public void TheLicencePlateIsBoughtThenTyped()
    {
        EnterGarage(100);
        // Before the plate is unlocked there is no input field, so typing only prints that nothing
        // can take the text.
        Play.Lines("click SelectLicensePlateMenu", "type NOPE");
        Assert.True(Play.Said("no input to type into"));

        // The unlock spends all 100. Typed text then becomes the plate and the car's BackLicense
        // text, and Escape saves it to PlayerPrefs.
        Play.Lines("click LicensePlateUnlock", "type TRUCK1");
        Assert.True(Customization.CustomLicensePlate);
        Assert.Equal(0, Singleton<SaveScore>.Instance.Money);
        Assert.Equal("TRUCK1", Customization.LicensePlate);
        Assert.Equal("TRUCK1", GameObject.Find("Car_0(Clone)").transform.Find("BackLicense").GetComponent<TextMesh>().text);
        Play.Lines("key Escape");
        Assert.Equal("TRUCK1", PlayerPrefs.GetString("LicensePlate"));
    }

    [Fact]
    public void TheRatingPromptShowsOnlyWhenAskedAndItsAnswersCloseIt()
    {
        EnterGarage(0);
        Assert.False(Play.Shown("RateGame"));

        // The flag is set while already in the garage, so the scene is reloaded and given 0.1
        // seconds for the prompt to appear.
        Singleton<SaveScore>.Instance.AskForRating = true;
        Play.GoTo(Constants.CUSTOMIZE_MENU_SCENE_NUMBER);
        Play.Lines("wait 0.1");
        Assert.True(Play.Shown("RateGame"));
        // Rate_Later closes the prompt but keeps AskForRating true, so it returns on the next
        // visit. Rate_Yes clears the flag and opens the store page.
        Play.Lines("click Rate_Later");
        Assert.False(Play.Shown("RateGame"));
        Assert.True(Singleton<SaveScore>.Instance.AskForRating);

        Play.GoTo(Constants.CUSTOMIZE_MENU_SCENE_NUMBER);
        Play.Lines("wait 0.1", "click Rate_Yes");
        Assert.False(Play.Shown("RateGame"));
        Assert.False(Singleton<SaveScore>.Instance.AskForRating);
        Assert.Contains("market://details?id=com.example.trailerparking", Application.OpenedURLs);
    }

    [Fact]
    public void TheCameraEasesToThePartBeingEdited()
    {
        EnterGarage(0);
        // After three seconds the camera has eased to within 10 degrees of the paint view on every
        // axis, and EditPaint reads false by then.
        Play.Lines("click SelectPaintMenu", "wait 3");
        Transform cam = GameObject.Find("CustomCam").transform;
        Assert.True(UtilityFunctions.RoughlyEqualRotations(cam.localEulerAngles, new Vector3(68f, 169f, 352f), 10f, true, true, true));
        Assert.False(GameObject.Find("CustomizeMenu").GetComponent<CustomizeMenu>().EditPaint);
    }
}

using UnityEngine;
using static Build;

/// <summary>
/// The game's scenes, made as the editor made them: only the objects, components, names and field
/// values that the scripts look up, with blank placeholders for art.
/// </summary>
public static class Scenes
{
    #region Registration
    public static void RegisterAll()
    {
        Engine.RegisterScene(Constants.BOOT_SCENE_NUMBER, "Boot", Boot);
        Engine.RegisterScene(Constants.MENU_SCREEN_SCENE_NUMBER, "Menu", Menu);
        Engine.RegisterScene(Constants.CUSTOMIZE_MENU_SCENE_NUMBER, "Customize", Customize);
        Engine.RegisterScene(Constants.LEVEL_SELECTION_SCENE_NUMBER, "LevelSelection", LevelSelect);
        Engine.RegisterScene(Constants.SHOP_SCENE_NUMBER, "Shop", Shop);
        Engine.RegisterScene(Constants.GAME_LEVEL_1_SCENE_NUMBER, "Area1", () => Area(0));
        Engine.RegisterScene(Constants.GAME_LEVEL_2_SCENE_NUMBER, "Area2", () => Area(1));
    }
    #endregion
    #region Boot
    private static void Boot()
    {
        NewScene();
        GameObject main = Obj("MainManager");
        MainManager mainManager = Add<MainManager>(main);
        SuperSonicBehaviour superSonic = Add<SuperSonicBehaviour>(main);
        superSonic.GoldToGiveForFreeVideo = 100;
        superSonic.GoldToGiveForOfferWall = 500;
        mainManager.TheSuperSonicBehaviour = superSonic;

        Add<SaveScore>(Obj("SaveScore"));
        Add<GameManager>(Obj("GameManager"));

        CustomizationManager customization = Add<CustomizationManager>(Obj("CustomizationManager"));
        GameObject[] cars = new GameObject[Constants.CARS_AVAILABLE_AMOUNT];
        for (int i = 0; i < cars.Length; i++) cars[i] = CarPrefab(i);
        Color[] colors = new Color[Constants.PAINT_AVAILABLE_AMOUNT];
        for (int i = 0; i < colors.Length; i++) colors[i] = new Color(i / 8f, 1f - i / 8f, 0.5f);
        Set(customization, "carPrefabs", cars);
        Set(customization, "carColors", colors);
        Set(customization, "otherTextures", Blanks(Constants.DECAL_AVAILABLE_AMOUNT));

        AudioManager audio = Add<AudioManager>(Obj("AudioManager"));
        audio.ClickSound = ClickClip;
        audio.BuySound = BuyClip;
        audio.PopSound = PopClip;
        audio.Music = MusicClip;

        Add<UnibillManager>(Obj("UnibillManager"));
        Add<GoogleScript>(Obj("GoogleGamesManager"));
    }

    /// <summary>A car prefab: body, four wheels, licence plates and the trailer "Joint".</summary>
    private static GameObject CarPrefab(int number)
    {
        GameObject car = Obj("Car_" + number);
        Add<Rigidbody>(car);
        Box(car, new Vector3(2f, 1.5f, 4.5f));
        Add<CarController>(car);
        Add<CarAudio>(car);
        CarUserControl control = Add<CarUserControl>(car);
        control.Body = Obj("Body_" + number, car);
        Add<MeshRenderer>(control.Body).sharedMaterials = new[] { BlankMaterial, BlankMaterial };
        Add<RenderCubemapReflection>(control.Body);
        control.wheels = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            control.wheels[i] = Obj("Wheel_" + i, car, new Vector3(i % 2 == 0 ? -1f : 1f, -0.5f, i < 2 ? 1.5f : -1.5f));
            Add<MeshRenderer>(control.wheels[i]).sharedMaterial = BlankMaterial;
            Add<RenderCubemapReflection>(control.wheels[i]);
        }
        control.FrontLicenseText = Add<TextMesh>(Obj("FrontLicense", car, new Vector3(0f, 0f, 2.25f)));
        control.BackLicenseText = Add<TextMesh>(Obj("BackLicense", car, new Vector3(0f, 0f, -2.25f)));
        Obj("Joint", car, new Vector3(0f, 0f, -3f));
        Engine.MakePrefab(car);
        return car;
    }
    #endregion
    #region Menus
    private static UISprite Check(string name, GameObject parent) { return Add<UISprite>(Ui(name, parent, false)); }

    private static void Menu()
    {
        NewScene();
        GameObject root = UiRoot();
        LoadingScreenAndMoney(root);
        menu_script menu = Add<menu_script>(Obj("MenuManager"));
        menu.SettingsMenu = Panel("SettingsMenu", root, true);
        Ui("QualityButton", menu.SettingsMenu);
        Ui("MuteSound", menu.SettingsMenu);
        Ui("MuteMusic", menu.SettingsMenu);
        menu.Car_Settings = Check("CarCheck", menu.SettingsMenu);
        menu.Sound_Settings = Check("SoundCheck", menu.SettingsMenu);
        menu.Music_Settings = Check("MusicCheck", menu.SettingsMenu);
        menu.QuitMenu = Panel("QuitMenu", root, true);
        Ui("QuitYes", menu.QuitMenu);
        Ui("QuitNo", menu.QuitMenu);
        foreach (string button in new[] { "play_btn", "Shop_btn", "Settings_Btn", "more_btn", "Like_btn", "BackButton", "sound_btn", "FirstLogin" })
            Ui(button, root);
        Add<ShowAds>(Obj("Ads"));

        GameObject camera = MainCamera();
        Add<ProFlares.CopyRotationValue>(Obj("FlareRig")).target = camera.transform;
        GameObject flare = Obj("Flare", null, new Vector3(0f, 50f, 0f));
        Add<Rigidbody>(flare).useGravity = false;
        ProFlares.AddForceToTarget pull = Add<ProFlares.AddForceToTarget>(flare);
        pull.target = Obj("FlareTarget", null, new Vector3(0f, 60f, 0f)).transform;
        pull.force = 10f;
        Add<RotatingScript>(Obj("Turntable"));
    }

    private static void LevelSelect()
    {
        NewScene();
        GameObject root = UiRoot();
        LoadingScreenAndMoney(root);
        Add<LevelSelection>(Obj("LevelSelection"));
        foreach (string button in new[] { "Window_1", "Window_2", "Shop_btn", "BackButton", "more_btn" })
            Ui(button, root);
        for (int i = 1; i <= 25; i++)
        {
            GameObject button = Ui("LevelButton_" + i, root);
            Add<UILabel>(Obj("LVL", button, button.transform.position));
            Add<UILabel>(Obj("SCORE", button, button.transform.position));
            Obj("Lock", button, button.transform.position);
        }
    }

    private static void Shop()
    {
        NewScene();
        GameObject root = UiRoot();
        LoadingScreenAndMoney(root);
        MainCamera();
        ShopScript shop = Add<ShopScript>(Obj("Shop"));
        shop.SLA = Label("SkipLevelAmount", root).gameObject;
        shop.ClickSound = ClickClip;
        shop.BuySound = BuyClip;
        shop.TransitionSound = TransitionClip;
        for (int i = 1; i <= 8; i++) Ui("Item_" + i, root);
        Ui("BackButton", root);
        Ui("more_btn", root);
        MessageButton("OfferWall_btn", root, GameObject.Find("MainManager"), "ShowOfferWall");
    }

    private static void Customize()
    {
        NewScene();
        GameObject root = UiRoot();
        LoadingScreenAndMoney(root);
        CustomizeMenu menu = Add<CustomizeMenu>(Obj("CustomizeMenu"));
        Set(menu, "car_Costs", new[] { 0, 1000, 5000 });
        menu.car_buttons = Blanks(Constants.CARS_AVAILABLE_AMOUNT);
        menu.decal_buttons = Blanks(Constants.DECAL_AVAILABLE_AMOUNT);
        menu.glass_buttons = Blanks(Constants.GLASS_AVAILABLE_AMOUNT);
        menu.neon_buttons = Blanks(Constants.NEON_AVAILABLE_AMOUNT);
        menu.paint_buttons = Blanks(Constants.PAINT_AVAILABLE_AMOUNT);
        menu.wheel_buttons = Blanks(Constants.WHEELS_AVAILABLE_AMOUNT);
        menu.APzero = Blank;
        menu.EditSound = EditClip;
        menu.PaintSound = PaintClip;

        menu.SelectMenu = Panel("SelectMenu", root, true);
        foreach (string button in new[] { "SelectCarMenu", "SelectLicensePlateMenu", "SelectGlassMenu", "SelectPaintMenu", "SelectWheelMenu", "SelectDecalsMenu", "SelectPlay" })
            Ui(button, menu.SelectMenu);
        menu.CarMenu = Panel("CarMenu", root, false);
        menu.PaintMenu = Panel("PaintMenu", root, false);
        menu.WheelMenu = Panel("WheelMenu", root, false);
        Ui("SelectWheelB", menu.WheelMenu);
        Ui("SelectWheelColorB", menu.WheelMenu);
        menu.GlassMenu = Panel("GlassMenu", root, false);
        Ui("SelectGlassB", menu.GlassMenu);
        menu.NeonMenu = Panel("NeonMenu", root, false);
        Ui("SelectNeonB", menu.NeonMenu);
        menu.LicensePlateMenu = Panel("LicensePlateMenu", root, false);
        Ui("LicensePlateUnlock", menu.LicensePlateMenu);
        menu.PlateUnlock = Ui("PlateUnlock", menu.LicensePlateMenu, false);
        menu.PlateLock = Ui("PlateLock", menu.LicensePlateMenu, false);
        menu.LicensePlateInput = Add<UIInput>(Ui("LicensePlateInput", menu.LicensePlateMenu));

        menu.IconHolder = Panel("IconHolder", root, false);
        menu.icons = new GameObject[4];
        for (int i = 0; i < menu.icons.Length; i++)
        {
            menu.icons[i] = Ui("IconSlot_" + (i + 1), menu.IconHolder);
            Obj("Locked", menu.icons[i], menu.icons[i].transform.position);
            Add<UITexture>(Obj("Icon", menu.icons[i], menu.icons[i].transform.position));
        }
        menu.Icon_Left = Ui("Icon_Left", root);
        menu.Icon_Right = Ui("Icon_Right", root);
        menu.Icon_Unlock = Ui("Icon_Unlock", root);
        Add<UILabel>(Obj("CostLabel", menu.Icon_Unlock, menu.Icon_Unlock.transform.position));
        menu.DoneButton = Ui("DoneButton", root);
        menu.SelectedBody_1 = Ui("SelectedBody_1", root);
        foreach (string button in new[] { "Shop_btn", "more_btn", "BackButton" })
            Ui(button, root);

        menu.NMM = Panel("NotEnoughMoney", root, false);
        Ui("Money_Yes", menu.NMM);
        Ui("Money_No", menu.NMM);
        menu.RGO = Panel("RateGame", root, true);
        Add<RateBox>(menu.RGO);
        foreach (string button in new[] { "Rate_Yes", "Rate_Later", "Rate_Never" })
            Ui(button, menu.RGO);
        menu.SpecialOffer = Panel("SpecialOffer", root, false);
        Ui("OfferBG", menu.SpecialOffer);
        Ui("OfferQuit", menu.SpecialOffer);
        menu.LimitedOffer = Panel("LimitedOffer", root, false);
        Ui("LimitedBG", menu.LimitedOffer);
        Ui("LimitedQuit", menu.LimitedOffer);

        menu.CustomCam = Obj("CustomCam", null, new Vector3(0f, 1f, 0f));
        Add<Camera>(Obj("Main Camera", menu.CustomCam, new Vector3(0f, 1f, -6f)));
    }
    #endregion
    #region Levels
    /// <summary>
    /// A play area: the spots, coin spots and trailers the level designer placed, and its 25 levels
    /// generated from them by LevelGenerator's CreateLevelsNOW, as in the editor.
    /// </summary>
    private static void Area(int area)
    {
        NewScene();
        UnityEngine.Random.seed = 100 + area;
        for (int i = 0; i < 12; i++)
            Obj("SpotMarker_" + i, null, new Vector3((i % 4) * 15f, 0f, (i / 4) * 15f)).tag = "NewParkingSpot";
        for (int i = 0; i < 10; i++)
            Obj("CoinMarker_" + i, null, new Vector3(7.5f + (i % 5) * 7f, 0f, 7.5f + (i / 5) * 15f)).tag = "Coin";
        for (int i = 0; i < 5; i++)
        {
            GameObject trailer = Obj("Trailer_" + i, null, new Vector3(-30f, 0f, i * 20f));
            trailer.tag = "TrailerSpot";
            Box(trailer, new Vector3(3f, 3f, 8f));
            Obj("ParkingSpot", trailer, new Vector3(-30f, 0f, i * 20f + 8f));
        }

        LevelGenerator generator = Add<LevelGenerator>(Obj("LevelGenerator"));
        GameObject spot = Obj("ParkingSpotPrefab");
        Box(spot, new Vector3(3f, 2f, 5.5f), true);
        Add<MeshRenderer>(spot).sharedMaterial = BlankMaterial;
        GameObject star = Obj("Star");
        Box(star, Vector3.one, true);
        Add<RotatingScript>(star);
        GameObject parkedCar = Obj("ParkedCar");
        Box(parkedCar, new Vector3(2f, 1.5f, 4.5f));
        GameObject bus = Obj("Bus");
        Box(bus, new Vector3(3f, 3f, 10f));
        foreach (GameObject prefab in new[] { spot, star, parkedCar, bus }) Engine.MakePrefab(prefab);
        Set(generator, "parkingSpotPrefab", spot);
        Set(generator, "starPrefab", star);
        Set(generator, "shortObstacles", new[] { parkedCar });
        Set(generator, "longObstacles", new[] { bus });
        Set(generator, "minimalDistanceToTravel", 10f);
        Set(generator, "maximalDistanceToTravel", 40f);
        Set(generator, "amountOfObstaclesToSpawn", 4);
        if (area == 0) SetEnums(generator, "generalBehaviorParkingSpots", "Park", "Park", "Park");
        else SetEnums(generator, "generalBehaviorParkingSpots", "Park", "Hook_On_Trailer", "Hook_Off_Trailer");
        generator.CreateLevelsNOW = true;
        Engine.DrawGizmos(generator.gameObject);

        GameObject car = Obj("Car");
        Add<MainCarScript>(car);
        GameObject rig = Obj("Car Camera Rig1", car);
        Add<AutoCam>(rig);
        Add<ProtectCameraFromWallClip>(rig);
        Obj("Pivot", Obj("Pivot", rig));
        GameObject arrow = Obj("Arrow", null, new Vector3(0f, 5f, 0f));
        Add<DirectionalArrow>(arrow);
        Add<MeshRenderer>(arrow).enabled = false;
        MainCamera();

        GameObject root = UiRoot();
        HUD_CameraScript hud = Add<HUD_CameraScript>(root);
        hud.StartCamPosition = new Vector3(10f, 180f, 0f);
        LoadingScreenAndMoney(root);
        GameObject wheel = Obj("SteeringWheel", root, new Vector3(-440f, UI_HEIGHT - 200f, 0f));
        Box(wheel, new Vector3(240f, 240f, 10f));
        Add<UISprite>(wheel);
        Set(Add<NGUI_Steering>(wheel), "uiRootCamera", GameObject.Find("UICamera").camera);
        MessageButton("Pause_btn", root, root, "Pause");
        HouseAds(root);
        RotatableGuiItem guiWheel = Add<RotatableGuiItem>(Obj("GuiWheel"));
        guiWheel.texture = Blank;
        guiWheel.front = Add<GUITexture>(Obj("Front"));
        guiWheel.back = Add<GUITexture>(Obj("Back"));
        guiWheel.wheel = Add<GUITexture>(Obj("GuiWheelTexture"));

        GameObject screens = Obj("GameScreens", root);
        LevelComplete complete = Add<LevelComplete>(screens);
        PauseMenuScript pause = Add<PauseMenuScript>(screens);
        pause.enabled = false;
        hud.TheLevelComplete = complete;
        hud.ThePauseMenu = pause;
        Set(complete, "LevelFinishScreen", ResultScreen("LevelFinishScreen", screens, complete, "SC_Star", "next_btn", "Movie_btn"));
        Set(complete, "LevelFailedScreen", ResultScreen("LevelFailedScreen", screens, complete, "SC_Crash", "Skip_btn", "Movie_btn"));
        Set(complete, "GameCompleteScreen", ResultScreen("GameCompleteScreen", screens, complete, "SC_Star"));
        GameObject pauseScreen = Panel("PauseScreen", screens, true);
        foreach (string button in new[] { "Resume_btn", "Skip_btn", "select_btn", "more_btn", "customize_btn", "replay_btn", "Settings_btn" })
            Ui(button, pauseScreen);
        pause.PauseMenu = pauseScreen;
        Set(complete, "PauseScreen", pauseScreen);
        pause.SettingsMenu = Panel("SettingsMenu", pauseScreen, false);
        foreach (string button in new[] { "QualityButton", "MuteSound", "MuteMusic", "Settings_btn", "DoneButton" })
            Ui(button, pause.SettingsMenu);
        pause.Car_Settings_Check = Check("CarCheck", pause.SettingsMenu);
        pause.Sound_Settings_Check = Check("SoundCheck", pause.SettingsMenu);
        pause.Music_Settings_Check = Check("MusicCheck", pause.SettingsMenu);
        GameObject ays = Panel("AYS", screens, false);
        GameObject aysBackground = Obj("aysbg", ays);
        Label("Label1", aysBackground);
        Label("Label2", aysBackground);
        Ui("AYS_Yes", ays);
        Ui("AYS_No", ays);
        pause.AYS = ays;
        Set(complete, "AYS", ays);
    }

    /// <summary>A result screen with its count-up labels and buttons; "Movie_btn" shows the rewarded video.</summary>
    private static GameObject ResultScreen(string name, GameObject screens, LevelComplete complete, string secondLabel, params string[] ownButtons)
    {
        GameObject screen = Panel(name, screens, true);
        foreach (string label in new[] { "SC_GameScore", secondLabel, "SC_Total", "SC_Flashback" }) Label(label, screen);
        string[] shared = { "replay_btn", "select_btn", "customize_btn", "more_btn", "quit_btn" };
        foreach (string button in System.Linq.Enumerable.Concat(ownButtons, shared))
        {
            if (button == "Movie_btn") MessageButton(button, screen, complete.gameObject, "ShowMovie");
            else Ui(button, screen);
        }
        return screen;
    }

    private static void HouseAds(GameObject root)
    {
        HouseAd houseAd = Add<HouseAd>(Ui("HouseAds", root));
        houseAd.tempmat = new Material(BlankMaterial);
    }
    #endregion
}

/// <summary>
/// Scene numbers, in the order the scenes are built, and the amounts of each customization item.
/// </summary>
public static class Constants
{
    #region Scenes
    public const int BOOT_SCENE_NUMBER = 0;
    public const int MENU_SCREEN_SCENE_NUMBER = 1;
    public const int CUSTOMIZE_MENU_SCENE_NUMBER = 2;
    public const int LEVEL_SELECTION_SCENE_NUMBER = 3;
    public const int SHOP_SCENE_NUMBER = 4;
    public const int GAME_LEVEL_1_SCENE_NUMBER = 5;
    public const int GAME_LEVEL_2_SCENE_NUMBER = 6;
    /// <summary>
    /// There are two play areas, so areas 3 and 4 have no scene.
    /// </summary>
    public const int GAME_LEVEL_3_SCENE_NUMBER = -1;
    public const int GAME_LEVEL_4_SCENE_NUMBER = -1;
    #endregion
    #region Customization
    /// <summary>
    /// Cars, paint and decals are sold. There are no wheels, wheel colours, glass or neon to buy, so
    /// any selection of those passes CustomizationManager.CheckCorrect.
    /// </summary>
    public const int CARS_AVAILABLE_AMOUNT = 3;
    public const int PAINT_AVAILABLE_AMOUNT = 8;
    /// <summary>
    /// Not above PAINT_AVAILABLE_AMOUNT: the decal purchases are sized by the paint amount.
    /// </summary>
    public const int DECAL_AVAILABLE_AMOUNT = 4;
    public const int WHEELS_AVAILABLE_AMOUNT = 0;
    public const int WHEELS_COLOR_AVAILABLE_AMOUNT = 0;
    public const int GLASS_AVAILABLE_AMOUNT = 0;
    public const int NEON_AVAILABLE_AMOUNT = 0;
    #endregion

    public const bool USE_GOOGLE_SERVICES = true;
}

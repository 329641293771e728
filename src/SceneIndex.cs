/// <summary>
/// The index of all the scenes in the build
/// </summary>
public enum SceneIndex
{
	/// <summary>
	/// MASTER is 0 and the rest follow in order, so LEVEL1 is 9 and LEVEL9 is 17.
	/// </summary>
	MASTER = 0,
	TITLE_SCREEN,
	UI_HANGER,
	UI_LEVEL_SELECT,
	UI_INVENTORY,
	UI_SHOP,
	UI_SHOP_MENU,
	UI_SHOP_OPTION,
	UI_EDITOR,
	LEVEL1,
	LEVEL2,
	LEVEL3,
	LEVEL4,
	LEVEL5,
	LEVEL6,
    LEVEL7,
    LEVEL8,
    LEVEL9,
	/// <summary>
	/// Continues the count: ENDLESS is 18, TUTORIAL3 is 27.
	/// </summary>
	ENDLESS,
    TUTORIAL,
    CREDITS,
    UI_START_TUTORIAL,
    UI_HANGER_TUTORIAL,
    UI_LEVEL_SELECT_TUTORIAL,
    UI_HANGER_TUTORIAL2,
    UI_HANGER_TUTORIAL3,
    TUTORIAL2,
    TUTORIAL3,
}

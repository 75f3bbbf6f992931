using UnityEngine;

/// <summary>
/// @purpose This class provides a set of constants that can be used as a
/// convenient way of tweaking the look and feel of GUI components. It also
/// provides reference to constants that GUI classes use to calculate
/// position and alignment.
/// 
/// Pixel size of the game is 480x600 but is scaled to fit desired screen resolution
/// Scale = device height / game height.
/// Actual width of screen can then be obtained.
/// Vector to offset center position of screen in relation to 0,0.
/// Scale finally used to translate gui objects.
/// </summary>
public class UIConstants
{
	public static Style STYLE;
	public static Style INSTRUCTIONS_DIALOG_STYLE;
	public static Color TEXT_COLOR;
	public static Color TEXT_ALT_COLOR;
	public static Color DISABLED_MENU_ITEM_COLOR;

	public static float GAME_WIDTH;
	public static float GAME_HEIGHT;
	public static float SCORE_BAR_HEIGHT;
	public static float BOARD_SIZE;
	public static float BOARD_HALF_SIZE;
	public static float BOARD_TILE_SIZE;
	public static float BOARD_TOWER_SIZE;
	public static Vector2 BOARD_POS;
	public static float CONTROL_BAR_WIDTH;
	public static float CONTROL_BAR_HEIGHT;
	public static float CONTROL_BAR_BUTTON_WIDTH;
	public static float CONTROL_BAR_TOWER_BUTTON_WIDTH;
	public static float CONTROL_BAR_TOWER_BOOKEND_WIDTH;
	public static Vector2 SCORE_BAR_POS;
	public static Vector2 SCORE_BAR_LEFT_BUTTON_POS;
	public static Vector2 SCORE_BAR_RIGHT_BUTTON_POS;
	public static Vector2 CONTROL_BAR_POS;
	public static float LEVEL_SELECT_BUTTON_LABEL_SCALE;
	public static float CONTROL_BUTTON_LABEL_SCALE;
	public static float CONTROL_BUTTON_TITLE_SCALE;
	public static float WAVE_INDICATOR_SCALE;
	public static float SCORE_BAR_TITLE_SCALE;
	public static float SCORE_BAR_LABEL_SCALE;
	public static float GAME_OVER_TITLE_SCALE;
	public static float GAME_OVER_LABEL_SCALE;
	public static float GAME_OVER_LABEL_SMALL_SCALE;
	public static float GAME_OVER_LABEL_TINY_SCALE;
	public static float screenScale;
	public static Vector2 screenPosition;

	public static Color HEADING_COLOR;
	
	static UIConstants()
	{
		TEXT_COLOR = new Color(1,1,1,1);
		TEXT_ALT_COLOR = new Color(0.8f, 0.8f, 1, 1);
		DISABLED_MENU_ITEM_COLOR = new Color(0.4f, 0, 0, 1);

		GAME_WIDTH = 480;
		GAME_HEIGHT = 600;
		SCORE_BAR_HEIGHT = 48;
		BOARD_SIZE = GAME_WIDTH;
		BOARD_HALF_SIZE = GAME_WIDTH * 0.5f;
		BOARD_TILE_SIZE = GAME_WIDTH * 0.05f;
		BOARD_TOWER_SIZE = GAME_WIDTH * 0.1f;
		BOARD_POS = new Vector2(0, GAME_HEIGHT * 0.5f - SCORE_BAR_HEIGHT - BOARD_HALF_SIZE);
		
		CONTROL_BAR_WIDTH = GAME_WIDTH;
		CONTROL_BAR_HEIGHT = 72;
		CONTROL_BAR_BUTTON_WIDTH = 120;
		CONTROL_BAR_TOWER_BUTTON_WIDTH = 66;
		CONTROL_BAR_TOWER_BOOKEND_WIDTH = 9;
		SCORE_BAR_POS = new Vector2(0, GAME_HEIGHT * 0.5f - SCORE_BAR_HEIGHT * 0.5f);
		SCORE_BAR_LEFT_BUTTON_POS = new Vector2(-GAME_WIDTH * 0.5f + SCORE_BAR_HEIGHT * 0.5f, GAME_HEIGHT * 0.5f - SCORE_BAR_HEIGHT * 0.5f);
		SCORE_BAR_RIGHT_BUTTON_POS = new Vector2(GAME_WIDTH * 0.5f - SCORE_BAR_HEIGHT * 0.5f, GAME_HEIGHT * 0.5f - SCORE_BAR_HEIGHT * 0.5f);
		CONTROL_BAR_POS = new Vector2(0, -GAME_HEIGHT * 0.5f + CONTROL_BAR_HEIGHT * 0.5f);

		HEADING_COLOR = new Color(1,1,0.6f,1);
		
		/*
		 * Setup the standard user interface style and the instructions dialog style (with smaller text)
		 */
		STYLE = new Style();
		STYLE.color = Color.white;
		STYLE.pressedColor = new Color(0.8f, 0.8f, 1, 1);
		STYLE.backgroundColor = new Color(1,1,1,1);
		STYLE.backgroundPressedColor = new Color(0.8f, 0.8f, 1, 0.1f);
		
		STYLE.buttonBackgroundElementName = "control_button_4";
		STYLE.tickElementName = "button_icon_ok";
		STYLE.crossElementName = "button_icon_cancel";
		STYLE.radioElementName = "radio_button";
		STYLE.radioSelectedElementName = "radio_button_selected";
		STYLE.arrowUpElementName = "arrow_up";
		STYLE.arrowRightElementName = "arrow_right";
		STYLE.arrowDownElementName = "arrow_down";
		STYLE.arrowLeftElementName = "arrow_left";
		STYLE.sliderBackgroundElementName = "slider_background";
		STYLE.sliderBarElementName = "slider_bar";
		STYLE.sliderEndCapLeftElementName = "slider_end_cap_left";
		STYLE.sliderEndCapRightElementName = "slider_end_cap_right";
		STYLE.maximizeElementName = "maximize";
		STYLE.minimizeElementName = "minimize";
		
		STYLE.backElementName = "arrow_back";
		STYLE.homeElementName = "home";
		
		STYLE.fontNameNormal = "visitor2";
		STYLE.fontNameBold = "visitor2";
		STYLE.fontNameItalic = "visitor2";
		STYLE.fontNameBoldItalic = "visitor2";
		
		STYLE.defaultBrowserTextScale = 0.5f;
		STYLE.defaultLabelScale = 1.5f;
		
		STYLE.browserPreviousPageElementName = "page_previous";
		STYLE.browserPreviousPagePressedElementName = null;
		STYLE.browserNextPageElementName = "page_next";
		STYLE.browserNextPagePressedElementName = null;
		
		STYLE.browserPageIndicatorElementName = "page_indicator";
		STYLE.browserPageIndicatorPressedElementName = null;
		STYLE.browserPageIndicatorCurrentElementName = "page_indicator_current";
		STYLE.browserPageIndicatorCurrentPressedElementName = null;

		INSTRUCTIONS_DIALOG_STYLE = new Style(STYLE);
		INSTRUCTIONS_DIALOG_STYLE.defaultBrowserTextScale = 0.31f;
	}
	
	public static void Init()
	{
		/*
		 * This can't easily be detected to be honest :-/
		 */
#if UNITY_STANDALONE_WIN
		InitStandaloneWin();
#endif
#if UNITY_STANDALONE_OSX
		InitStandaloneOSX();
#endif
#if UNITY_IPHONE
		InitIPhone();
#endif
#if UNITY_ANDROID
		InitAndroid();
#endif
	}
	
	public static void InitWebplayer()
	{
		CalculateScreenSizeAndPosition();
		
		LEVEL_SELECT_BUTTON_LABEL_SCALE = STYLE.defaultLabelScale * 0.28f;
		CONTROL_BUTTON_LABEL_SCALE = STYLE.defaultLabelScale * 0.2f;
		CONTROL_BUTTON_TITLE_SCALE = STYLE.defaultLabelScale * 0.37f;
		WAVE_INDICATOR_SCALE = STYLE.defaultLabelScale * 0.18f;
		SCORE_BAR_TITLE_SCALE = STYLE.defaultLabelScale * 0.19f;
		SCORE_BAR_LABEL_SCALE = STYLE.defaultLabelScale * 0.4f;
		GAME_OVER_TITLE_SCALE = STYLE.defaultLabelScale * 0.3f;
		GAME_OVER_LABEL_SCALE = STYLE.defaultLabelScale * 0.45f;
		GAME_OVER_LABEL_SMALL_SCALE = STYLE.defaultLabelScale * 0.3f;
		GAME_OVER_LABEL_TINY_SCALE = STYLE.defaultLabelScale * 0.2f;
	}
	
	protected static void InitStandaloneWin()
	{
		InitWebplayer();
	}

	protected static void InitStandaloneOSX()
	{
		InitWebplayer();
	}

	protected static void InitIPhone()
	{
		InitWebplayer();
	}

	protected static void InitAndroid()
	{
		InitWebplayer();
	}
	
	
	protected static void CalculateScreenSizeAndPosition()
	{
		float heightScale = Futile.screen.height / GAME_HEIGHT;
		float widthScale = Futile.screen.width / GAME_WIDTH;
		
		if(heightScale < widthScale)
		{
			screenScale = heightScale;
		}
		else
		{
			screenScale = widthScale;
		}
		
		if(!Preferences.IsZoomView())
		{
			screenScale = screenScale * 0.95f;
		}
		screenPosition = new Vector2(0,0);
	}
}

/*
 * Boots and runs the game as a single MonoBehaviour that the rest of the code reaches through the
 * static INSTANCE. Start loads preferences, sets up Futile with the orientations the player
 * allows, loads atlases and builds the layer stack: screens, then dialogs, then toasts, with
 * stencil sprites drawn over all three. ShowScreen, ShowDialog and ShowToast each replace whatever
 * that layer held before, keyed by an id or a running tween. SaveCurrentGame and RestoreSaveGame
 * move the level and player data through Preferences. Update counts the seconds that
 * ShowInterstitial uses to space out AdMob interstitials, and a coroutine starts RevMob and keeps
 * one link loaded.
 */
using Daldenix;
using GoogleMobileAds.Api;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CyberspaceDefenderBehaviour : MonoBehaviour
{
    public const string VERSION = "2.5";
    public const string ADMOB_AD_ID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

    // RevMob

    private static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>() {
        {"Android", "YOUR_REVMOB_ANDROID_APP_ID"},
        {"IOS", "YOUR_REVMOB_IOS_APP_ID"}
    };

    private RevMob _revmob = null;
    private RevMobLink _revmobLink = null;

    // Interstitial Ads
    protected static float INTERSTITIAL_AD_PERIOD_SECONDS = 600f; // period of the Interstitial ad show/load cycle in seconds

    protected InterstitialAd _interstitialAd;

    protected float _secondsSinceAdDisplayed;

    /// <summary>
    /// Null until Start runs; GameSounds and other callers dereference it without a check.
    /// </summary>
    public static CyberspaceDefenderBehaviour INSTANCE = null;
  
    protected FContainer _parentLayer;
    protected FContainer _screenLayer;
    protected FContainer _dialogLayer;
    protected FContainer _toastLayer;

    protected ScreenId _currentScreenId = ScreenId.NONE;
    protected BaseScreen _currentScreen = null;
    protected DialogId _currentDialogId = DialogId.NONE;
    protected CyberspaceDefenderDialog _currentDialog = null;
    protected Button _dialogLayerBackgroundButton;

    protected FContainer _toastContainer;
    protected FLabel _toastLabel;
    protected GoTweenConfig _toastDropTweenConfig;
    protected GoTweenConfig _toastRiseTweenConfig;
    protected GoTweenChain _toastTweenChain = null;

    public SoundPlayer soundPlayer;

    public Level currentLevel;

    public PlayerGameData playerGameData;

    private void Start()
    {
        // Set before anything else in Start, so code reached from the rest of Start, such as the
        // first screen's Start, can already use INSTANCE.
        INSTANCE = this;

        // Runs before the UI is built, so the stored mute flag and volume are already applied to
        // AudioListener.
        Preferences.Init();

        bool landscapeLeftOk = true;
        bool landscapeRightOk = true;
        bool portraitUpOk = true;
        bool portraitDownOk = true;

        int screenOrientPref = Preferences.GetScreenOrientation();

        // Any stored value other than portrait or landscape leaves all four orientations allowed,
        // the same as auto.
        if(screenOrientPref == Preferences.SCREEN_ORIENTATION_AUTO)
        {
            // do nothing
        }
        else if(screenOrientPref == Preferences.SCREEN_ORIENTATION_PORTRAIT)
        {
            landscapeLeftOk = false;
            landscapeRightOk = false;
        }
        else if(screenOrientPref == Preferences.SCREEN_ORIENTATION_LANDSCAPE)
        {
            portraitUpOk = false;
            portraitDownOk = false;
        }

        FutileParams fparams = new FutileParams(landscapeLeftOk, landscapeRightOk, portraitUpOk, portraitDownOk);

        fparams.AddResolutionLevel(480.0f, 1.0f, 1.0f, "");
        fparams.origin = new Vector2(0.5f, 0.5f);

        Futile.instance.Init(fparams);

        Futile.atlasManager.LoadAtlas("Atlases/1_main");

        Futile.atlasManager.LoadAtlas("Atlases/2_bg");
		Futile.atlasManager.LoadFont("visitor2", "visitor2", "Atlases/visitor2", 0, 0);

		Futile.atlasManager.GetFontWithName("visitor2").SetWidthOfLetterToMatch('1', '0');

        UIConstants.Init();

        soundPlayer = new SoundPlayer();
        
        // HandleResize repeats these three assignments after recomputing UIConstants; the children
        // follow because they sit inside this container.
        _parentLayer = new FContainer();
        _parentLayer.scale = UIConstants.screenScale;
        _parentLayer.x = UIConstants.screenPosition.x;
        _parentLayer.y = UIConstants.screenPosition.y;
        Futile.stage.AddChild(_parentLayer);

        // Children draw in the order they are added, so dialogs cover screens and toasts cover
        // both. The stencils added below are drawn over all three layers.
        _screenLayer = new FContainer();
        _parentLayer.AddChild(_screenLayer);

        _dialogLayer = new FContainer();
        _parentLayer.AddChild(_dialogLayer);

        _toastLayer = new FContainer();
        _parentLayer.AddChild(_toastLayer);

        FSprite backgroundStencilOuter = new FSprite("bg_outer_stencil");
        backgroundStencilOuter.scale = 30f;

        FSprite backgroundStencil = new FSprite("bg_stencil");
        backgroundStencil.scale = 1.5f;

        _parentLayer.AddChild(backgroundStencilOuter);
        _parentLayer.AddChild(backgroundStencil);

        _toastContainer = new FContainer();
        // 324 is the parked position, matching the rise target; the drop tween brings the toast
        // down to 276.
        _toastContainer.y = 324f;
        _toastLayer.AddChild(_toastContainer);

        FSprite toastSprite = new FSprite("toast");
        toastSprite.color = new Color(0.5f, 0.5f, 0.5f);
        _toastContainer.AddChild(toastSprite);

        _toastDropTweenConfig = new GoTweenConfig();
        _toastDropTweenConfig.floatProp("y", 276f);
        _toastDropTweenConfig.setEaseType(GoEaseType.Linear);

        _toastRiseTweenConfig = new GoTweenConfig();
        _toastRiseTweenConfig.floatProp("y", 324f);
        _toastRiseTweenConfig.setEaseType(GoEaseType.Linear);

        // Full-screen backdrop behind dialogs. It stays hidden until the first dialog opens, and
        // ShowDialog fades it between alpha 0 and 0.5.
        _dialogLayerBackgroundButton = new ChangeColorButton("dialog_layer_background", Color.white, Color.white);
        _dialogLayerBackgroundButton.scale = 10f;
        _dialogLayerBackgroundButton.isVisible = false;
        _dialogLayer.AddChild(_dialogLayerBackgroundButton);

        playerGameData = new PlayerGameData();

        // _currentScreenId starts as NONE, so this call passes ShowScreen's same-id guard.
        ShowScreen(ScreenId.LEVEL_SELECT);

        // StartRevMob waits one frame before starting RevMob and another before requesting the
        // first link.
        new Task(StartRevMob(), true);

        CreateAndLoadInterstitial();
    }

    private void Update()
    {
        // Counts up every frame whether or not an ad is loaded. Only ShowInterstitial lowers it.
        _secondsSinceAdDisplayed += Time.deltaTime;
    }

    public void HandleResize()
    {
        UIConstants.Init();

        _parentLayer.scale = UIConstants.screenScale;
        _parentLayer.x = UIConstants.screenPosition.x;
        _parentLayer.y = UIConstants.screenPosition.y;
    }
    
    /// <summary>
    /// Asking for the current id does nothing, so this cannot restart the active screen. An id with
    /// no matching screen, such as NONE, leaves the current screen and id unchanged. The old screen
    /// is removed before the new one is added and started.
    /// </summary>
    public void ShowScreen(ScreenId screenId)
    {
        if (_currentScreenId == screenId)
        {
            return;
        }

        BaseScreen nextScreen = null;

        if (screenId == ScreenId.LEVEL_SELECT)
        {
            nextScreen = new LevelSelectScreen();
        }
        else if (screenId == ScreenId.GAME_IN_PROGRESS)
        {
            nextScreen = new GameInProgressScreen();
        }
        else if (screenId == ScreenId.GAME_OVER)
        {
            nextScreen = new GameOverScreen();
        }
		else if (screenId == ScreenId.HIGHSCORES)
		{
			nextScreen = new HighscoresScreen();
		}

        if (nextScreen != null)
        {
            _currentScreenId = screenId;

            if (_currentScreen != null)
            {
                _currentScreen.RemoveFromContainer();
            }

            _currentScreen = nextScreen;
            _screenLayer.AddChild(_currentScreen);
            _currentScreen.Start();
        }
    }

    /// <summary>
    /// Asking for the current id returns at once, so ShowDialog(NONE) with nothing open is a no-op.
    /// Switching from MAIN_MENU to OPTIONS hides the menu and keeps the backdrop at its present
    /// alpha. Switching from OPTIONS to NONE hides the dialog and fades the backdrop out over 0.25
    /// s. Opening a dialog from none shows the backdrop at alpha 0 and fades it in to 0.5.
    /// </summary>
    public void ShowDialog(DialogId id)
    {
        if (_currentDialogId == id)
        {
            return;
        }

        // Records whether a backdrop is already showing. When it is, the new dialog reuses it
        // instead of fading it in again.
        bool usingExistingDialogLayerBackground = (_currentDialog != null);

        if (usingExistingDialogLayerBackground)
        {
            _currentDialog.Hide();
            _currentDialog = null;
            _currentDialogId = DialogId.NONE;

            if (id == DialogId.NONE)
            {
                GoTweenConfig fadeOutDialogBGTweenConfig = new GoTweenConfig();
                fadeOutDialogBGTweenConfig.floatProp("alpha", 0f);
                fadeOutDialogBGTweenConfig.setEaseType(GoEaseType.QuadIn);
                fadeOutDialogBGTweenConfig.onComplete(HideDialogLayerBackgroundComplete);
                Go.to(_dialogLayerBackgroundButton, 0.25f, fadeOutDialogBGTweenConfig);
            }
        }

        if (id == DialogId.MAIN_MENU)
        {
            _currentDialog = new MainMenuDialog();
            _currentDialogId = DialogId.MAIN_MENU;
        }
        else if (id == DialogId.OPTIONS)
        {
            _currentDialog = new OptionsDialog();
            _currentDialogId = DialogId.OPTIONS;
        }
        else if (id == DialogId.CREDITS)
        {
            _currentDialog = new CreditsDialog();
            _currentDialogId = DialogId.CREDITS;
        }
        else if (id == DialogId.INSTRUCTIONS)
        {
            _currentDialog = new InstructionsDialog();
            _currentDialogId = DialogId.INSTRUCTIONS;
        }
        else if(id == DialogId.PAUSE_MENU)
        {
            _currentDialog = new PauseMenuDialog();
            _currentDialogId = DialogId.PAUSE_MENU;
        }
        else if (id == DialogId.NEW_HIGHSCORE)
        {
            _currentDialog = new NewHighscoreDialog();
            _currentDialogId = DialogId.NEW_HIGHSCORE;
        }

        if (_currentDialog != null)
        {
            _currentDialog.SetScale(1f);
            _currentDialog.y = 12f;
            _currentDialog.Show(_dialogLayer);

            if (!usingExistingDialogLayerBackground)
            {
                // A fade-out still running from a dialog just closed would hide the backdrop.
                Go.killAllTweensWithTarget(_dialogLayerBackgroundButton);
                _dialogLayerBackgroundButton.isVisible = true;
                _dialogLayerBackgroundButton.alpha = 0f;

                GoTweenConfig fadeInDialogBGTweenConfig = new GoTweenConfig();
                fadeInDialogBGTweenConfig.floatProp("alpha", 0.5f);
                fadeInDialogBGTweenConfig.setEaseType(GoEaseType.QuadOut);

                Go.to(_dialogLayerBackgroundButton, 0.25f, fadeInDialogBGTweenConfig);
            }
        }
    }

    /// <summary>
    /// True from the ShowDialog call that creates a dialog until ShowDialog(NONE) clears it.
    /// </summary>
    public bool IsDialogOpen()
    {
        return (_currentDialog != null);
    }
	
	/// <summary>
	/// Only one toast exists at a time: any running chain is destroyed and the old label removed
	/// first. The container jumps back to 324, drops for 0.25 s, holds for 2.5 s and rises for 0.25
	/// s, so 3 s in all. The label stays in place after the rise and is removed by the next call.
	/// </summary>
	public void ShowToast(string message)
	{
		if(_toastTweenChain != null)
		{
			_toastTweenChain.destroy();
		}
		
		if(_toastLabel != null)
		{
			_toastLabel.RemoveFromContainer();
		}
		
		_toastLabel = new FLabel(UIConstants.STYLE.fontNameBoldItalic, message);
		_toastLabel.color = UIConstants.STYLE.color;
		_toastLabel.scale = UIConstants.STYLE.defaultLabelScale * 0.5f;
		
		_toastContainer.y = 324f;
		_toastContainer.AddChild(_toastLabel);

		_toastTweenChain = new GoTweenChain();
		_toastTweenChain.append(new GoTween(_toastContainer, 0.25f, _toastDropTweenConfig));
		
		_toastTweenChain.appendDelay(2.5f);
		
		_toastTweenChain.append(new GoTween(_toastContainer, 0.25f, _toastRiseTweenConfig));

		// Go drops the chain by itself when it finishes; the field still holds it until the next
		// toast.
		_toastTweenChain.autoRemoveOnComplete = true;
		
		_toastTweenChain.play();
	}

    public void CreateLevel()
    {
        // Looks up the level by the name stored in Preferences, which RestoreSaveGame also keeps
        // in step.
        currentLevel = Levels.GetLevelByName(Preferences.GetSelectedLevelName());
    }

    /// <summary>
    /// Saves only while the game screen is active and returns false anywhere else. The data is
    /// written before the present flag that RestoreSaveGame checks first.
    /// </summary>
    public bool SaveCurrentGame()
    {
        if (_currentScreenId == ScreenId.GAME_IN_PROGRESS)
        {
            SaveGame saveGame = new SaveGame();
            saveGame.level = currentLevel;
            saveGame.playerGameData = playerGameData;
            Preferences.SetSaveGame(saveGame);

            Preferences.SetSaveGamePresent(true);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Bypasses ShowScreen and its same-id guard. It sets the id directly and calls the
    /// GameInProgressScreen overload of Start that takes the restored data. The selected level name
    /// is written back so later lookups match the restored level. It returns false when the flag is
    /// unset or the stored data is empty, and it does not clear the flag.
    /// </summary>
    public bool RestoreSaveGame()
    {
        if(Preferences.IsSaveGamePresent())
        {
            SaveGame restoredSaveGame = Preferences.GetSaveGame();

            if(restoredSaveGame == null)
            {
                return false;
            }

            currentLevel = restoredSaveGame.level;
            Preferences.SetSelectedLevelName(currentLevel.GetName());
            playerGameData = restoredSaveGame.playerGameData;

            _currentScreenId = ScreenId.GAME_IN_PROGRESS;

            if (_currentScreen != null)
            {
                _currentScreen.RemoveFromContainer();
            }
            
            _currentScreen = new GameInProgressScreen();
            _screenLayer.AddChild(_currentScreen);

            (_currentScreen as GameInProgressScreen).Start(restoredSaveGame);

            return true;
        }
        else
        {
            Debug.Log("couldn't restore game");
        }

        return false;
    }

    public void AbandonCurrentGame()
    {
        ShowScreen(ScreenId.GAME_OVER);
    }
    
    protected void HideDialogLayerBackgroundComplete(AbstractGoTween tween)
    {
        _dialogLayerBackgroundButton.isVisible = false;
    }
    
    /// <summary>
    /// Builds and loads a fresh interstitial and returns it, as well as storing it in the field.
    /// Each ad's close handler destroys that ad and calls this method again, so after every show a
    /// new load is already under way.
    /// </summary>
    public InterstitialAd CreateAndLoadInterstitial()
    {

        _interstitialAd = new InterstitialAd(ADMOB_AD_ID);

        // Called when the ad is closed.
        _interstitialAd.OnAdClosed += (sender, args) => {
            _interstitialAd.Destroy();
            _interstitialAd = CreateAndLoadInterstitial();
        };

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        
        // Load the interstitial with the request.
        _interstitialAd.LoadAd(request);

        return _interstitialAd;
    }

    /// <summary>
    /// Strictly greater: after exactly 600 s this still returns false.
    /// </summary>
    public bool IsTimeForInterstitial()
    {
        return (_secondsSinceAdDisplayed > INTERSTITIAL_AD_PERIOD_SECONDS);
    }

    /// <summary>
    /// If time since last Ad was displayed is greater than the load/display freqency, then show ad, else return.
    /// </summary>
    public bool ShowInterstitial()
    {
        if(!IsTimeForInterstitial())
        {
            return false;
        }
                
        // The field is null only before Start creates the first ad. This path starts a load and
        // leaves the counter alone, so the next call tries again.
        if (_interstitialAd == null)
        {
            CreateAndLoadInterstitial();
            return false;
        }

        if (_interstitialAd.IsLoaded())
        {
            _interstitialAd.Show();
            _secondsSinceAdDisplayed = 0f;
            return true;
        }
        else
        {
            _interstitialAd.Destroy();
            CreateAndLoadInterstitial();
            // When the ad has not loaded, it is replaced and the counter is set back by a quarter
            // period. For example, 610 s becomes 460 s, so the next attempt comes about 140 s
            // later instead of on the next call.
            _secondsSinceAdDisplayed -= INTERSTITIAL_AD_PERIOD_SECONDS * 0.25f;
        }

        return false;
    }

    private IEnumerator StartRevMob()
    {
        yield return null;

        _revmob = RevMob.Start(CyberspaceDefenderBehaviour.REVMOB_APP_IDS);

        yield return null;

        LoadNewRevMobLink();
    }

    /// <summary>
    /// Replaces the stored link. If RevMob has not started yet, it only logs and keeps the previous
    /// link.
    /// </summary>
    public void LoadNewRevMobLink()
    {
        if(_revmob != null)
        {
            _revmobLink = _revmob.CreateLink();
            Debug.Log("Called RevMob.CreateLink...");
        }
        else
        {
            Debug.Log("RevMob is null!");
        }
    }

    public bool IsRevMobLinkReady()
    {
        // Only checks for a link object, not whether that link has finished loading.
        return (_revmobLink != null);
    }

    public void OpenRevMobLink()
    {
        if (_revmobLink != null)
        {
            _revmobLink.Open();

            // A new link is requested as soon as the current one is opened.
            LoadNewRevMobLink();
        }
        else
        {
            Debug.Log("RevMob Link is null!");
        }
    }
}

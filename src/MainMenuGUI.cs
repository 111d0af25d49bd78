/*
 * Draws an immediate-mode OnGUI menu over the game and a helper that computes every button
 * rectangle from the screen size. MainMenuGUI keeps a few flags (_ShowGUI, _ShowAboutGUI,
 * _ShowRemoveAds, _ShowHelpPage); each OnGUI pass tests them in that order and draws only the
 * first screen that is set. Opening and closing the menu call GameManager.TogglePause, so pause
 * state depends on the opens and closes staying paired. ScreenRes is filled once in Awake, and all
 * drawing code then reads its public rects and font sizes.
 */
using UnityEngine;

public class MainMenuGUI : MonoBehaviour {

	/// <summary>
	/// Init runs only in Awake, so the rects follow the screen size at startup and do not move if
	/// the resolution changes later.
	/// </summary>
	ScreenRes _ScreenRes = new ScreenRes();

	// Info
	Language _LangBut = new Language();
	
	private GameManager _gameMgr ;
	private GooglePlayDownloadObb _downloadObb;

    // GUI stuffs

	GUIStyle _BtStyleTransp;
    GUIStyle _BtStyle;
    public Texture _ButtonCollapseTexture;
    public Texture _ButtonExpandTexture;
    
	public Texture _ButtonStopTexture;
    public Texture _ButtonPauseTexture;
    public Texture _ButtonPlayTexture;
	
	public Texture _ButtonPrevLevelTexture;
	public Texture _ButtonNextLevelTexture;
    public Texture[] _ButtonLevelsTexture;
    
	/// <summary>
	/// When _ShowGUI is true, OnGUI draws the menu and skips every other screen, whatever the other
	/// flags say.
	/// </summary>
	bool _ShowGUI = false;
    bool _ShowSettings = false;


	/// <summary>
	/// A value of 1 draws the three level buttons and 0 hides them; _levelsPageSave holds the value
	/// to restore when the menu or a sub-screen returns.
	/// </summary>
	int _levelsPage = 1;
	int _levelsPageSave = 1;

	// About
	bool _ShowAboutGUI = false;
	GUIStyle _BoxStyleAbout;
	public Texture2D _AboutBackground;

	// Unity Ads
	UnityAdsOnLoad _UnityAdsCtrl = null;
	bool _ShowRemoveAds = false;
	GUIStyle _BoxStylePub;
	public Texture2D _RemoveAdsBackground;
	private Texture2D _RemoveAdsBackgroundTex;

	
	// Remove Ads
	GUIStyle _BtDownloadStyle;


	// Help
	public Texture[] _ButtonHelpTextureIOS;
	public Texture[] _ButtonHelpTextureFRIOS;
	public Texture[] _ButtonHelpTextureAndroid;
	public Texture[] _ButtonHelpTextureFRAndroid;
	
	private Texture[] _ButtonHelpTexture;
	private Texture[] _ButtonHelpTextureFR;
	/// <summary>
	/// 0 means help is hidden; a value n &gt; 0 shows help texture n-1.
	/// </summary>
	int _ShowHelpPage = 0;
	GUIStyle _BtUrlStyle;

	/// <summary>
	/// Awake fills the rects before the first OnGUI pass, and every drawing method depends on them.
	/// </summary>
	void Awake(){
		_gameMgr = GameManager.GetGameManager();	
		_downloadObb = GetComponent<GooglePlayDownloadObb>();
 		_ScreenRes.Init (Screen.width, Screen.height);
		_LangBut.Init();

        AwakeUnityAds();
	}
	 
	void Start(){
	
	}
	
	public void Update(){
	
	}


	public void  UIShowGUI() {
		_ShowGUI = false;
	}

	/// <summary>
	/// Any mode other than the three tested here gives the label "None".
	/// </summary>
	public string GetSelectNextControllerLabel() {
		string bt = "None";
		if(_gameMgr.GetSelectedController() == IDEODPadRaceEx.VideoControlMode.CamDPad) bt="Cam + DPad";
		else if(_gameMgr.GetSelectedController() == IDEODPadRaceEx.VideoControlMode.CamAccel) bt="Cam + Accel";
		else if(_gameMgr.GetSelectedController() == IDEODPadRaceEx.VideoControlMode.VRAccel) bt="VR + Accel";
		return bt;
	}
	
	public void  UISelectNextController() {
		_gameMgr.SelectNextController();
	}	

	public void UIAbout() {
		_ShowAboutGUI = !_ShowAboutGUI;
		_ShowGUI = false;
	}

	// Select Level
	public void UISelectLevel() {
		// Any positive page becomes 0; 0 or a negative value becomes the saved page.
		if(_levelsPage > 0) _levelsPage = 0;
		else _levelsPage = _levelsPageSave;
	}

	public void UIQuit () {
		Application.Quit();
	}

	
	/// <summary>
	/// _BtStyle is GUI.skin.box itself, not a copy, so the font size and alignment set here also
	/// change the skin's box style for every other GUI.Box call. Because OnGUI can run several
	/// times per frame, this setup repeats on each pass.
	/// </summary>
	void OnGUI() {

		_BtStyleTransp = new GUIStyle();
        _BtStyle = GUI.skin.box;
		_BtStyle.fontSize = _ScreenRes._FontSize;
		_BtStyle.alignment = TextAnchor.MiddleCenter;

		if (_ShowGUI) {

			//
			// Masterplan Options
			//
		 	if (GUI.Button(_ScreenRes._ShowUIRect, _ButtonCollapseTexture, _BtStyle)) {
				_ShowGUI=false;
				_levelsPage = 0;
				_ShowSettings = false;

				// UnPause
				_gameMgr.TogglePause();
			}

			if (GUI.Button(_ScreenRes._CtrlSelectRect, GetSelectNextControllerLabel(), _BtStyle)) {
				UISelectNextController() ;
			}

			// About
			if (GUI.Button(_ScreenRes._AboutRect, _LangBut._StrAbout, _BtStyle)) {
				UIAbout();
			}


			string strSettings = _LangBut._StrSettings;
			// The arrow shows whether settings are open; when they are, the label is tinted cyan
			// and then reset to white so later buttons are not tinted.
			if (!_ShowSettings) {
				strSettings += " >";
				if (GUI.Button(_ScreenRes._SettingsRect, strSettings, _BtStyle)) {
					_ShowSettings = !_ShowSettings;
				}
			} else {
				strSettings += " <";
				GUI.contentColor = Color.cyan;
				if (GUI.Button(_ScreenRes._SettingsRect, strSettings, _BtStyle)) {
					_ShowSettings = !_ShowSettings;
				}
				GUI.contentColor = Color.white;
			}
			
			// Help
			if (GUI.Button(_ScreenRes._HelpRect, _LangBut._StrHelp, _BtStyle)) {
				// Clearing _ShowGUI and the other flags lets the OnGUI chain reach ShowHelpInfo on
				// the next pass.
				_ShowHelpPage = 1;
				_ShowAboutGUI = false;
				_ShowRemoveAds = false;
				_ShowGUI=false;
				_ShowSettings = false;
			}
			



			// The settings and the level grid share the right-hand column, so only one of them is
			// drawn.
			if (_ShowSettings) {
				UISettings();
			} else {
				UILevelsSelection();
			}			

			ShowRemoveAdsButton();
			
			if (GUI.Button(_ScreenRes._QuitRect, _LangBut._StrQuit, _BtStyle)) {
				UIQuit();
			}
		}
		else if(_ShowAboutGUI) {
			ShowAbout();
		}
		else if(_ShowRemoveAds) {
			ShowRemoveAdsInfo();
		}
		else if(_ShowHelpPage >0) {
			ShowHelpInfo();
		}
		else {

			//
			// Masterplan
			//
      		if (GUI.Button(_ScreenRes._HiddenRect, _ButtonExpandTexture, _BtStyleTransp)) {
				_ShowGUI=true;
				_levelsPage = _levelsPageSave;
				// Pause
				_gameMgr.TogglePause();
			}
			if(_gameMgr.IsVRMode()) { 
				if (GUI.Button(_ScreenRes._HiddenRectVR, _ButtonExpandTexture, _BtStyleTransp)) {
					_ShowGUI=true;
					_levelsPage = _levelsPageSave;
					// Pause
					_gameMgr.TogglePause();
				}
			}
		}
	}

	/// <summary>
	/// Each slider reads its current value from GameManager and writes the result back on every
	/// pass, even when it has not moved; its range comes from the matching Min/Max fields.
	/// </summary>
	void UISettings() {
		GUI.contentColor = Color.cyan;
		
		// accel sens
		GUI.skin.horizontalScrollbarThumb.fixedHeight = _BtStyle.fixedHeight;	
		string strAccelSens = _LangBut._AccelSensitivity + _gameMgr.GetAccelSensitivity().ToString("F2") + "%";
       	GUI.Label(_ScreenRes._OptAccelSensitivityRect, strAccelSens, _BtStyle);
		float accelSens = GUI.HorizontalSlider(
			_ScreenRes._OptAccelSensitivityRect
			, _gameMgr.GetAccelSensitivity()
            , _gameMgr.AccelSensitivityMin
            , _gameMgr.AccelSensitivityMax
			, _BtStyle
			, GUI.skin.horizontalScrollbarThumb);

		_gameMgr.SetAccelSensitivity(accelSens);

		
		// brake sens
		string strBrakeSens = _LangBut._BrakeSensitivity + ": " + _gameMgr.GetBrakeSensitivity().ToString("F2") + "%";
		GUI.Label(_ScreenRes._OptBrakeSensitivityRect, strBrakeSens, _BtStyle);
		float brakeSens = GUI.HorizontalSlider(
			_ScreenRes._OptBrakeSensitivityRect
			, _gameMgr.GetBrakeSensitivity()
			, _gameMgr.BrakeSensitivityMin
			, _gameMgr.BrakeSensitivityMax
			, _BtStyle
			, GUI.skin.horizontalScrollbarThumb);
		
		_gameMgr.SetBrakeSensitivity(brakeSens);
		
		// steering sens
		string strSteeringSens = _LangBut._SteeringSensitivity + ": " + _gameMgr.GetSteeringSensitivity().ToString("F2") + "%";
		GUI.Label(_ScreenRes._OptSteeringSensitivityRect, strSteeringSens, _BtStyle);
		float steeringSens = GUI.HorizontalSlider(
			_ScreenRes._OptSteeringSensitivityRect
			, _gameMgr.GetSteeringSensitivity()
			,  _gameMgr.SteeringSensitivityMin, _gameMgr.SteeringSensitivityMax
			, _BtStyle
			, GUI.skin.horizontalScrollbarThumb);
		
		_gameMgr.SetSteeringSensitivity(steeringSens);
		
		
		// cameye
		string strCamEyeDist = _LangBut._VRCamEyeDistance + ": " + (_gameMgr.GetVRCamEyeDistance()*100f).ToString("F2") + "cm";
		GUI.Label(_ScreenRes._OptCamEyeDistanceRect, strCamEyeDist, _BtStyle);
		float camEyeDist = GUI.HorizontalSlider(
			_ScreenRes._OptCamEyeDistanceRect
			, _gameMgr.GetVRCamEyeDistance()*100f
			, _gameMgr.VRCamEyeDistanceMin*100f, _gameMgr.VRCamEyeDistanceMax*100f
			, _BtStyle
			, GUI.skin.horizontalScrollbarThumb);
		
		_gameMgr.SetVRCamEyeDistance(camEyeDist/100f);
		
		
		// camoffcenter
		string strCamOffcenter = _LangBut._VRCamOffcenter + " = " + _gameMgr.GetVRCamOffcenter().ToString("F2") + "mm";
		GUI.Label(_ScreenRes._OptCamOffcenterRect, strCamOffcenter, _BtStyle);
		float camOffcenter = GUI.HorizontalSlider(
			_ScreenRes._OptCamOffcenterRect
			, _gameMgr.GetVRCamOffcenter()
			, _gameMgr.VRCamOffcenterMin, _gameMgr.VRCamOffcenterMax
			, _BtStyle
			, GUI.skin.horizontalScrollbarThumb);
		
		_gameMgr.SetVRCamOffcenter(camOffcenter);
		
		// reset
		if (GUI.Button(_ScreenRes._OptResetRect, "Reset", _BtStyle)) {
			_gameMgr.ResetPlayerSettingsToDefault();
		}
		
		
		// debug infos
		string strDebug = "Debug [ ]";
		// The label shows the current state as a checkbox, and clicking it flips the state.
		if (_gameMgr._DebugInfoVisible) strDebug = "Debug [x]";
		if (GUI.Button(_ScreenRes._OptDebugRect, strDebug, _BtStyle)) {
			_gameMgr.ToggleDebugInfoVisible();
		}
		
		// Normal color
		GUI.contentColor = Color.white;
	
	}

	void UILevelsSelection() {
		// Only indices 0 to 2 are drawn, so _ButtonLevelsTexture needs at least three entries and
		// the first three _LevelsRect cells are used.
		if(_levelsPage==1) {
			for (int i = 0; i <= 2; i++) {
				if (GUI.Button(_ScreenRes._LevelsRect[i] , _ButtonLevelsTexture[i] , _BtStyle)) {
					LoadLevel(i);
					// In the free build with level 1 or 2, LoadLevel has already toggled pause
					// once, so this second toggle cancels it and the pause state stays as it was
					// while the remove-ads screen shows.
					_gameMgr.TogglePause();
				}
			}
		}
	}


	// Load Level
	void LoadLevel( int lvl ) {
		Debug.Log("Load Level "+lvl);
		// In the free build, levels above 0 are not loaded. The remove-ads screen opens with that
		// level's picture as its background, and level 0 is loaded through GameManager. All other
		// loads go through GooglePlayDownloadObb.
		if(UnityAdsHelper._VERSION_TYPE == UnityAdsHelper.VersionType.Free && lvl >=1) {
			_ShowRemoveAds = true;
			// The level texture must be a Texture2D, or this cast throws.
			_RemoveAdsBackgroundTex = (Texture2D)_ButtonLevelsTexture[lvl];
			// This runs only from the grid, where _levelsPage is 1, so the saved page becomes 1
			// and the X button on the remove-ads screen restores the grid.
			_levelsPageSave = _levelsPage;
			_levelsPage = 0;
			_ShowGUI=false;
			_gameMgr.TogglePause();
			_gameMgr.LoadLevel(0);
		}
		else {
			_ShowGUI=false;
			_levelsPage = 0;
			_downloadObb.LoadLevel(lvl);

		}	
	}

	// About
	void ShowAbout()	{	
		About ab = new About();
		if (_BoxStyleAbout == null) {
			_BoxStyleAbout = new GUIStyle();
			_BoxStyleAbout.fontSize = _ScreenRes._FontSizeInfo;
			_BoxStyleAbout.alignment = TextAnchor.MiddleCenter;
			_BoxStyleAbout.wordWrap = true;
		}
		
		// The whole info area is a button, so a click anywhere returns to the menu. The credits
		// box drawn next sits on top of it.
		if (GUI.Button(_ScreenRes._InfoRect, _AboutBackground, _BtStyle)) {
			_ShowGUI = true;
			_ShowAboutGUI=false;
		}
		GUI.Box(_ScreenRes._InfoRect, ab.GetCredits(_ScreenRes._ScreenSizeInfo) );
	}

	
	// Ads
	void AwakeUnityAds(){
		GameObject adsctrl = GameObject.Find("_UnityAdsCtrl");
		// If no object has this name, _UnityAdsCtrl stays null.
		if(adsctrl != null) { 
			_UnityAdsCtrl = (UnityAdsOnLoad)adsctrl.GetComponent("UnityAdsOnLoad");
		}
	}
	
	void ShowPub()	{
		if(UnityAdsHelper._VERSION_TYPE == UnityAdsHelper.VersionType.Free) {
			_UnityAdsCtrl.Show();
		}
	}

	void ShowRemoveAdsButton() {
		// This applies to the free build only. Opening the remove-ads screen hides the menu, and
		// the background is reset to the generic image instead of a level picture.
		if(UnityAdsHelper._VERSION_TYPE == UnityAdsHelper.VersionType.Free) {
			if(GUI.Button(_ScreenRes._StopPubRect, _LangBut._StrRemoveAds, _BtStyle)) {
				_RemoveAdsBackgroundTex = _RemoveAdsBackground;
				_ShowRemoveAds = !_ShowRemoveAds;
				_ShowAboutGUI = false;
				if(_ShowRemoveAds) _ShowGUI=false;
			}
		}
	}
	
	void ShowRemoveAdsInfo()	{	
		// The styles are built on the first draw and reused after that; they copy the skin styles,
		// so editing them leaves the skin unchanged.
		if (_BoxStylePub == null) {
			_BoxStylePub = new GUIStyle(GUI.skin.box);
			_BoxStylePub.fontSize = _ScreenRes._FontSizeScore;
			_BoxStylePub.alignment = TextAnchor.MiddleCenter;
			_BoxStylePub.wordWrap = true;
		}
		
		GUI.DrawTexture(_ScreenRes._InfoRect, _RemoveAdsBackgroundTex);	
		GUI.Box(_ScreenRes._InfoRect, _LangBut._StrRemoveAdsInfo, _BoxStylePub);
		
		
		GUI.enabled=true;
		// The X button sits at the reopen-button spot and brings back the menu with the saved
		// level page. Pause is not toggled here, so the game stays paused from when the menu
		// opened.
		if (GUI.Button(_ScreenRes._HiddenRect, "X", _BtStyle)) {
			_ShowGUI = true;
			_ShowAboutGUI=false;
			_ShowRemoveAds = false;
			_levelsPage = _levelsPageSave;
		}

		if (_BtDownloadStyle == null) {
			_BtDownloadStyle = new GUIStyle(GUI.skin.button);
			_BtDownloadStyle.fontSize = _ScreenRes._FontSizeScore;
			_BtDownloadStyle.alignment = TextAnchor.MiddleCenter;
			_BtDownloadStyle.wordWrap = true;
		}
		if (GUI.Button(_ScreenRes._DownloadRect, _LangBut._StrBuyFullVersion, _BtDownloadStyle)) {
			Application.OpenURL(_LangBut._StrURLPaidVersion);
		}
	}

	// Help
	void ShowHelpInfo() {

		// The Android arrays are always chosen, and the IOS arrays are not read here.
		_ButtonHelpTexture = _ButtonHelpTextureAndroid;
		
		_ButtonHelpTextureFR = _ButtonHelpTextureFRAndroid;
		
		
		if(_ShowHelpPage>0) {
			Texture page = null;
			
			
			// French picks the French array, but the page count below comes from the non-French
			// array, so both arrays need the same length.
			if(Application.systemLanguage.ToString() == "French") {
				page	= _ButtonHelpTextureFR[_ShowHelpPage-1];
			}
			else {
				page	= _ButtonHelpTexture[_ShowHelpPage-1];
			}
			
			GUI.enabled=true;
			
			
			// Every page before the last is itself a button that moves on one page. With 3
			// textures, pages 1 and 2 move on, and page 3 shows the exit and link buttons.
			if (_ShowHelpPage < _ButtonHelpTexture.Length) {
				if (GUI.Button(_ScreenRes._InfoRectRedim, page)) {
					_ShowHelpPage++;
				}
			}
			else {
				GUI.DrawTexture(_ScreenRes._InfoRectRedim, page);	
				// Exit returns to the menu with the saved level page; pause is not toggled.
				if (GUI.Button(_ScreenRes._HiddenRectR, _ButtonExpandTexture, _BtStyle)) {
					_ShowGUI = true;
					_ShowHelpPage = 0;
					_levelsPage =_levelsPageSave;
				}

				if (_BtUrlStyle == null) {
					_BtUrlStyle = new GUIStyle(GUI.skin.button);
					_BtUrlStyle.fontSize = _ScreenRes._FontSizeScore;
					_BtUrlStyle.alignment = TextAnchor.MiddleCenter;
					_BtUrlStyle.wordWrap = true;
				}

				if (GUI.Button(_ScreenRes._BtOfficialRect, "Syribex", _BtUrlStyle)) {
					Debug.Log("syribex");
					Application.OpenURL(_LangBut._Str_APP_OFFICIAL_URL);					
				}

				if (GUI.Button(_ScreenRes._BtFacebookRect, "Facebook", _BtUrlStyle)) {
					Application.OpenURL(_LangBut._Str_APP_FACEBOOK_URL);					
				}

				if (GUI.Button(_ScreenRes._BtTwitterRect, "Twitter", _BtUrlStyle)) {
					Application.OpenURL(_LangBut._Str_APP_TWITTER_URL);					
				}

				// The Eval button opens the store link that matches the free or full build.
				if(UnityAdsHelper._VERSION_TYPE == UnityAdsHelper.VersionType.Free) {
					if (GUI.Button(_ScreenRes._BtEvalRect, "Eval", _BtUrlStyle)) {
						Application.OpenURL(_LangBut._Str_APP_ANDROID_FREE_URL);					
					}
				}
				else {
					if (GUI.Button(_ScreenRes._BtEvalRect, "Eval", _BtUrlStyle)) {
						Application.OpenURL(_LangBut._Str_APP_ANDROID_FULL_URL);					
					}
				}

			}			
		}
	}
}

/// <summary>
/// Builds a pixel grid from a 160x40 base button scaled by per-platform factors, with 15-pixel
/// margins. Columns are spaced by button width plus 15, and rows touch with no gap.
/// </summary>
public class ScreenRes {

	public string _ScreenSizeInfo;

	// Current screen resolution
	private float _WidthFactor=1f;
	private float _HeightFactor=1f;
	private int _SWidth= 1024;
	private int _SHeight = 768;

	// Masterplan
	public Rect _ShowUIRect = new Rect();
	public Rect _HiddenRect = new Rect();
	public Rect _HiddenRectR    = new Rect();
	public Rect _HiddenRectVR	= new Rect();
	public Rect _OptionsRect = new Rect();


	public Rect _CtrlSelectRect = new Rect();
	public Rect _HScoreRect     = new Rect();
	public Rect _AboutRect = new Rect();
	public Rect _NewGameRect = new Rect();
	public Rect _PauseRect = new Rect();
	public Rect[] _LevelsRect;

	public Rect _PrevLevelsRect = new Rect();
	public Rect _NextLevelsRect = new Rect();

	public Rect _SkipLevelRect = new Rect();
	public Rect _QuitRect = new Rect();

	// Info
	public Rect _InfoRectLog    = new Rect();
	public Rect _InfoRect = new Rect();
	public Rect _InfoRectRedim = new Rect();

	// Ads
	public Rect _StopPubRect = new Rect();
	
	// Help
	public Rect _HelpRect = new Rect();
	
	// Download button
	public Rect _DownloadRect = new Rect();
	public Rect _DownloadRectFull = new Rect();
	public Rect _DownloadRectLite = new Rect();
	
	// Options
	public Rect _SettingsRect = new Rect();
	public Rect _OptAccelSensitivityRect = new Rect();
	public Rect _OptBrakeSensitivityRect = new Rect();
	public Rect _OptSteeringSensitivityRect = new Rect();
	public Rect _OptCamEyeDistanceRect 	= new Rect();
	public Rect _OptCamOffcenterRect 	= new Rect();
	public Rect _OptResetRect			= new Rect();
	public Rect _OptDebugRect 			= new Rect();
	
	// Help Button
	public Rect _BtOfficialRect = new Rect();
	public Rect _BtFacebookRect = new Rect();
	public Rect _BtTwitterRect  = new Rect();
	public Rect _BtEvalRect     = new Rect();
	
	public int _FontSize = 20;
	public int _FontSizeInfo = 20;
	public int _FontSizeScore = 40;
	
	
	/// <summary>
	/// Every rect is empty until Init runs. For example, on Android at 1136x640 both factors are 2,
	/// BtW is 320 and BtH is 80, so bigBtW is 114, smallBtW is 205, wideBtW is 640 and lw is 160.
	/// </summary>
	public void Init(int width, int height){
		_SWidth = width;
		_SHeight = height;
		
		ComputeFactors();
		int bigBtW   =  GetBtW()*5/14;
		int smallBtW = GetBtW()*9/14;
		int wideBtW = GetBtW()*2;
		int bt00 = GetBtCol(0);
		int bt01 = bt00;
		// bt11 is the same spot as bt00, shifted into the right half of the screen.
		int bt11 = bt00+width/2;
		
		int cw = GetBtW();
		int rw = GetBtH();
		int lw = 2*GetBtH();
		
		_ShowUIRect = new Rect(bt00, GetBtRow(0), bigBtW,rw);
		_HiddenRect = new Rect(bt00, GetBtRow(0), bigBtW,rw);
		_HiddenRectR = new Rect(bt01, GetBtRow(0), bigBtW,rw);
		_HiddenRectVR = new Rect(bt11, GetBtRow(0), bigBtW,rw);
		// The controller button starts right after the big button. Together they span about one
		// column, 114 + 205 = 319 of 320, because integer division loses a pixel.
		_CtrlSelectRect = new Rect(bt00+bigBtW, GetBtRow(0),smallBtW,rw);

		_HelpRect = new Rect(bt00, GetBtRow(1), cw,rw);
		_AboutRect = new Rect(bt00, GetBtRow(2), cw,rw);
		_SettingsRect = new Rect(bt00, GetBtRow(3), cw,rw);

		_StopPubRect = new Rect(bt00, GetBtRow(4), cw,rw);
		_QuitRect = new Rect(bt00, GetBtRow(5), cw,rw);

		// Download button
		_DownloadRect = new Rect( _SWidth/2-cw/2, _SHeight-2*(rw+5), cw,rw);
		_DownloadRectFull = new Rect( _SWidth/4-cw/2, _SHeight-2*(rw+5), cw,rw);
		_DownloadRectLite = new Rect( _SWidth*3/4-cw/2, _SHeight-2*(rw+5), cw,rw);

		// Settings
		_OptAccelSensitivityRect = new Rect(GetBtCol(1), GetBtRow(0), wideBtW,rw);
		_OptBrakeSensitivityRect = new Rect(GetBtCol(1), GetBtRow(1), wideBtW,rw);
		_OptSteeringSensitivityRect = new Rect(GetBtCol(1), GetBtRow(2), wideBtW,rw);
		_OptCamEyeDistanceRect = new Rect(GetBtCol(1), GetBtRow(3), wideBtW,rw);
		_OptCamOffcenterRect = new Rect(GetBtCol(1), GetBtRow(4), wideBtW,rw);
		_OptResetRect = new Rect(GetBtCol(1), GetBtRow(5), wideBtW,rw);
		_OptDebugRect = new Rect(GetBtCol(1), GetBtRow(6), wideBtW,rw);
		

		// The info area is inset by the column-0 margin on left and right and by the row-0 margin
		// top and bottom; at 1136 wide, 1136 - 2*30 gives 1076.
		float scoreW = _SWidth - 2*GetBtCol(0);
		float scoreH = _SHeight - 2 * GetBtRow(0);
		
		_InfoRect = new Rect(GetBtCol(0),GetBtRow(0), scoreW, scoreH);
		_InfoRectLog = new Rect(bt00,GetBtRow(0), scoreW, 2*rw);
		// The height is width * 9 / 16, a 16:9 area for the help images.
		_InfoRectRedim = new Rect(GetBtCol(0),GetBtRow(0), scoreW, scoreW * 9f / 16f);

		// There are 23 cells in a repeating three-column by two-row block of lw squares. idx % 6
		// picks the cell and fills each column top then bottom, so indices 0, 6, 12 and 18 share a
		// position.
		int nl = 23;
		_LevelsRect = new Rect[nl];
		for(int idx = 0; idx<nl; idx++) {

			if (idx%6 == 0)	_LevelsRect[idx] = new Rect(GetBtCol(1), GetBtRow(0), lw, lw);
			if (idx%6 == 1)	_LevelsRect[idx] = new Rect(GetBtCol(1), GetBtRow(0)+lw, lw, lw);
			if (idx%6 == 2)	_LevelsRect[idx] = new Rect(GetBtCol(1)+lw, GetBtRow(0), lw, lw);
			if (idx%6 == 3)	_LevelsRect[idx] = new Rect(GetBtCol(1)+lw, GetBtRow(0)+lw, lw, lw);
			if (idx%6 == 4)	_LevelsRect[idx] = new Rect(GetBtCol(1)+2*lw, GetBtRow(0), lw, lw);
			if (idx%6 == 5)	_LevelsRect[idx] = new Rect(GetBtCol(1)+2*lw, GetBtRow(0)+lw, lw, lw);
		}

		_PrevLevelsRect = new Rect(GetBtCol(1), GetBtRow(4), lw,rw);
		_NextLevelsRect = new Rect(GetBtCol(1)+2*lw, GetBtRow(4), lw,rw);

		// The four link buttons form a 2x2 grid starting one smallBtW right of column 1, each one
		// button-height tall (lw/2).
		_BtOfficialRect = new Rect(GetBtCol(1)+smallBtW,GetBtRow(1), smallBtW, lw/2);
		_BtFacebookRect = new Rect(GetBtCol(1)+smallBtW,GetBtRow(1)+lw/2, smallBtW, lw/2);
		_BtTwitterRect = new Rect(GetBtCol(1)+2*smallBtW,GetBtRow(1), smallBtW, lw/2);
		_BtEvalRect = new Rect(GetBtCol(1)+2*smallBtW,GetBtRow(1)+lw/2, smallBtW, lw/2);		
	}
	
	/// <summary>
	/// Windows and macOS players and the Windows editor keep a factor of 1. Every other platform
	/// scales against a 568x320 reference.
	/// </summary>
	void ComputeFactors() {
		_FontSizeInfo = 20;
		_ScreenSizeInfo = " Resolution ("+_SWidth.ToString()+"x"+_SHeight.ToString()+")";
		
		if(Application.platform == RuntimePlatform.WindowsPlayer) {
			_ScreenSizeInfo = "Windows Player ("+_SWidth.ToString()+"x"+_SHeight.ToString()+")";
			_WidthFactor = 1f;
			_HeightFactor =1f;
			_FontSize = 20;
		}
		else if(Application.platform == RuntimePlatform.OSXPlayer) {
			_ScreenSizeInfo = "MacOSX Player ("+_SWidth.ToString()+"x"+_SHeight.ToString()+")";
			_WidthFactor = 1f;
			_HeightFactor =1f;
			_FontSize = 20;
		}
		else if(Application.platform == RuntimePlatform.WindowsEditor) {
			_ScreenSizeInfo = "Windows Editor ("+_SWidth.ToString()+"x"+_SHeight.ToString()+")";
			_WidthFactor = 1f;
			_HeightFactor =1f;
			_FontSize = 20;
		}
		else if(Application.platform == RuntimePlatform.OSXEditor) {
			_ScreenSizeInfo = "MacOSX Editor";
			_WidthFactor = _SWidth / 568f;
			// The height factor is truncated to an integer, so 700/320 = 2.19 gives 2, and any
			// height under 320 gives 0, which collapses the row heights to zero.
			_HeightFactor = (int) (_SHeight / 320f);
			// At a width factor of 2, the fonts become 30 for buttons and 18 for info.
			_FontSize = (int) (_WidthFactor * 15f);
			_FontSizeInfo = (int) (_WidthFactor * 9f);
		}
		else  {
			_ScreenSizeInfo = "Android";
			_WidthFactor = _SWidth / 568f;
			_HeightFactor = (int) (_SHeight / 320f);
			_FontSize = (int) (_WidthFactor * 15f);
			_FontSizeInfo = (int) (_WidthFactor * 9f);
		}
		
	}

	
	// Button scale and positions
	public int GetBtCol(int idx) {
		// Only the left margin scales with the width factor, while the 15-pixel gap does not. At
		// factor 2, column 1 is 30 + 335 = 365.
		return (int) (15f * _WidthFactor + (GetBtW () + 15f) // 15 inter-spacing
			* idx);
	}
	
	public int GetBtRow(int idx) {
		// At height factor 2, row 3 is 30 + 3*80 = 270.
		return (int) (15f * _HeightFactor + GetBtH () * (float) idx);
	}
	
	public int GetBtW() {
		return (int) (160f * _WidthFactor);
	}
	
	public int GetBtH() {
		return (int) (40f * _HeightFactor);
	}
}

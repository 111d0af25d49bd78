/*
 * Holds back level loading on Android until the main OBB expansion file exists, and shows a
 * download screen until then. Awake asks GooglePlayDownloader for that file. If it is already
 * present, LoadLevel passes the level straight to the game manager. Otherwise LoadLevel stores the
 * level and turns on an OnGUI overlay with a Download button. The button starts the fetch and a
 * coroutine that polls for the file, loads it through Unity's WWW cache and then calls
 * loadLevelEx, which sets the completion flags, hides the overlay and loads the stored level.
 */
using UnityEngine;
using System.Collections;

public static class CurrentBundleVersion
{
    public static readonly string version = "1.0";
}

public class GooglePlayDownloadObb : MonoBehaviour
{
    public Texture2D _BackgroundTex;

    /// <summary>
    /// The overlay is drawn only while this is true. LoadLevel sets it while the OBB is missing,
    /// and the X button or a successful load clears it.
    /// </summary>
    private bool _ShowAndroidOBBDownloaderGUI;
    private int _lvlToLoad = 0;
    private ScreenRes _ScreenRes = new ScreenRes();
    private GUIStyle _BoxStyleBox;
    private GUIStyle _BtStyleOBBD;
    private Language _LangBut = new Language();
    private GameManager _gameMgr;
    /// <summary>
    /// Only the first coroutine to get past polling starts a WWW load. The flag is cleared again on
    /// error so a later button press can retry.
    /// </summary>
    private bool _downloadStarted = false;
    /// <summary>
    /// Once true, LoadLevel skips the overlay and loads the level directly.
    /// </summary>
    private bool _downloadFinished = false;
    private string _logtxt;
    /// <summary>
    /// The last five log lines, oldest at index 0. Unused slots stay null, and appending null adds
    /// nothing.
    /// </summary>
    private string[] _logtxtArray = new string[5];
    private long msgId = 0;

    private string _expPath;

    // file size in Mega bytes
    private int _szMbDownloadSize = 180;

    /// <summary>
    /// Stores the level even when the overlay is shown, so loadLevelEx can load it after the
    /// download.
    /// </summary>
    public void LoadLevel(int lvl)
    {
        this._lvlToLoad = lvl;

        if (!this._downloadFinished)
        {
            this._ShowAndroidOBBDownloaderGUI = true;
        }
        else
        {
            this._gameMgr.LoadLevel(this._lvlToLoad);
            this._ShowAndroidOBBDownloaderGUI = false;
        }
    }

    void Awake()
    {
        // Layout rectangles and font sizes come from the screen size, so this must run
        // before the first OnGUI.
        _ScreenRes.Init(Screen.width, Screen.height);
        _LangBut.Init();
        _gameMgr = GameManager.GetGameManager();

        // A null path means external storage is unavailable. _downloadFinished then stays false,
        // and the overlay will show the storage error.
        this._expPath = this.GetExpansionFilePath();
        if (this._expPath != null)
        {
            string mainOBBPath = this.GetMainOBBPath(this._expPath);

            if (mainOBBPath != null)
            {
                this._ShowAndroidOBBDownloaderGUI = false;
                this._downloadFinished = true;
            }
        }
    }

    private string GetExpansionFilePath()
    {
        return GooglePlayDownloader.GetExpansionFilePath();
    }

    private string GetMainOBBPath(string expPath)
    {
        return GooglePlayDownloader.GetMainOBBPath(expPath);
    }

    private string GetPatchOBBPath(string expPath)
    {
        return GooglePlayDownloader.GetPatchOBBPath(expPath);
    }

    private void FetchOBB()
    {
        GooglePlayDownloader.FetchOBB();
    }

    /// <summary>
    /// Shifts the lines up by one, drops the oldest and appends the new one. After seven messages,
    /// the array holds messages 3 to 7.
    /// </summary>
    private void log(string t)
    {
        for (int it = 0; it < 4; it++)
        {
            this._logtxtArray[it] = this._logtxtArray[it + 1];
        }

        msgId++;
        // The id is right-aligned to five characters, so message 42 reads "   42:" followed by the
        // text.
        this._logtxtArray[4] = msgId.ToString().PadLeft(5, ' ') + ":" + t + "\n";

        this._logtxt = string.Empty;
        for (int it = 0; it < 5; it++)
        {
            this._logtxt += this._logtxtArray[it];
        }
    }

    /// <summary>
    /// Changes only the size shown in the download prompt.
    /// </summary>
    public void SetDownloadMbSize(int szMbDownloadSize)
    {
        this._szMbDownloadSize = szMbDownloadSize;
    }

    void OnGUI()
    {
        if (this._ShowAndroidOBBDownloaderGUI)
        {
            if (this._BtStyleOBBD == null)
            {
                this._BtStyleOBBD = GUI.skin.box;
                this._BtStyleOBBD.fontSize = _ScreenRes._FontSize;
                this._BtStyleOBBD.alignment = TextAnchor.MiddleCenter;
                this._BtStyleOBBD.wordWrap = true;
            }

            GUI.DrawTexture(this._ScreenRes._InfoRect, this._BackgroundTex);

            // platform is not android
            if (!GooglePlayDownloader.RunningOnAndroid())
            {
                GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
                return;
            }

            // The path is read again on every GUI pass, so the screen updates if storage becomes
            // available later.
            this._expPath = this.GetExpansionFilePath();
            if (this._expPath == null)
            {
                GUI.Label(this._ScreenRes._InfoRectLog, this._LangBut._StrAndroidErrExternalStorage, this._BtStyleOBBD);
            }
            else
            {
                string mainOBBPath = this.GetMainOBBPath(this._expPath);
                // The prompt and button appear only while the main OBB is missing. After that,
                // only the log and the X button remain.
                if (mainOBBPath == null)
                {
                    if (this._BoxStyleBox == null)
                    {
                        this._BoxStyleBox = new GUIStyle(GUI.skin.box);
                        this._BoxStyleBox.fontSize = this._ScreenRes._FontSizeScore;
                        this._BoxStyleBox.alignment = TextAnchor.MiddleCenter;
                        this._BoxStyleBox.wordWrap = true;
                    }

                    GUI.Box(this._ScreenRes._InfoRect, this._LangBut.GetStrAndroidDownload(this._szMbDownloadSize), this._BoxStyleBox);
                    // Each press starts another coroutine. _downloadStarted keeps the extra ones
                    // from loading the file a second time.
                    if (GUI.Button(this._ScreenRes._DownloadRect, "Download !"))
                    {
                        this.FetchOBB();

                        StartCoroutine(this.loadLevel());
                    }
                }
            }

            // Hides the overlay without loading the level. Calling LoadLevel again brings it back.
            if (GUI.Button(this._ScreenRes._HiddenRect, "X", this._BtStyleOBBD))
            {
                this._ShowAndroidOBBDownloaderGUI = false;
            }

            GUI.Label(this._ScreenRes._InfoRectLog, this._logtxt, this._BtStyleOBBD);
        }
    }

    protected IEnumerator loadLevel()
    {
        string mainPath;
        // wait for the main obb file to exist
        do
        {
            yield return new WaitForSeconds(0.5f);
            mainPath = this.GetMainOBBPath(this._expPath);
            // A null path adds nothing to the concatenation, so the log shows the prefix alone
            // while waiting.
            this.log("Waiting mainPath " + mainPath);
        }
        while (mainPath == null);

        if (!this._downloadStarted)
        {
            this._downloadStarted = true;

            string uri = "file://" + mainPath;
            this.log("Downloading " + uri);
            // Opens the local OBB as an asset bundle through Unity's cache, keyed by this file URL
            // and version 0.
            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;

            if (www.error != null)
            {
                this.log("wwww error " + www.error);
                this._downloadStarted = false;
            }
            else
            {
                this.loadLevelEx();
            }
        }
    }

    /// <summary>
    /// Sets both flags so any coroutine still running is stopped by the _downloadStarted check, and
    /// later LoadLevel calls go straight to the game manager.
    /// </summary>
    protected void loadLevelEx()
    {
        this.log("Download success");
        this._downloadStarted = true;
        this._downloadFinished = true;
        this._ShowAndroidOBBDownloaderGUI = false;
        this._gameMgr.LoadLevel(this._lvlToLoad);
    }
}

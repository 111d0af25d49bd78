/*
 * Supplies the game's UI text in English, with French used when Application.systemLanguage reports
 * French. Init must run before any text field is read. Each helper it calls assigns the English
 * text and then overwrites it when the check matches, so every other system language gets English.
 * The download prompt is built on demand by GetStrAndroidDownload because it contains the download
 * size. The store and social link fields are set when the object is constructed, and Init copies
 * the Android full-version link into _StrURLPaidVersion.
 */
using UnityEngine;
using System;

public class Language {

    // STRINGS
    public string _StrNewGame;
    public string _StrOptions;
    public string _StrQuit;
    public string _StrHighscores;
    public string _StrAbout;
    public string _StrHelp;
    public string _StrRemoveAds;
    public string _StrRemoveAdsInfo;
    public string _StrBuyFullVersion;
    public string _StrBuyLiteVersion;
    public string _StrURLPaidVersion;
    public string _StrURLLiteVersion;
    public string _StrPrevLevels;
    public string _StrNextLevels;
    /// <summary>
    /// Rebuilt and overwritten on every GetStrAndroidDownload call. Only that method's return value
    /// is meant to be used.
    /// </summary>
    private string _StrAndroidDownload;
    public string _StrAndroidErrExternalStorage;

    /// <summary>
    /// These link fields are set by field initializers, so they hold values even before Init runs.
    /// </summary>
    public string _Str_APP_OFFICIAL_URL = "http://syribex.example/vr-racing";
    public string _Str_APP_FACEBOOK_URL = "http://facebook.com/pages/VR-Experience/000000000000000";
    public string _Str_APP_TWITTER_URL = "https://twitter.com/syribex";
    public string _Str_APP_IOS_FULL_URL = "https://itunes.apple.com/us/app/vr-experience/id000000000";
    public string _Str_APP_IOS_FREE_URL = "https://itunes.apple.com/fr/app/vr-experience-free/id000000001";
    public string _Str_APP_ANDROID_FULL_URL = "https://play.google.com/store/apps/details?id=com.syribex.vrracing";
    public string _Str_APP_ANDROID_FREE_URL = "https://play.google.com/store/apps/details?id=com.syribex.vrracingfree";

    // VR RACING STRING
    public string _StrSettings;
    public string _AccelSensitivity;
    public string _BrakeSensitivity;
    public string _SteeringSensitivity;
    public string _VRCamEyeDistance;
    public string _VRCamOffcenter;

    /// <summary>
    /// Every public text field stays null until this runs. _StrURLLiteVersion is never assigned
    /// here, so it stays null.
    /// </summary>
    public void Init()
    {
        InitStrNewGame();
        InitStrOptions();
        InitStrQuit();
        InitStrHighscores();
        InitStrAbout();
        InitStrHelp();
        InitStrRemoveAds();
        InitStrNextLevels();
        InitStrAndroidErrExternalStorage();
        InitVRMode();
    }

    void InitStrNewGame()
    {
        // default language is english
        _StrNewGame = "Select Scene";

        // Compares the enum's name as a string. SystemLanguage.French converts to "French", so
        // that value alone selects the French text.
        if (Application.systemLanguage.ToString() == "French")
        {
            _StrNewGame = "Selection Scene";
        }
    }

    void InitStrOptions()
    {
        _StrOptions = "Options";

        if (Application.systemLanguage.ToString() == "French")
        {
            // The French text is the same as the English default, so the branch leaves the value
            // as it is.
            _StrOptions = "Options";
        }
    }

    void InitStrQuit()
    {
        _StrQuit = "Quit";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrQuit = "Quitter";
        }
    }

    void InitStrHighscores()
    {
        _StrHighscores = "Highscores";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrHighscores = "Meilleurs scores";
        }
    }

    void InitStrAbout()
    {
        _StrAbout = "About";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrAbout = "A propos";
        }
    }

    void InitStrHelp()
    {
        _StrHelp = "Help";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrHelp = "Aide";
        }
    }

    void InitStrRemoveAds()
    {
        _StrRemoveAds = "Full game";
        // Each \n becomes a line break when the string is drawn in a GUI label.
        _StrRemoveAdsInfo = "Only 2 tracks are available in the free version.\nTo support VR Racing development,\n unlock the full game and remove ads,\nfeel free to buy the complete version\n(3 tracks, no ads) on Google Play";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrRemoveAds = "Jeu complet";
            _StrRemoveAdsInfo = "Seules 2 circuits sont disponibles dans la version gratuite.\nPour soutenir le développement de VR Racing,\ndébloquer le jeu complet et supprimer la pub\nvous pouvez acheter la version complète\n(3 circuits pas de pub) sur Google Play";
        }

        // Set the same way for every language. It points at the Android full-version store page.
        _StrURLPaidVersion = _Str_APP_ANDROID_FULL_URL;

        // Uses if/else instead of default-then-override, but the outcome is the same. French gets
        // the French labels and every other language gets English.
        if (Application.systemLanguage.ToString() == "French")
        {
            _StrBuyFullVersion = "Version complète";
            _StrBuyLiteVersion = "Version Lite";
        }
        else
        {
            _StrBuyFullVersion = "Full version";
            _StrBuyLiteVersion = "Lite version";
        }
    }

    void InitStrNextLevels()
    {
        _StrNextLevels = "Next Levels";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrNextLevels = "Suivant";
        }

        // prev
        _StrPrevLevels = "Prev Levels";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrPrevLevels = "Précedent";
        }
    }

    /// <summary>
    /// Example: with 180, an English system returns "The application needs to download 180MB of
    /// game content." followed by the WiFi advice. There is no space before MB.
    /// </summary>
    public string GetStrAndroidDownload(int szMBToDownload)
    {
        _StrAndroidDownload = "The application needs to download ";
        _StrAndroidDownload += szMBToDownload.ToString();
        _StrAndroidDownload += "MB of game content.\n It's recommended to use WiFi connexion.";

        if (Application.systemLanguage.ToString() == "French")
        {
            // The English string built above is discarded and rebuilt from scratch in French,
            // using "Mo" as the unit.
            _StrAndroidDownload = "L'application a besoin de télécharger ";
            _StrAndroidDownload += szMBToDownload.ToString();
            _StrAndroidDownload += "Mo de données supplémentaires.\nIl est recommandé d'utiliser une connexion WiFi";
        }

        return _StrAndroidDownload;
    }

    /// <summary>
    /// This text is shown on the OBB overlay when GooglePlayDownloader returns no expansion path.
    /// </summary>
    void InitStrAndroidErrExternalStorage()
    {
        _StrAndroidErrExternalStorage = "External storage is not available!";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrAndroidErrExternalStorage = "Stockage externe non disponible";
        }
    }

    /// <summary>
    /// Labels for the racing settings. _StrSettings is "Options" in both languages.
    /// </summary>
    void InitVRMode()
    {
        _StrSettings = "Options";
        _AccelSensitivity = "Throtle sensitivity";
        _BrakeSensitivity = "Brake sensitivity";
        _SteeringSensitivity = "Steering sensitivity";
        _VRCamEyeDistance = "Eye spacing";
        // The "(smartphone=0)" hint inside the text itself tells players to use 0 on a phone.
        _VRCamOffcenter = "Offcenter (smartphone=0)";

        if (Application.systemLanguage.ToString() == "French")
        {
            _StrSettings = "Options";
            _AccelSensitivity = "Sensibilité accélerateur";
            _BrakeSensitivity = "Sensibilité frein";
            _SteeringSensitivity = "Sensibilité direction";
            _VRCamEyeDistance = "Ecartement yeux";
            _VRCamOffcenter = "Decentrage (smartphone=0)";
        }
    }
}

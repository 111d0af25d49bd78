// Stand-in for Google Play's OBB downloader plugin. The device and Play's download service are not
// rebuilt: external storage is the folder that EXTERNAL_STORAGE names, and FetchOBB writes a small
// main OBB there in place of the download.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() => Application.platform == RuntimePlatform.Android;

    /// <summary>Null when external storage is not mounted.</summary>
    public static string GetExpansionFilePath()
    {
        string storage = Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
        return Directory.Exists(storage) ? Path.Combine(storage, "Android", "obb") : null;
    }

    public static string GetMainOBBPath(string expansionPath) => FirstFile(expansionPath, "main.*.obb");

    public static string GetPatchOBBPath(string expansionPath) => FirstFile(expansionPath, "patch.*.obb");

    static string FirstFile(string folder, string pattern) =>
        Directory.Exists(folder) ? Directory.GetFiles(folder, pattern).OrderBy(f => f).FirstOrDefault() : null;

    public static void FetchOBB()
    {
        string path = GetExpansionFilePath();
        if (path == null) return;
        Directory.CreateDirectory(path);
        File.WriteAllText(Path.Combine(path, "main.1.obb"), "OBB");
    }
}

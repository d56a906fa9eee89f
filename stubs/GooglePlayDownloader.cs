// Stand-in for Google Play's expansion-file (OBB) downloader plug-in: the "download" writes a placeholder file.
using System;
using System.IO;

public static class GooglePlayDownloader
{
    /// <summary>
    /// The folder from EXPANSION_FILES_DIR, else Application.persistentDataPath; null when that
    /// folder does not exist (no external storage).
    /// </summary>
    public static string GetExpansionFilePath()
    {
        string folder = Environment.GetEnvironmentVariable("EXPANSION_FILES_DIR");
        if (string.IsNullOrEmpty(folder))
        {
            folder = UnityEngine.Application.persistentDataPath;
        }
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
        {
            return null;
        }
        return folder;
    }

    /// <summary>
    /// The full path of the main expansion file (main.&lt;version&gt;.&lt;package&gt;.obb) in the
    /// folder, or null when there is none. With several, the first by name is taken.
    /// </summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (string.IsNullOrEmpty(expansionFilePath) || !Directory.Exists(expansionFilePath))
        {
            return null;
        }
        string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string file in files)
        {
            if (file.EndsWith(".obb", StringComparison.Ordinal))
            {
                return file;
            }
        }
        return null;
    }

    /// <summary>
    /// Stands in for the store's download: writes main.1.&lt;identifier&gt;.obb into the folder at
    /// once. Does nothing when there is no folder.
    /// </summary>
    public static void FetchOBB()
    {
        string folder = GetExpansionFilePath();
        if (folder == null)
        {
            return;
        }
        string path = Path.Combine(folder, "main.1." + UnityEngine.Application.identifier + ".obb");
        File.WriteAllText(path, "Stand-in main expansion file written by the GooglePlayDownloader stand-in.\n");
        UnityEngine.Debug.Log("GooglePlayDownloader stand-in: wrote main expansion file " + path);
    }
}

using System.IO;
using UnityEngine;

namespace Utility.Export
{
    /// <summary>Opens the data files the game ships in StreamingAssets.</summary>
    public static class CustomFileReader
    {
        /// <summary>The file at <paramref name="path"/> under StreamingAssets, or null when there is none.</summary>
        public static Stream OpenFile(string path)
        {
            string fullPath = Path.Combine(Application.streamingAssetsPath, path);
            if (!File.Exists(fullPath))
            {
                return null;
            }
            return File.OpenRead(fullPath);
        }
    }
}

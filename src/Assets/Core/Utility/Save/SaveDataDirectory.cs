/*
 * Builds save file paths of the form persistentDataPath/Save/<name>.json, and creates the Save
 * directory whenever a path is requested and the directory is missing, so callers can write to the
 * path straight away.
 */
using System.IO;
using UnityEngine;
namespace SaveData
{
    public static class SaveDataDirectory
    {
        static string extention = ".json";
        public static string SaveDataFileDirectory => Application.persistentDataPath + "/Save";
        static string SaveDataPath(string saveFileName)
        {
            // For example, "PlayerSaveData" becomes <persistentDataPath>/Save/PlayerSaveData.json.
            var path = SaveDataFileDirectory + "/" + saveFileName + extention;
            if (!Directory.Exists(SaveDataFileDirectory)) Directory.CreateDirectory(SaveDataFileDirectory);
            return path;
        }
        public static string SaveSettingPath => SaveDataPath("Setting");
        public static string PlayerSaveDataFilePath => SaveDataPath("PlayerSaveData");
        public static string StageSaveDataFilePath => SaveDataPath("StageSaveData");
        public static string FlagSaveDataFilePath => SaveDataPath("FlagSaveData");
    }
}

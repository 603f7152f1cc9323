/*
 * Takes snapshots of the player and the current stage and writes them as JSON, together with a new
 * setting object and the flag manager's save data, each to its own file. LoadExecutor treats the
 * setting file as the sign that a save exists.
 */
using UnityEngine;
using System.IO;
using Field;
namespace SaveData
{
    public class SaveExecutor 
    {
        PlayerFieldData playerFieldData;
        CurrentStageController currentStageController;
        public SaveExecutor(PlayerFieldData playerFieldData, CurrentStageController currentStageController)
        {
            this.playerFieldData = playerFieldData;
            this.currentStageController = currentStageController;
        }
        public void Save()
        {
            PlayerSaveData playerSaveData = new(playerFieldData);
            StageSaveData stageSaveData = new(currentStageController);

            DataExport(playerSaveData, SaveDataDirectory.PlayerSaveDataFilePath);
            DataExport(stageSaveData, SaveDataDirectory.StageSaveDataFilePath);
            // The setting file holds no player data; writing it is what marks the save as present
            // for IsExistsSaveData.
            DataExport(new SaveDataSetting(), SaveDataDirectory.SaveSettingPath);
            DataExport(FlagManager.Instance.SaveData, SaveDataDirectory.FlagSaveDataFilePath);
        }

        void DataExport(AbstractSaveData originData,string path)
        {
            // With append set to false, the file is truncated, so each save fully replaces the
            // last one.
            StreamWriter sw = new(path, false);
            sw.Write(originData.DataToJson());
            sw.Flush();
            sw.Close();
        }
    }
}

/*
 * Rebuilds the player and stage state from the JSON files SaveExecutor writes, and does nothing
 * when the setting file can't be read. Load replaces the caller's PlayerFieldData and stage id
 * through ref parameters. It restores possessed items before installed ones, and owned skills
 * before installed ones, because each install slot looks up its entry by index in the possessed
 * list. Parameters are recalculated only after every container is filled. The position, stage id
 * and flags are restored last.
 */
using System.Linq;
using UnityEngine;
namespace SaveData
{
    public class LoadExecutor
    {
        static SaveDataSetting setting;
        public static void Load(Transform playerTransform,ref Field.PlayerFieldData playerFieldData,ref int currentStageId)
        {
            // The save counts as present only when the setting file exists and parses to a
            // non-null object.
            if (!IsExistsSaveData) return;

            var playerSaveData = DataLoad<PlayerSaveData>(SaveDataDirectory.PlayerSaveDataFilePath);
            playerFieldData = new(playerTransform, playerSaveData.TotalExp, playerSaveData.CurrentHp,playerSaveData.Fragment);
            // PossessionItemIds and PossessionItemCounts are parallel lists paired by index.
            for (int i = 0; i < playerSaveData.PossessionItemIds.Count; i++)
            {
                playerFieldData.ItemContainer.StoreItem(
                    new(playerSaveData.PossessionItemIds[i],
                        playerSaveData.PossessionItemCounts[i]
                    ));
            }

            for (int i = 0; i < playerSaveData.InstalledItemIds.Count; i++)
            {
                var installedItemid = playerSaveData.InstalledItemIds[i];
                // Install slot i gets the first possessed item with that id, passed as its index
                // in PossessionItems.
                var installedItem = playerFieldData.ItemContainer.PossessionItems.FirstOrDefault(item => item.Id == installedItemid);
                playerFieldData.ItemContainer.Install(playerFieldData.ItemContainer.PossessionItems.IndexOf(installedItem), i);
            }

            foreach (var collectedDataId in playerSaveData.CollectedDataIds)
            {
                playerFieldData.collectedDataIds.Add(collectedDataId);
            }

            foreach (var ownedSkillId in playerSaveData.PossessionSkillIds)
            {
                playerFieldData.SkillContainer.Get(ownedSkillId);
            }

            for (int i = 0; i < playerSaveData.InstalledSkillIds.Count; i++)
            {
                var installedSkillId = playerSaveData.InstalledSkillIds[i];
                // Skills are installed by their index in PossessionSkillIds, which the Get calls
                // above have just filled.
                playerFieldData.SkillContainer.Install(playerFieldData.SkillContainer.PossessionSkillIds.IndexOf(installedSkillId), i);
            }

            // Runs after all items and skills are installed, so the derived values include them.
            playerFieldData.ParameterUpdate();

            playerTransform.position = playerSaveData.Position;

            var stageSaveData = DataLoad<StageSaveData>(SaveDataDirectory.StageSaveDataFilePath);
            currentStageId = stageSaveData.StageId;


            var flagSaveData = DataLoad<FlagSaveData>(SaveDataDirectory.FlagSaveDataFilePath);
            FlagManager.Instance.Load(flagSaveData);
        }

        static void PreLoad()
        {
            setting = DataLoad<SaveDataSetting>(SaveDataDirectory.SaveSettingPath);
        }

        public static bool IsExistsSaveData
        {
            get
            {
                // The setting file is read again on every access to this property.
                PreLoad();
                return setting != null;
            }
        }

        static T DataLoad<T>(string path)
        {
            // A missing file yields default(T), which is null for reference types;
            // IsExistsSaveData relies on that.
            if (!System.IO.File.Exists(path)) return default;

            System.IO.StreamReader sr = new System.IO.StreamReader(path);
            string jsonString = sr.ReadToEnd();
            sr.Close();
            // Parses the text with Unity's JsonUtility into a new T.
            return JsonUtility.FromJson<T>(jsonString);
        }
    }
}

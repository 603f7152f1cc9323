/*
 * Gives the player the collect entries a finished talk grants, with the fragments they bring, and
 * writes each gain to Log. Initialize supplies the player data before Execute; Log keeps growing
 * across calls until ResetLog clears it, and each entry ends with LogSeparator.
 */
using UnityEngine;

namespace Field.Event.Talk
{
    /// <summary>
    /// 会話で手に入るものを渡し、ログに残す
    /// </summary>
    public class TalkEventActionExecuter : MonoBehaviour
    {
        [SerializeField] private MasterCollectDatabaseReader collectDatabaseReader;

        /// <summary>
        /// ログの区切り　表示する時に末尾の区切りは除かれる
        /// </summary>
        private static string LogSeparator => "、" + TextPreset.LinefeedCode;

        private PlayerFieldData playerFieldData;

        public string Log { get; private set; } = "";

        public void Initialize(PlayerFieldData playerFieldData)
        {
            this.playerFieldData = playerFieldData;
        }

        public void ResetLog()
        {
            Log = "";
        }

        public void Execute(TalkEventData data)
        {
            foreach (var id in data.CollectDataIds)
            {
                // An already collected id gives nothing; an id listed twice in one talk is given
                // once, since it is recorded before the next one is checked.
                if (playerFieldData.collectedDataIds.Contains(id)) continue;

                var collectData = collectDatabaseReader.Data(id);
                playerFieldData.collectedDataIds.Add(id);
                Log += TextPreset.TextFrameGenerate("図鑑", collectData.Name) + LogSeparator;

                // The gain is read as the container's change, not as GettableFragment, and is
                // logged only when the value actually rose.
                var fragment = playerFieldData.FragmentContainer.Value;
                playerFieldData.FragmentContainer.Add(collectData.GettableFragment);
                var gotFragment = playerFieldData.FragmentContainer.Value - fragment;
                if (gotFragment > 0)
                {
                    Log += TextPreset.TextFrameGenerate(TextPreset.FragmentText, "+" + gotFragment) + LogSeparator;
                }
            }
        }
    }
}

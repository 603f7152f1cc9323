/*
 * Draws the top-level field menu: the command list, a preview of the submenu under the cursor, and
 * the player's HP gauge, level and fragment count. Init must run first; it pairs each MenuType
 * with its label and the IPreviewMenu of that submenu, and binds the HP gauge. UpdateDisplay then
 * lists the commands in MenuUtility.InitMenuOrder and asks the highlighted command's submenu to
 * draw its preview, while Open and Close show or hide the three windows and reset their texts.
 */
using System.Collections.Generic;
using System.Linq;
using Menu;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
    /*
     * 初期メニューのみこのクラスで表示する
     * 他のメニューは各々でロジックを分けている
     */
    /// <summary>
    /// 初期コマンドの表示、制御を行うクラス
    /// </summary>
    public class InitMenuDrawer : MonoBehaviour, IMenuDrawer
    {
        /// <summary>
        /// Filled only in Init; a second Init would throw on Add because every key would already be
        /// present.
        /// </summary>
        private Dictionary<MenuType, CommandData> commandDataPerType = new Dictionary<MenuType, CommandData>();
        [SerializeField] private TextStepDisplay display;
        [SerializeField] private TextStepDisplay previewDisplay;
        [SerializeField] private Text previewPageText;
        [SerializeField] private UiImageFiller hpFiller;
        [SerializeField] private Text levelText;
        [SerializeField] private Text fragmentText;
        [SerializeField] private GameObject menuWindow;
        [SerializeField] private GameObject commandWindow;
        [SerializeField] private GameObject hpWindow;

        [SerializeField] private string itemCommandText;
        [SerializeField] private string skillCommandText;
        [SerializeField] private string applicationCommandText;
        [SerializeField] private string collectCommandText;
        [SerializeField] private string settingCommandText;
        private PlayerFieldData playerFieldData;
        public void Init(IPreviewMenu itemPreview, IPreviewMenu skillPreview, IPreviewMenu collectPreview, IPreviewMenu appliactionPreview, IPreviewMenu settingPreview, PlayerFieldData playerFieldData)
        {
            commandDataPerType.Add(MenuType.Item, new CommandData(itemCommandText, itemPreview));
            commandDataPerType.Add(MenuType.Skill, new CommandData(skillCommandText, skillPreview));
            commandDataPerType.Add(MenuType.Application, new CommandData(applicationCommandText, appliactionPreview));
            commandDataPerType.Add(MenuType.Collect, new CommandData(collectCommandText, collectPreview));
            commandDataPerType.Add(MenuType.Setting, new CommandData(settingCommandText, settingPreview));

            // Feeds the gauge the current HP as a fraction of max HP; for example, 30 of 120 HP
            // gives 0.25.
            hpFiller.Init(playerFieldData.parameterData.OnChangeCurrentHp.Select(value => (float)value / playerFieldData.parameterData.MaxHp));
            this.playerFieldData = playerFieldData;
        }
        public void Decision(int index)
        {
            // アプリケーションメニューが未実装なので描写処理を排除
            if (commandDataPerType.Keys.ToArray()[index] == MenuType.Application) { return; }

            // Dims the command list once a command is chosen, except for the application command,
            // which returns early and leaves the list white.
            display.ColorChange(TextPreset.nonActiveTextColor);
        }
        public void Open()
        {
            menuWindow.SetActive(true);
            commandWindow.SetActive(true);
            hpWindow.SetActive(true);
            // The preview area and page counter start dimmed while focus is on the command list.
            previewDisplay.ColorChange(TextPreset.nonActiveTextColor);
            previewPageText.color = TextPreset.nonActiveTextColor;
            display.ColorChange(Color.white);
            levelText.text = TextPreset.NotRichTextFrameGenerate("Level", playerFieldData.Level.ToString());
            fragmentText.text = TextPreset.NotRichTextFrameGenerate(TextPreset.FragmentText, playerFieldData.FragmentContainer.Value.ToString());
        }
        public void Close()
        {
            // ウィンドウを閉じる
            menuWindow.SetActive(false);
            commandWindow.SetActive(false);
            hpWindow.SetActive(false);
            display.RemoveAll();
            previewDisplay.RemoveAll();
            levelText.text = "";
            fragmentText.text = "";
            previewPageText.text = "";
        }
        public void UpdateDisplay(int targetIndex)
        {
            // All commands fit on one page because the page size is the list's own count.
            MenuUtility.GenerateMenuText(display, MenuUtility.InitMenuOrder, MenuUtility.InitMenuOrder.Count, type => commandDataPerType[type].Text, targetIndex, 45, false);

            // targetIndex is looked up in InitMenuOrder, so it must be an index into that list,
            // and every type in the list needs an entry added by Init.
            commandDataPerType[MenuUtility.InitMenuOrder[targetIndex]].Preview.Preview();
        }
        /// <summary>
        /// コマンドの一要素の内容を保持
        /// </summary>
        private class CommandData
        {
            /// <summary>
            /// Pairs a command's label with the submenu that draws its preview.
            /// </summary>
            public CommandData(string text, IPreviewMenu preview)
            {
                Text = text;
                Preview = preview;
            }
            public string Text { get; private set; }
            public IPreviewMenu Preview { get; private set; }
        }
    }
}

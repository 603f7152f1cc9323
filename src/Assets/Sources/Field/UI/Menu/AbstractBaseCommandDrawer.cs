/*
 * Base for the submenus of the main command window: Open whitens the command text, Close redraws
 * the inactive preview and clears the info area, and subclasses draw Preview and UpdateDisplay
 * through commandDisplay.
 */
using Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
    /// <summary>
    /// 基本コマンドドロワーのガイドライン
    /// 基本コマンドを持つちゅうにばは自身だけで開閉の制御は行わない
    /// </summary>
    public abstract class AbstractBaseCommandDrawer : MonoBehaviour, IMenuDrawer, IPreviewMenu
    {
        /// <summary>
        /// 開くときは前回インデックスを保存しているのでそこから描写
        /// </summary>
        public virtual void Open()
        {
            commandDisplay.ChangeCommandDisplayColor(Color.white);
        }
        /// <summary>
        /// 閉じるときは非活性にしてプレビューを描写
        /// </summary>
        public virtual void Close()
        {
            Preview();
            commandDisplay.Info.RemoveAll();
        }
        public virtual void Decision(int targetIndex)
        {

        }
        public abstract void Preview();
        /// <summary>
        /// 項目選択中の描写
        /// </summary>
        public abstract void UpdateDisplay(int targetIndex);

        /// <summary>
        /// Assigned by each subclass's Init, which must run before any other member.
        /// </summary>
        protected MainCommandDisplay commandDisplay;
    }
}

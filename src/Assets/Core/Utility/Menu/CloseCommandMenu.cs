/*
 * Menu with a single close command index. Confirming on that index closes the menu after the base
 * decision. Cancel either closes the menu (when allowed and already on that index) or just moves
 * the cursor to it.
 */
namespace Menu
{
    /// <summary>
    /// 単一のClose Commandを持つメニュー
    /// つまり、receptionの処理とかをこのクラスで持つ
    /// </summary>
    public class CloseCommandMenu : BaseMenu
    {
        int closeIndex;
        bool continuousClosable;

        /// <summary>
        /// CloseCommandMenu コンストラクタ
        /// </summary>
        /// <param name="continuousClosable">
        /// キャンセルで閉じられるかどうか
        /// trueの場合は、CloseCommandのindex上でキャンセルすると閉じる
        /// falseの場合は、キャンセルするとindexをCloseCommandへ移動するだけで、閉じるのは決定のみ
        /// </param>
        public CloseCommandMenu(int xLimit, int yLimit, int closeIndex,int limitOfIndex,BaseMenu beforeMenu, bool continuousClosable)
        {
            this.closeIndex = closeIndex;
            this.continuousClosable = continuousClosable;
            GeneralSetting(xLimit, yLimit, limitOfIndex,beforeMenu);
        }

        public override void Decision()
        {
            base.Decision();
            if (CurrentIndex != closeIndex) return;
            Close();
        }

        public override void Cancel()
        {
            // Cancel closes only when both conditions hold. On the close index with
            // continuousClosable false, it falls through and re-points to the same index, so only
            // Decision can close the menu.
            if(CurrentIndex == closeIndex && continuousClosable)
            {
                base.Decision();
                Close();
                return;
            }
            Pointer.Trans(closeIndex);
        }
    }
}

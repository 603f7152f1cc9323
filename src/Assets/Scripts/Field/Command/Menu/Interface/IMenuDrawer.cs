namespace Menu
{
    public interface IMenuDrawer
    {
        /// <summary>
        /// 描画するTextのリストを作る
        /// </summary>
        void Open();
        /// <summary>
        /// 新しい選択肢を表示する
        /// </summary>
        /// <param name="targetIndex">選んだ、選べる選択肢の行番号</param>
        void UpdateDisplay(int targetIndex);
        /// <summary>
        /// 不要となったText達を削除する
        /// </summary>
        void Close();
        void Decision(int targetIndex);
    }
}

/*
 * Tracks a cursor on a grid of XPosLimit columns by YPosLimit rows and publishes the column-major
 * index after each move. Moves past an edge wrap around with Mathf.Repeat. limitOfIndex marks the
 * first index that can't be selected, so a partly filled last column is handled by moving the row
 * back inside the filled cells.
 */
using UnityEngine;
using UniRx;

namespace Menu
{
    public class MenuPointer
    {
        public int XPosLimit { get; private set; }
        public int YPosLimit { get; private set; }
        Subject<int> moveSubject = new();
        public System.IObservable<int> OnMove => moveSubject;
        public int XPos { get; private set; }
        public int YPos { get; private set; }

        public int limitOfIndex;
        public MenuPointer(int xPosLimit,int yPosLimit,int limitOfIndex)
        {
            this.XPosLimit = xPosLimit;
            this.YPosLimit = yPosLimit;
            this.limitOfIndex = limitOfIndex;
        }

        /// <summary>メニューカーソルを上に１つ動かす</summary>
        public void PosMoveUp()
        {
            // Mathf.Repeat(-1, 4) returns 3, so moving up from the top row wraps to the bottom
            // row.
            YPos = (int)Mathf.Repeat(YPos - 1, YPosLimit);
            // Example: YPosLimit 4, limitOfIndex 6, XPos 1. Moving up from row 0 wraps to row 3,
            // giving index 7, which is 6 or more. YPos becomes 6%4-1 = 1, giving index 5, the last
            // selectable cell.
            if (CurrentIndex >= limitOfIndex) YPos = limitOfIndex % YPosLimit - 1;
            NotifyToMove();
        }

        /// <summary>メニューカーソルを下に１つ動かす</summary>
        public void PosMoveDown()
        {
            YPos = (int)Mathf.Repeat(YPos + 1, YPosLimit);
            // Moving down past the last filled cell wraps to the top of the column.
            if (CurrentIndex >= limitOfIndex) YPos = 0;
            NotifyToMove();
        }

        /// <summary>メニューカーソルを右に１つ動かす</summary>
        public void PosMoveRight()
        {
            XPos = (int)Mathf.Repeat(XPos + 1, XPosLimit);
            // Moving sideways into a short column puts the cursor on that column's last filled
            // row.
            if (CurrentIndex >= limitOfIndex) YPos = limitOfIndex % YPosLimit - 1;
            NotifyToMove();
        }

        /// <summary>メニューカーソルを左に１つ動かす</summary>
        public void PosMoveLeft()
        {
            XPos = (int)Mathf.Repeat(XPos - 1, XPosLimit);
            if (CurrentIndex >= limitOfIndex) YPos = limitOfIndex % YPosLimit - 1;
            NotifyToMove();
        }

        /// <summary>メニューカーソルを左上に戻す</summary>
        public void PosReset()
        {
            // Sends no move notification, so listeners keep showing the old index until the next
            // move.
            XPos = 0;
            YPos = 0;
        }

        /// <summary>
        /// 指定のカーソルIndexにワープ
        /// </summary>
        /// <param name="menuIndex"></param>
        public void Trans(int menuIndex)
        {
            // Reverses CurrentIndex: index 5 with YPosLimit 3 gives XPos 1 and YPos 2.
            // limitOfIndex is not applied here.
            XPos = menuIndex / YPosLimit;
            YPos = menuIndex % YPosLimit;
            NotifyToMove();
        }

        void NotifyToMove()
        {
            moveSubject.OnNext(CurrentIndex);
        }

        /// <summary>現在のカーソルの縦横を計算して返す</summary>
        int CurrentIndex => YPosLimit * XPos + YPos;
    }
}

/*
 * Base menu that holds a grid MenuPointer and three UniRx streams: decision and pointer-move
 * events carry the flat cursor index, and close carries the menu to return to. Subclass
 * constructors must call GeneralSetting, because that is where Pointer and the move relay are
 * created. Close emits the previous menu and then completes all three streams, so a closed menu
 * sends nothing more.
 */
using UniRx;
namespace Menu
{
    public class BaseMenu
    {
        public MenuPointer Pointer { get; private set; }
        Subject<BaseMenu> closeSubject = new();
        public System.IObservable<BaseMenu> OnClose => closeSubject;
        Subject<int> decisionSubject = new();
        public System.IObservable<int> OnDecision => decisionSubject;
        Subject<int> pointerMoveSubject = new();
        public System.IObservable<int> OnMovePointer => pointerMoveSubject;
        BaseMenu beforeMenu;

        public virtual void Decision()
        {
            decisionSubject.OnNext(CurrentIndex);
            SystemSoundUtility.Decision();
        }

        public virtual void Cancel()
        {
            
        }

        protected void GeneralSetting(int xLimit,int yLimit,int limitOfIndex, BaseMenu beforeMenu)
        {
            this.beforeMenu = beforeMenu;
            Pointer = new(xLimit, yLimit, limitOfIndex);
            // Each pointer move is forwarded as this menu's index and plays the select sound.
            Pointer.OnMove.Subscribe(_ =>
            {
                pointerMoveSubject.OnNext(CurrentIndex);
                SystemSoundUtility.Select();
            });
        }

        protected void Close()
        {
            //nullが来たら、それはもう戻らない
            closeSubject.OnNext(beforeMenu);

            closeSubject.OnCompleted();
            decisionSubject.OnCompleted();
            pointerMoveSubject.OnCompleted();
        }

        /// <summary>
        /// Re-sends the current index so listeners can redraw the cursor when control returns to
        /// this menu.
        /// </summary>
        public void ReOpen()
        {
            pointerMoveSubject.OnNext(CurrentIndex);
        }

        /// <summary>
        /// The index is column-major: XPos 1 and YPos 2 with YPosLimit 3 give 3*1+2 = 5.
        /// </summary>
        protected int CurrentIndex => Pointer.YPosLimit * Pointer.XPos + Pointer.YPos;
    }
}

/*
 * Turns event and menu activity into one field state held in a ReactiveProperty that starts at
 * Stay. Talk and cut-scene events map to their own states, and any other category maps to Stay.
 * Ending an event returns the state to Default. Opening a menu sets Menu, and listeners read each
 * change through OnStateChange.
 */
using System;
using Field.Event;
using Menu;
using UniRx;

namespace Field
{
    /// <summary>
    /// イベントとメニューの開閉からフィールドの状態を決める
    /// </summary>
    public class FieldStateManager
    {
        private ReactiveProperty<FieldState> state = new ReactiveProperty<FieldState>(FieldState.Stay);
        public IObservable<FieldState> OnStateChange => state;

        public FieldStateManager(EventExecutor eventExecutor, MenuGenerator menuGenerator)
        {
            eventExecutor.OnExecuteEvent.Subscribe(category =>
            {
                state.Value = category switch
                {
                    EventCategory.Talk => FieldState.Talk,
                    EventCategory.CutScene => FieldState.Cut,
                    _ => FieldState.Stay
                };
            });
            eventExecutor.OnEndEvent.Subscribe(_ => state.Value = FieldState.Default);

            // フィールドから開いたメニュー　最初のメニューが閉じたら(戻り先がnull)操作に戻る　ショップはイベントの終わりで戻る
            menuGenerator.OnGenerateMenu.Subscribe(menu =>
            {
                // This must be read before the state becomes Menu. Only a menu opened from Default
                // returns to Default, and only when it closes with no earlier menu to go back to.
                // A shop opened during an event stays in Menu until OnEndEvent.
                var isFieldMenu = state.Value == FieldState.Default;
                state.Value = FieldState.Menu;
                menu.OnClose.Where(beforeMenu => isFieldMenu && beforeMenu == null).Subscribe(_ => state.Value = FieldState.Default);
            });
        }

        public void SetState(FieldState state)
        {
            this.state.Value = state;
        }
    }
}

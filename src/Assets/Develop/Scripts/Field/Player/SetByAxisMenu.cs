/*
 * A selector over the indices 0 to count - 1, all settable, that reports the chosen index through
 * OnSet and keeps the menu it was opened from.
 */
using Menu;
using System;
using System.Linq;
using UniRx;

namespace Field
{
    public class SetByAxisMenu : AxisSelector<int>
    {
        private Subject<int> setSubject = new Subject<int>();
        public IObservable<int> OnSet => setSubject;
        public BaseMenu BeforeMenu { get; private set ; }

        public SetByAxisMenu(int count,BaseMenu beforeMenu)
        {
            // A count of 3 gives the targets 0, 1 and 2.
            GenerateTargets(Enumerable.Range(0, count).ToArray());
            BeforeMenu = beforeMenu;
        }

        public override bool IsSettable(int index)
        {
            return true;
        }

        protected override void TargetChangeAction(int index)
        {

        }

        protected override void TargetSetAction(int index)
        {
            setSubject.OnNext(index);
            // Disposed right after the first emission, so subscribers get one index at most.
            setSubject.Dispose();
        }
    }
}

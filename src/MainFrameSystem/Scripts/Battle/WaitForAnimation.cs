/*
 * A coroutine can yield this object to wait until the animator layer either leaves the state it
 * was in at construction or plays that state through once; Unity polls keepWaiting each frame.
 */
using UnityEngine;

public class WaitForAnimation : CustomYieldInstruction
{
    private Animator animator;
    private int lastStateHash;
    private int layerNum;

    public WaitForAnimation(Animator animator, int layerNum)
    {
        // The state hash is read at construction, so create the object right after starting the
        // animation you want to wait on.
        Init(animator, animator.GetCurrentAnimatorStateInfo(layerNum).fullPathHash, layerNum);
    }

    private void Init(Animator animator, int hash, int layerNum)
    {
        this.animator = animator;
        lastStateHash = hash;
        this.layerNum = layerNum;
    }

    public override bool keepWaiting
    {
        get
        {
            var state = animator.GetCurrentAnimatorStateInfo(layerNum);

            // A changed hash means a transition already happened, so the wait ends even if the old
            // state never reached the end.
            if (state.fullPathHash != lastStateHash)
            {
                return false;
            }

            if (state.normalizedTime >= 1f)
            {
                return false;
            }

            return true;
        }
    }
}

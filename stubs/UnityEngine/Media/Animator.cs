// Stand-in for Unity's UnityEngine.Animator: no animation is sampled. Play (by hash) and SetTrigger enter a
// state that lasts StateLength seconds of scaled game time; a trigger enters the state named as the
// trigger (before any, the unnamed state, hash 0, entered at creation). GetCurrentAnimatorStateInfo gives its hash (Animator.StringToHash of the name) and a normalizedTime
// that grows with game time and reaches 1 at the state's end.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public const float StateLength = 1f;

        int stateHash;
        double enteredAt = Time.timeD;

        public static int StringToHash(string name) => Crc32.Hash(name);

        public void Play(int stateNameHash)
        {
            stateHash = stateNameHash;
            enteredAt = Time.timeD;
        }

        public void SetTrigger(string name) => Play(StringToHash(name));

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new()
        {
            fullPathHash = stateHash,
            normalizedTime = (float)((Time.timeD - enteredAt) / StateLength),
        };
    }
}

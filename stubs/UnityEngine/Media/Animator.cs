// Stand-in for Unity's UnityEngine.Animator: no animation is sampled. Play (by name or hash) and SetTrigger enter a
// state that lasts StateLength seconds of scaled game time (times speed); a trigger enters the state named as the
// trigger (before any, the unnamed state, hash 0, entered at creation). GetCurrentAnimatorStateInfo gives its hash (Animator.StringToHash of the name) and a normalizedTime
// that grows with game time and reaches 1 at the state's end.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public float normalizedTime { get; internal set; }

        public bool IsName(string name)
        {
            var hash = Animator.StringToHash(name);
            return hash == fullPathHash || hash == shortNameHash;
        }
    }

    public class Animator : Behaviour
    {
        public const float StateLength = 1f;

        public float speed = 1f;
        int stateHash;
        double enteredAt = Time.timeD, startOffset;

        public static int StringToHash(string name) => Crc32.Hash(name);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(StringToHash(stateName), layer, normalizedTime);

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            stateHash = stateNameHash;
            enteredAt = Time.timeD;
            startOffset = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
        }

        public void SetTrigger(string name) => Play(name);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new()
        {
            fullPathHash = stateHash,
            shortNameHash = stateHash,
            normalizedTime = (float)(startOffset + (Time.timeD - enteredAt) * speed / StateLength),
        };
    }
}

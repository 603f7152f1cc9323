// Stand-in for Unity's UnityEngine.Events namespace (src imports it); UnityAction is Unity's zero-argument callback type.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

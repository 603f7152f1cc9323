/// <summary>
/// 一定時間キャラクターにかかる効果
/// </summary>
public interface IStateEffect
{
    StateEffectType StateEffectType { get; }
    StateEffectTimer Timer { get; }
}

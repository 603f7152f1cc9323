/// <summary>
/// Stateを変化させる効果の種類ども
/// </summary>
public enum StateEffectType
{
    /// <summary>パラメータの変化</summary>
    ChangeParameter,
}

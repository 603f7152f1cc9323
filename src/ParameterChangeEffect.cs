/// <summary>
/// Holds one parameter change state: the parameter, the signed amount to add or subtract, and the
/// timer it carries, each set only in the constructor.
/// </summary>
public class ParameterChangeEffect : IStateEffect
{
    public StateEffectType StateEffectType => StateEffectType.ChangeParameter;
    public ParameterType TargetParameterType { get; private set; }
    public StateEffectTimer Timer { get; private set; }

    //上昇や下降する値
    public int Intensity { get; private set; }

    public ParameterChangeEffect(ParameterType targetParameterType, StateEffectTimer timer, int intensity)
    {
        TargetParameterType = targetParameterType;
        Timer = timer;
        Intensity = intensity;
    }
}

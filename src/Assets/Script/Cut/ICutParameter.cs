/// <summary>
/// カット上のセルのパラメータ（拡大率と縦長かを持つ）
/// </summary>
public interface ICutParameter : ICellParameter
{
    /// <summary>
    /// Adds these cut-level members to every ICellParameter member.
    /// </summary>
    float XScale { get; }
    bool IsPortrait { get; }
    void ParameterReset();
}

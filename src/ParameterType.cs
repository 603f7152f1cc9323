//変化させるパラメータの種類（データの番号順）
public enum ParameterType
{
    /// <summary>
    /// Power is 0, Defence is 1 and Speed is 2, matching the data numbers.
    /// </summary>
    Power,
    Defence,
    Speed,
}

/// <summary>
/// 何も操作を行わない操作
/// </summary>
public class NullInputControll : InputControll
{
}

/// <summary>
/// 対象を取らない行動
/// </summary>
public class NullAction : IAction
{
    /// <summary>
    /// Action does nothing, and both texts stay null because they are never assigned.
    /// </summary>
    public ActionType Type => ActionType.Invalid;

    public void Action(CharacterEntity Actor)
    {

    }

    public string InformText { get; }

    public string DefaultResultText { get; }
}

/// <summary>
/// キャラクターの行動
/// </summary>
public interface IAction
{
    ActionType Type { get; }

    void Action(CharacterEntity actor);

    /// <summary>
    /// 行動ログに出す行動名
    /// </summary>
    string InformText { get; }

    /// <summary>
    /// 行動ログに出す結果
    /// </summary>
    string DefaultResultText { get; }
}

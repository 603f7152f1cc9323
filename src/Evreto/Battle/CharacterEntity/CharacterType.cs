/// <summary>
/// キャラクターの種類
/// </summary>
public enum CharacterType
{
    Player,
    Enemy,
    Invalid,
}

public class CharacterParameter
{
    /// <summary>
    /// 種類
    /// </summary>
    public CharacterType Type { get; private set; }

    /// <summary>
    /// Hp
    /// </summary>
    public HpEntity Hp { get; private set; }

    /// <summary>
    /// 攻撃力
    /// </summary>
    public ParameterEntity Power { get; private set; }

    /// <summary>
    /// 防御力
    /// </summary>
    public ParameterEntity Defense { get; private set; }

    /// <summary>
    /// 速さ
    /// </summary>
    public ParameterEntity Speed { get; private set; }

    /// <summary>
    /// 命中精度
    /// </summary>
    public ParameterEntity Accuracy { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="data"></param>
    public CharacterParameter(ICharacterParameterData data)
    {
        Type = data.Type;

        Hp = new HpEntity(data.CurrentHp, data.MaxHp);

        Power = new ParameterEntity(data.Power);
        Defense = new ParameterEntity(data.Defense);
        Speed = new ParameterEntity(data.Speed);
        Accuracy = new ParameterEntity(data.Accuracy);
    }
}

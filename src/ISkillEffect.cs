//スキルやアイテムの効果
public interface ISkillEffect
{
    SkillEffectType Type { get; }
    string ResultSentence { get; }
    void Effect(CharacterEntity actor);
}

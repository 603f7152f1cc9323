/*
 * Battle action for one possessed item, combining its possession info, its base data and its skill
 * effects. IsAvailable gates use on the recast timer and on the possession info. Action then
 * applies each effect to the acting character in the order the sequence yields them.
 */
using System.Collections.Generic;

public class ItemEntity : IAction
{
    public ItemInfo Info { get; private set; }

    public ItemBaseData Data { get; private set; }
    public RecastTimer RecastTimer { get; private set; }

    public ActionType Type => ActionType.Item;
    public string InformText => "使用  " + Data.Name;
    /// <summary>
    /// Built from the same effect sequence that Action runs, so the text matches what Action
    /// applies.
    /// </summary>
    public string DefaultResultText => SkillEffectResultGenerator.Result(effects);

    private IEnumerable<ISkillEffect> effects;

    public ItemEntity(ItemInfo info, ItemBaseData data, IEnumerable<ISkillEffect> effects)
    {
        Info = info;
        Data = data;
        this.effects = effects;

        RecastTimer = new RecastTimer(data.RecastTime, true);
    }

    public void Action(CharacterEntity actor)
    {
        foreach (var e in effects)
        {
            e.Effect(actor);
        }
    }

    public bool IsAvailable
    {
        get
        {
            // The recast check comes first, so an item still cooling down is unavailable even when
            // stock remains.
            if (!RecastTimer.IsElapsed)
            {
                return false;
            }

            if (Info.IsEmpty)
            {
                return false;
            }

            return true;
        }
    }
}

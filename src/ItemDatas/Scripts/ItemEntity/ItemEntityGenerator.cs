/// <summary>
/// Looks up the master record by the info's Id, converts its effect data into skill effects, and
/// wraps both in a new ItemEntity.
/// </summary>
public class ItemEntityGenerator
{
    private MasterItemDatabaseReader databaseReader;

    public ItemEntityGenerator(MasterItemDatabaseReader databaseReader)
    {
        this.databaseReader = databaseReader;
    }

    public ItemEntity Generate(ItemInfo info)
    {
        var data = databaseReader.Read(info.Id);

        var effects = SkillEffectGenerator.Generate(data.EffectDatas);


        return new ItemEntity(info, data.BaseData, effects);
    }
}

/// <summary>
/// Tracks a quantity for an item id, raised by Add and lowered by Remove, which never takes the
/// count below zero.
/// </summary>
public class ItemInfo
{
    public int Id { get; private set; }
    public int Count { get; private set; }
    
    public ItemInfo(int id, int count)
    {
        Id = id;
        Count = count;
    }
    
    public void Add(int addCount)
    {
        Count += addCount;
    }
    
    public void Remove(int removeCount)
    {
        // Clamps at zero: removing 5 from a count of 3 gives max(0, -2) = 0, so IsEmpty then
        // reports true.
        Count = UnityEngine.Mathf.Max(0, Count - removeCount);
    }
    
    public bool IsEmpty => Count == 0;
}

/*
 * Keeps a persistent list of key/value flags that survives scene loads. ProgressFlag creates or
 * overwrites a flag's value, and IsFlagged tests it. Init clears the list, and Load replaces it
 * with saved data.
 */
using System.Collections.Generic;
using System.Linq;

public class FlagManager : SingletonMonoBehaviour<FlagManager>
{
    List<Flag> flags = new List<Flag>();

    private void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void ProgressFlag(string key, int value)
    {
        // Keys are unique in the list, because every add path first searches for an existing key.
        var target = flags.FirstOrDefault(flag => flag.Key == key);

        if (target == null)
        {
            flags.Add(new Flag(key, value));
            return;
        }

        target.value = value;
    }

    public bool IsFlagged(Flag condition)
    {
        var target = flags.FirstOrDefault(flag => flag.Key == condition.Key);

        // An unknown key is stored with value 0. Because of this, a condition with value 0 matches
        // flags that were never set.
        if (target == null)
        {
            target = new Flag(condition.Key, 0);
            flags.Add(target);
        }

        return target.value == condition.value;
    }

    public FlagSaveData SaveData => new FlagSaveData(flags);

    public void Init()
    {
        flags.Clear();
    }

    public void Load(FlagSaveData saveData)
    {
        flags.Clear();

        // Keys and Values are read by the same index, so Values needs at least as many entries as
        // Keys.
        for (int i = 0; i < saveData.Keys.Length; i++)
        {
            flags.Add(new Flag(saveData.Keys[i], saveData.Values[i]));
        }
    }
}

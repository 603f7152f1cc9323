/*
 * Static shortcuts that play the fixed "Decision" and "DefaultSelect" keys through the
 * SoundEffectPlayer singleton's DefaultPlay.
 */
using UnityEngine;

public static  class SystemSoundUtility 
{
    public static void Decision()
    {
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("Decision");
    }

    public static void Select()
    {
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("DefaultSelect");
    }
}

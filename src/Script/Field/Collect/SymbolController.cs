/*
 * Shows or hides a field symbol: Display makes the main and child sprites visible only if the flag
 * manager reports any listed flag set, so an empty list hides it.
 */
using System.Linq;
using UnityEngine;

public class SymbolController : MonoBehaviour
{
    [SerializeField] Flag[] appaerFlags;

    [SerializeField] SpriteRenderer rend;
    [SerializeField] SpriteRenderer[] childRenderers;

    public void Display()
    {
        bool willAppear = appaerFlags.Any(flag =>
        SingletonMonoBehaviour<FlagManager>.Instance.IsFlagged(flag));

        rend.enabled = willAppear;

        foreach (var renderer in childRenderers)
        {
            renderer.enabled = willAppear;
        }
    }
}

/*
 * Asset holding the ordered timeline cuts that make up one battle scene, exposed read-only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

[CreateAssetMenu(fileName = "SingleBattleScene", menuName = "BattleGraphic/SingleScene")]
public class SingleBattleScene : ScriptableObject
{
    [SerializeField]
    private PlayableAsset[] cuts;

    public IReadOnlyList<PlayableAsset> Cuts => cuts;
}

/*
 * Asset bundling the timeline cuts for one battle action: the main sequence, the cuts for a
 * successful parry and for a failed one, plus a default-reaction flag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Playables;

[CreateAssetMenu(fileName = "BattleActionSceneData", menuName = "BattleGraphic/ActionSceneData")]
public class BattleActionSceneData : ScriptableObject
{
    /// <summary>
    /// Each array is an ordered set of cut PlayableAssets, exposed read-only by index.
    /// </summary>
    [SerializeField]
    private PlayableAsset[] mainSceneCuts;

    [SerializeField]
    private PlayableAsset[] parrySceneCuts;

    [SerializeField]
    private PlayableAsset[] parryFailSceneCuts;

    [SerializeField]
    private bool isDefaultReaction;

    public IReadOnlyList<PlayableAsset> MainSceneCuts => mainSceneCuts;

    public IReadOnlyList<PlayableAsset> ParrySceneCuts => parrySceneCuts;

    public IReadOnlyList<PlayableAsset> ParryFailSceneCuts => parryFailSceneCuts;

    public bool IsDefaultReaction => isDefaultReaction;
}

/*
 * A Timeline clip asset that clones its template behaviour and sets the clone's Sentence to this
 * clip's text.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using System;

[Serializable]
public class CutSceneTextAsset : PlayableAsset
{
    [SerializeField]
    string sentence;

    public CutSceneTextBehaviour template;
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<CutSceneTextBehaviour>.Create(graph, template);
        playable.GetBehaviour().Sentence = sentence;
        return playable;
    }
}

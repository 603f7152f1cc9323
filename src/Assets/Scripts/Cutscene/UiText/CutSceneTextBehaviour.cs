/*
 * A clip behaviour that shows its Sentence in a bound UI Text while the clip plays, and blanks the
 * Text on pause. The mixer assigns CutSceneText when the graph starts.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class CutSceneTextBehaviour : PlayableBehaviour
{
    public Text CutSceneText { get; set; }
    public string Sentence { get; set; }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (CutSceneText == null)
            return;

        // 一部OnGraphStartが毎フレーム発火しないバージョンがあるらしいので対応
        base.OnGraphStart(playable);
        CutSceneText.text = Sentence;
    }
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        base.ProcessFrame(playable, info, playerData);
        if (CutSceneText == null)
            return;
        
        // 文章をスキップした直後にOnBehaviourPlayが発火しないバージョンがあるらしいので、この処理
        if (CutSceneText.text != "") return;
        
        CutSceneText.text = Sentence;
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (CutSceneText == null)
            return;

        base.OnBehaviourPause(playable, info);
        CutSceneText.text = "";
    }
}

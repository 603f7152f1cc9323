/*
 * Sends each decision-button press made during a talk to the stored TalkEventProgressor, which
 * moves the conversation on by one step.
 */
namespace Field.Event.Talk
{
    /// <summary>
    /// 会話中のキー入力制御
    /// </summary>
    public class TalkProgressController : InputControll
    {
        public TalkProgressController(TalkEventProgressor progressor)
        {
            this.progressor = progressor;
        }

        public override void DicisionButtonDown()
        {
            progressor.Progress();
        }

        private TalkEventProgressor progressor;
    }
}

/*
 * Enumerates the field's control modes, from free walking through talk, cutscene and menu; Default
 * is the zero value, so an unassigned FieldState reads as Default.
 */
namespace Field
{
    public enum FieldState
    {
        /// <summary>操作しているが、接近物が無い状態</summary>
        Default,
        /// <summary>会話状態。</summary>
        Talk,
        /// <summary>カットシーンの再生。</summary>
        Cut,
        /// <summary>歩行するが、場面処理もどきの扉など</summary>
        Stay,
        /// <summary>Menu状態。</summary>
        Menu,
        /// <summary>State以外の管理状態。</summary>
        Invalid
    }
}

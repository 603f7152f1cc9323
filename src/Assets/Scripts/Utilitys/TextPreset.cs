/*
 * Holds fixed UI strings, a shared inactive text color, and helpers that join text or wrap it in
 * rich-text tags and bracketed frames.
 */
using UnityEngine;


public class TextPreset
{
    public static string RecastText { get => "再使用時間"; }
    public static string CostText { get => "行動コスト"; }
    public static string CountText { get => "所持数"; }
    public static string InstalledText { get => " 準備済"; }
    public static string NameText { get => "名前"; }
    public static string FragmentText { get => "フラグメント"; }
    public static string FragmentUnitText { get => "F"; }
    public static string ItemCountText { get => "所持数"; }
    public static string PlayerNameText { get; } = "カラス";
    public static string PlayerTemporaryName { get; } = "865号機";
    public static string InadaName { get; } = "イナダ";
    /// <summary>
    /// A grey with alpha 1.
    /// </summary>
    public static Color nonActiveTextColor = new Color(0.7f, 0.7f, 0.7f);
    public static string LinefeedCode { get => "\n"; }
    /// <summary>
    /// TextFrameGenerate("HP", "10") gives "HP=$[10]", which ReplaceAllow later turns into
    /// "HP=&gt;[10]".
    /// </summary>
    public static string TextFrameGenerate(string Header, string content) => Header + ArrowSign + "[" + content + "]";
    public static string NotRichTextFrameGenerate(string Header, string content) => Header + NotRichArrow + "[" + content + "]";
    public static string ArrowSign { get => "=$";}
    static string Arrow { get => ">"; }
    public static string NotRichArrow { get => "=>"; } // リッチテキストでないならこっちを使う
    public static string InsertSpace(params string[] texts) => string.Join(" ", texts);
    /// <summary>
    /// GenerateSizeTag("x", 20) gives "&lt;size=20&gt;x&lt;/size&gt;".
    /// </summary>
    public static string GenerateSizeTag(string content, int size) => $"<size={size}>{content}</size>";
    public static string GenerateBoldTag(string content) => $"<b>{content}</b>";
    /// <summary>
    /// '$' stands in for '&gt;' until display, so TextStepDisplay's tag scan, which pairs every
    /// '&gt;', does not read the arrow as the end of a tag.
    /// </summary>
    public static string ReplaceAllow(string content) => content.Replace("$", Arrow);
}

/*
 * Fills and shows a window with a name, a parameter line and a description, and hides it by
 * deactivating it. The item overload joins count and recast into the parameter line.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 方向選択中のスキルやアイテムの詳細を表示するウィンドウ
/// </summary>
public class AxisDataWindowEntity : MonoBehaviour
{
    [SerializeField]
    Text nameText;
    [SerializeField]
    Text parameterText;
    [SerializeField]
    Text descriptionText;

    /// <summary>
    /// スキルの表示
    /// </summary>
    public void Display(string name, string cost, string description)
    {
        gameObject.SetActive(true);
        nameText.text = name;
        parameterText.text = cost;
        descriptionText.text = description;
    }

    /// <summary>
    /// アイテムの表示
    /// </summary>
    public void Display(string name, string count, string recast, string description)
    {
        // Count "3" and recast "5" become "3", then TextPreset.LinefeedCode, then "5", so they
        // show on two lines.
        Display(name, count + TextPreset.LinefeedCode + recast, description);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

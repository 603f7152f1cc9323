/*
 * Hands the text set in the inspector to the display once, during Awake.
 */
using UnityEngine;
public class RichStepTest : MonoBehaviour
{
    [SerializeField]
    TextStepDisplay display;
    [SerializeField, TextArea]
    string text;

    void Awake()
    {
        display.SetUp(text);
    }
}

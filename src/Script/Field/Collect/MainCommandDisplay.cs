/*
 * Bundles the main text, the info text and the page label of a command display. A colour change
 * applies to the main text and the page only.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCommandDisplay
{
    public TextStepDisplay Main { get; private set; }
    public TextStepDisplay Info { get; private set; }
    public Text Page { get; private set; }

    public MainCommandDisplay(TextStepDisplay main, TextStepDisplay info, Text page)
    {
        Main = main;
        Info = info;
        Page = page;
    }

    public void ChangeCommandDisplayColor(Color color)
    {
        // The Info display is deliberately left unchanged.
        Main.ColorChange(color);
        Page.color = color;
    }
}

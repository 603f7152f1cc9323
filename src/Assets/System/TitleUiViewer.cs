/*
 * Drives the title screen's text and windows. Start writes a keyboard/controller confirm prompt,
 * builds one fill tracker per initialize-check sign, and hides both sub-windows. A SetUp method
 * must fill commandTexts before OpenMainWindow or SelectView draw the command list. Opening the
 * check or credit window dims that list, and closing it restores white.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;
using Menu;

public class TitleUiViewer : MonoBehaviour
{
    [SerializeField] Text gameStartText;
    [SerializeField] InputTextProvider inputTextProvider;
    [SerializeField] TextStepDisplay commandDisplay;
    /// <summary>
    /// Null until one of the SetUp methods runs.
    /// </summary>
    string[] commandTexts;
    int commandCount;
    /// <summary>
    /// Parallel to initializeCheckSign: entry i feeds the fill callback of sign i.
    /// </summary>
    List<SelectSignFillAmount> signFillAmounts = new();

    [SerializeField] string reStartText;
    [SerializeField] string initStartText;
    [SerializeField] string resetStartText;
    [SerializeField] string creditText;
    [SerializeField] string gameEndText;

    [SerializeField] RectTransform initializeCheckWindow;
    [SerializeField] UiImageFiller[] initializeCheckSign;
    [SerializeField] RectTransform creditWindow;

    int beforeInitializeCheckIndex;
    private void Start()
    {
        //ゲームスタート用のテキストを準備
        InputType type = InputType.Decision;
        var keyboardText = inputTextProvider.Provide(InputGadgetType.Keyboard, type);
        var keyboardInput = TextPreset.GenerateSizeTag(keyboardText, 35);

        var controllerText = inputTextProvider.Provide(InputGadgetType.Controller, type);
        var controllerTextInput = TextPreset.GenerateSizeTag(controllerText, 35);

        // Both prompts are wrapped in size-35 tags and joined by " / ", followed by a newline and
        // a fixed instruction.
        gameStartText.text = keyboardInput + " / " + controllerTextInput + " \nを実行してください";

        foreach (var item in initializeCheckSign)
        {
            var signAmount = new SelectSignFillAmount();
            signFillAmounts.Add(signAmount);
            item.Init(signAmount.OnChangeAmount);
        }

        // This also indexes signFillAmounts at beforeInitializeCheckIndex, which starts at 0, so
        // initializeCheckSign needs at least one entry.
        CloseInitializeCheckWindow();
        CloseCreditWindow();
    }

    public void SetUpRestartCommandTexts()
    {
        // commandCount matches the array length, and the array order fixes what each SelectView
        // index highlights; for example, index 1 is resetStartText here but creditText after
        // SetUpInitStartCommandTexts.
        commandCount = 4;
        commandTexts = new string[commandCount];
        commandTexts[0] = reStartText;
        commandTexts[1] = resetStartText;
        commandTexts[2] = creditText;
        commandTexts[3] = gameEndText;
    }

    public void SetUpInitStartCommandTexts()
    {
        commandCount = 3;
        commandTexts = new string[commandCount];
        commandTexts[0] = initStartText;
        commandTexts[1] = creditText;
        commandTexts[2] = gameEndText;
    }

    public void OpenMainWindow()
    {
        SelectView(0);
    }

    public void SelectView(int index)
    {
        MenuUtility.GenerateMenuText<string>(
            commandDisplay,
            commandTexts, 
            commandCount,
            (text)=> text,
            index);
    }

    public void OpenInitializeCheckWindow()
    {
        commandDisplay.ColorChange(TextPreset.nonActiveTextColor);
        initializeCheckWindow.gameObject.SetActive(true);
        // Resets the highlight to the first sign every time the window opens.
        MoveInitializeCheckSign(0);
    }

    public void CloseInitializeCheckWindow()
    {
        initializeCheckWindow.gameObject.SetActive(false);
        commandDisplay.ColorChange(Color.white);
        signFillAmounts[beforeInitializeCheckIndex].FinishSelecting();

    }

    public void OpenCleditWindow()
    {
        commandDisplay.ColorChange(TextPreset.nonActiveTextColor);
        creditWindow.gameObject.SetActive(true);
    }

    public void CloseCreditWindow()
    {
        commandDisplay.ColorChange(Color.white);
        creditWindow.gameObject.SetActive(false);
    }

    public void MoveInitializeCheckSign(int index)
    {
        // Example: moving from 0 to 1 finishes sign 0, starts sign 1 and stores 1, so the next
        // move or close finishes sign 1.
        signFillAmounts[beforeInitializeCheckIndex].FinishSelecting();
        signFillAmounts[index].StartSelecting();
        beforeInitializeCheckIndex = index;
    }

}

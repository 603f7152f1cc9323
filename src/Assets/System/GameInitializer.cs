/*
 * Runs the title screen. Input is blocked until the fade-in ends; then the first Decision press
 * from the keyboard or a controller records the device type and opens the main menu. The menu
 * offers continue and reset when a save exists, or a new game when none does, followed in both
 * cases by credits and quit. Every path that starts the game blocks input, fades out and hands off
 * to SceneLoadController, with LoadSettingProvider.isLoadable set for the reset and continue
 * paths.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UniRx;
using UnityEngine;
using Menu;
using UnityEngine.SceneManagement;

public class GameInitializer : MonoBehaviour
{
    [SerializeField] InputReceiver inputReceiver;
    [SerializeField] FadeManager fadeManager;
    [SerializeField] TitleUiViewer titleMenuUiViewer;
    /// <summary>Cellのタイトル用のカラー</summary>
    [SerializeField] Color titleCellColor;
    [SerializeField] CutCellParameter cellParamter;

    /// <summary>メインメニュー</summary>
    BaseMenu defaultMenu;
    MenuController menuController;
    MenuGenerator menuGenerator;
    [SerializeField] SceneLoadController sceneLoadController;

    /// <summary>タイトルに戻ってきて遷移可能か</summary>
    bool isStartableGame;
    /// <summary>タイトルメニューが開けるか</summary>
    bool isOpenedTitleMenu;

    void Start()
    {
        Cursor.visible = false;
        menuController = new MenuController();
        menuGenerator = new MenuGenerator(menuController);
        cellParamter.Initialize(titleCellColor);
        BGMPlayer.Instance.Play("Title");
        fadeManager.FadeInStart(() => isStartableGame = true,0.5f);
        // A NullInputControll keeps menu input off until the title menu has been built.
        inputReceiver.SetInputControll(new NullInputControll());
    }

    void Update()
    {
        if (!isStartableGame) return;
        if (isOpenedTitleMenu) return;
        if (Input.GetButtonDown("Decision_Keyboard"))
        {
            GadgetTypeManager.type = InputGadgetType.Keyboard;
            // The coroutine is started by name, so renaming GenerateTitleMenu requires changing
            // this string too.
            StartCoroutine(nameof(GenerateTitleMenu));
            SystemSoundUtility.Decision();
        }
        if (Input.GetButtonDown("Decision_Controller"))
        {
            GadgetTypeManager.type = InputGadgetType.Controller;
            StartCoroutine(nameof(GenerateTitleMenu));
            SystemSoundUtility.Decision();
        }
    }

    void InitStart()
    {
        TransToField();
    }

    void ResetStart()
    {
        titleMenuUiViewer.OpenInitializeCheckWindow();

        // The order must match the check menu's indices: index 0 closes the window and index 1
        // starts the reset.
        List<Action> commands = new()
        {
            () => {
                titleMenuUiViewer.CloseInitializeCheckWindow();
            },

            () => {
                // The flag is cleared before the transition so the next session sees that the save
                // should not be loaded.
                LoadSettingProvider.isLoadable = false;
                TransToField();
            } 
        };

        // The check menu has two columns and one row. 0 is passed as the close index and
        // defaultMenu as beforeMenu, so the main menu regains control when this one closes.
        var resetCheckMenu = menuGenerator.GenerateCloseCommandMenu(2, 1,
            (index) => commands[index](),
            (index) => titleMenuUiViewer.MoveInitializeCheckSign(index),
            0,defaultMenu,true);
    }

    void Credit()
    {
        titleMenuUiViewer.OpenCleditWindow();

        var creditMenu = menuGenerator.GenerateCloseCommandMenu(1, 1,
            (_) => titleMenuUiViewer.CloseCreditWindow(),
            null,0,defaultMenu,true);
    }

    void ReStart()
    {
        // The flag is set back to true in case an earlier reset cleared it.
        LoadSettingProvider.isLoadable = true;
        TransToField();
    }


    void GameEnd()
    {
        fadeManager.FadeOutStart(
            () => Application.Quit()
            ,0.5f);
    }

    IEnumerator GenerateTitleMenu()
    {
        List<Action> commands = new();

        if (SaveData.LoadExecutor.IsExistsSaveData)
        {
            commands.Add(ReStart);
            commands.Add(ResetStart);
            titleMenuUiViewer.SetUpRestartCommandTexts();
        }
        else
        {
            commands.Add(InitStart);
            titleMenuUiViewer.SetUpInitStartCommandTexts();
        }
        commands.Add(Credit);
        commands.Add(GameEnd);

        // One column with commands.Count rows, so each menu index maps directly to the command at
        // that position. The last index, quit, is passed as the close index.
        defaultMenu = menuGenerator.GenerateCloseCommandMenu(1, commands.Count,
            (index) => commands[index].Invoke(), //コマンド選択時
            (index) => titleMenuUiViewer.SelectView(index),
            commands.Count - 1);//エンドコマンド

        isOpenedTitleMenu = true;
        titleMenuUiViewer.OpenMainWindow(); 
        // Waits one frame before routing input to the menu controller, so the menu starts taking
        // input on the frame after the press that opened it.
        yield return null;

        inputReceiver.SetInputControll(menuController);
    }

    void TransToField()
    {
        // Input is disabled before the fade so no menu command can run during the transition.
        inputReceiver.SetInputControll(new NullInputControll());
        fadeManager.FadeOutStart(()=>
        {
            sceneLoadController.Load();
        },0.5f);
    }
}

/*
 * Shows the battle action log in a window, driven by ActionExecuter, battle-end and state events
 * wired in the constructor. An interrupt replaces the text with an interrupt header plus the
 * actor's entry, an insert appends a line, and each new current action normally rewrites the
 * window. Two flags let an interrupt or insert keep its text through the next action change.
 * Logging stops while the state is TargetDeath.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

public class ActionLogger
{
    TextStepDisplay display;
    GameObject window;

    bool isLoggable;

    bool isInterrpted;
    bool isInserted;

    IDisposable coroutine;

    public ActionLogger(TextStepDisplay display, GameObject window,ActionExecuter actionExecuter,BattleEndExectuor battleEndExectuor,BattleStateManager stateManager)
    {
        this.display = display;
        this.window = window;
        actionExecuter.OnChangeCurrentAction.Where(data => data != null).Where(data => !data.isGotInsert)
            .Subscribe(data => DrawActionLog(data));

        actionExecuter.OnActionInterrupt.Subscribe(data =>
        {
            display.SetUp("[ 妨害成功 ]" + TextPreset.LinefeedCode + ActionLogGenerator.Log(data), "", "");
            isInterrpted = true;
        });

        actionExecuter.OnActionInsert.Subscribe(data =>
        {
            display.Add(TextPreset.LinefeedCode + "[ " + data.Action.InformText + " ]");
            isInserted = true;
        });

        battleEndExectuor.OnEndExecuted.Subscribe(log => 
        {
            window.SetActive(true);
            display.SetUp(log, "", "");
        });

        stateManager.StateProperty.Subscribe(state => 
        isLoggable = state != BattleState.TargetDeath);

        isLoggable = true;
    }

    void DrawActionLog(ActionData actionData)
    {
        if (!isLoggable) return;

        window.SetActive(true);

        // An insert keeps its appended line: the next action change only reopens the window and
        // clears the flag.
        if (isInserted)
        {
            isInserted = false;
            return;
        }

        // After an interrupt, the interrupt text stays in place of the new action's entry, once.
        if (isInterrpted)
        {
            isInterrpted = false;
        }
        else
        {
            display.SetUp(ActionLogGenerator.Log(actionData),"","");
        }

        // Any pending hide is cancelled so it cannot close the reopened window.
        if (coroutine != null)
        {
            coroutine.Dispose();
        }
    }

    void SetUpHideLog()
    {
        if (coroutine != null)
        {
            coroutine.Dispose();
        }

        coroutine = Observable.FromCoroutine(HideLogInetrval).Subscribe(_ =>
        {
            HideLog();
        });

    }

    IEnumerator HideLogInetrval()
    {
        yield return new WaitForSeconds(1.5f);
    }

    void HideLog()
    {
        display.RemoveAll();
        coroutine.Dispose();
        coroutine = null;

        window.SetActive(false);
    }



}

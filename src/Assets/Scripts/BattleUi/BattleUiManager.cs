/*
 * Builds and drives the battle screen's UI from the battle's models. Initialize plays the setup
 * animation and sound, binds the HP, action-resource and action-timer gauges, builds icon
 * parameters for skills and items, and subscribes to the state, parry and selection streams. The
 * selection window, pointer, icons and detail window then change in response. Update pushes a
 * per-frame refresh into the gauge and icon parameters. CharacterUIColorChanger recolours a set of
 * parameter widgets from an HP fill stream, choosing damage, heal or default colours by comparing
 * each value with the last one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Initialize must run before the first Update, because the HP, timer and icon parameters that
/// Update refreshes are only created there.
/// </summary>
public class BattleUiManager : MonoBehaviour
{
    int battleUiSetUpHash = Animator.StringToHash("BattleUISetUp");
    int parryReticleAnimHash = Animator.StringToHash("ParryReticle");

    [SerializeField]
    Animator canvasAnimator;

    HpUiParameter playerHpUiParameter;
    [SerializeField]
    UiImageFiller playerHpGaugeFiller;

    [SerializeField]
    Text enemyInfoText;

    HpUiParameter enemyHpUiParameter;
    [SerializeField]
    UiImageFiller enemyHpGaugeFiller;



    PlayerActionTimerGaugeFillAmount playerActionTimerGaugeFillAmount;
    [SerializeField]
    PlayerActionResourceGaugeDrawer playerActionResourceGaugeDrawer;

    [SerializeField]
    UiImageFiller playerActionTimerGaugeFiller;

    [SerializeField]
    TextStepDisplay actionLogDisplay;
    [SerializeField]
    GameObject actionLogWindow;

    [SerializeField]
    Image parryReticle;
    [SerializeField]
    Animator parryReticleAnimator;

    [SerializeField]
    FadeManager fadeManager;
    [SerializeField]
    GameObject AxisSelectWindow;
    [SerializeField]
    AxisDataWindowEntity axisDataWindow;
    [SerializeField]
    AxisPointerViewer axisPointer;

    /// <summary>
    /// Fixed slots: up to eight skills and four items, filled from index 0 upward by Initialize;
    /// unused item slots stay null.
    /// </summary>
    AxisIconParameter[] skillIconParameters = new AxisIconParameter[8];
    AxisIconParameter[] itemIconParameters =  new AxisIconParameter[4];

    [SerializeField]
    AxisIconEntity[] axisIcons;

    [SerializeField]
    AbstractUiColorChanger[] playerParameterUis;
    [SerializeField]
    AbstractUiColorChanger[] enemyParameterUis;

    [SerializeField]
    StateIconDrawer stateIconDrawer;

    public void Initialize(CharacterEntity player,
        SkillSelector skillSelector,
        ItemSelector itemSelector,
        BattleStateManager stateManager,
        MasterEnemyData masterEnemyData,
        ActionExecuter actionExecuter,
        ActionStateObserver actionStateObserver,
        BattleEndExectuor battleEndExectuor)
    {
        canvasAnimator.Play(battleUiSetUpHash);
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("BattleUISetUp");

        var logger = new ActionLogger(actionLogDisplay, actionLogWindow ,actionExecuter,battleEndExectuor,stateManager);

        actionStateObserver.IsSucceedParry.Subscribe(value =>
        {
            // A successful parry only shows and animates the reticle while the player still has
            // action resource above zero; otherwise the handler returns early and the reticle
            // keeps its previous enabled state. A false value always hides it.
            if (value) {
                if (player.ActionResourceCounter.Count.Value <= 0)
                    return;

                parryReticleAnimator.Play(parryReticleAnimHash);
            }
            parryReticle.enabled = value;
        });

        var target = player.Target;

        playerHpUiParameter = new HpUiParameter(player.Parameter.Hp);
        playerHpGaugeFiller.Init(playerHpUiParameter.FillAmountProperty);
        new CharacterUIColorChanger(playerParameterUis, playerHpUiParameter);

        enemyInfoText.text = TextPreset.NotRichTextFrameGenerate("殺害対象",masterEnemyData.Name);

        enemyHpUiParameter = new HpUiParameter(target.Parameter.Hp);
        enemyHpGaugeFiller.Init(enemyHpUiParameter.FillAmountProperty);
        new CharacterUIColorChanger(enemyParameterUis, enemyHpUiParameter);

        playerActionResourceGaugeDrawer.Initialize(player.ActionResourceCounter.Count);
        playerActionTimerGaugeFillAmount = new PlayerActionTimerGaugeFillAmount(player.ActionTimer);
        playerActionTimerGaugeFiller.Init(playerActionTimerGaugeFillAmount.FillAmountProperty);



        // Skill count must not exceed the eight slots of skillIconParameters.
        for (int i = 0; i < skillSelector.SelectTargets.Count; i++)
        {
            var skillTarget = skillSelector.SelectTargets[i];



            skillIconParameters[i] = new SkillIconParameter(skillTarget);
        }

        // The item list may be null, in which case every item slot stays null and the item view
        // hides all icons.
        if(itemSelector.SelectTargets != null)
            for (int i = 0; i < itemSelector.SelectTargets.Count; i++)
            {
                var skillTarget = itemSelector.SelectTargets[i];

                itemIconParameters[i] = new ItemIconParameter(skillTarget);
            }

        stateManager.StateProperty.Subscribe(state =>
        {
            // The axis window is visible only in SkillSelect and ItemSelect; every other state
            // hides all icons and the window together.
            var isDisplayBattleWindow = state == BattleState.SkillSelect || state == BattleState.ItemSelect;

            if (!isDisplayBattleWindow)
            {
                foreach (var icon in axisIcons)
                {
                    icon.Hide();
                }
            }


            AxisSelectWindow.SetActive(isDisplayBattleWindow);



            switch (state)
            {
                case BattleState.SkillSelect:

                    // The pointer receives the selector's movement stream and, for each non-null
                    // selection, the midpoint angle of that target's range from AxisTargetRad.
                    axisPointer.Init(skillSelector.OnChangeMoveValue,
                        skillSelector.OnChangeSelectTarget.Where(target => target != null)
                        .Select(target => AxisTargetRad(target.RadMin,target.RadMax)));

                    // Each of the axis icons is paired with the skill parameter at the same index,
                    // so axisIcons must not be longer than the eight skill slots.
                    for (int i = 0; i < axisIcons.Length; i++)
                    {
                        var icon = axisIcons[i];
                        icon.gameObject.SetActive(true);
                        icon.Init(skillIconParameters[i]);

                    }
                    break;
                case BattleState.ItemSelect:

                    axisPointer.Init(itemSelector.OnChangeMoveValue,
                        itemSelector.OnChangeSelectTarget.Where(target => target != null)
                        .Select(target => AxisTargetRad(target.RadMin, target.RadMax)));

                    for (int i = 0; i < axisIcons.Length; i++)
                    {
                        var icon = axisIcons[i];

                        // Items occupy only even icon positions: icon i shows item i/2, so icon 4
                        // shows item 2, while odd icons and icons whose item slot is null are
                        // switched off.
                        if (i % 2 == 1 || itemIconParameters[i / 2] == null)
                        {
                            icon.gameObject.SetActive(false);
                        }
                        else
                        {
                            icon.Init(itemIconParameters[i / 2]);
                        }
                    }
                    break;

                case BattleState.PlayerDeath:
                    fadeManager.FadeOutStart(null,Time.deltaTime);
                    break;
            }
        });

        // A null selection clears the detail window and ends any cost preview on the resource
        // gauge.
        skillSelector.OnChangeSelectTarget.Subscribe(target =>
        {
            if (target == null)
            {
                axisDataWindow.Hide();

                playerActionResourceGaugeDrawer.FinishResourceDownPreview();
                return;
            }



            var data = target.Origin.Data;

            var name = data.Name;
            var cost = TextPreset.NotRichTextFrameGenerate(TextPreset.CostText, data.Cost.ToString());

            var description = data.Descriprion;

            axisDataWindow.Display(name, cost, description);

            // The gauge previews the skill's cost only when the target reports it can be set;
            // otherwise any running preview is ended.
            if (target.IsSettable)
            {
                playerActionResourceGaugeDrawer.StartResourceDownPreview(target.Origin.Data.Cost);
            }
            else
            {
                playerActionResourceGaugeDrawer.FinishResourceDownPreview();
            }
        });

        itemSelector.OnChangeSelectTarget.Subscribe(target =>
        {
            if (target == null)
            {
                axisDataWindow.Hide();
                return;
            }


            var data = target.Origin.Data;

            var name = data.Name;
            // Item details show the recast time with an "s" suffix and the remaining count from
            // the item's info instead of a cost, and no resource preview is shown.
            var recast = TextPreset.NotRichTextFrameGenerate(TextPreset.RecastText, data.RecastTime.ToString() + "s");
            var count = TextPreset.NotRichTextFrameGenerate(TextPreset.CountText, target.Origin.Info.Count.ToString());

            var description = data.BattleDescription;

            axisDataWindow.Display(name, count, recast, description);
        });

        stateIconDrawer.Init(player,target);

    }

    private void Update()
    {
        playerHpUiParameter.Update();
        enemyHpUiParameter.Update();
        playerActionTimerGaugeFillAmount.Update();

        foreach (var parameter in skillIconParameters)
        {
            parameter.Update();
        }

        // Stops at the first empty item slot, which relies on Initialize filling item slots
        // contiguously from index 0.
        foreach (var parameter in itemIconParameters)
        {
            if (parameter == null) break;
            parameter.Update();
        }
    }

    /// <summary>
    /// Returns the middle of an angle range, so 0.5 and 1.5 give 1.0; an inverted range with min
    /// above max gives 0.
    /// </summary>
    float AxisTargetRad(float radMin,float radMax)
    {
        if (radMin > radMax) return 0;

        return (radMin + radMax) / 2;
    }
}

public class CharacterUIColorChanger 
{
    IEnumerable<AbstractUiColorChanger> targets;

    float beforeAmount = 0;

    public CharacterUIColorChanger(IEnumerable<AbstractUiColorChanger> targets, HpUiParameter hpUiParameter)
    {
        this.targets = targets;

        hpUiParameter.FillAmountProperty.Subscribe(amount =>
        {
            // The order of these checks decides the colour: an empty gauge is always the damage
            // colour; a value approximately equal to the parameter's CurrentfillAmount restores
            // the default; otherwise a rise over the previous value shows the heal colour and a
            // drop shows the damage colour.
            if (amount == 0){
                ColorChange(BattleUiColorSetitng.damageColor);
            }
            else if (Mathf.Approximately(amount , hpUiParameter.CurrentfillAmount))
            {
                ColorChange(BattleUiColorSetitng.defaultColor);
            }
            else if (amount > beforeAmount)
            {
                ColorChange(BattleUiColorSetitng.healColor);
            }
            else if (amount < beforeAmount  ||  amount== 0 )
            {
                ColorChange(BattleUiColorSetitng.damageColor);
            }

            // Stored after every emission so the next value is compared with this one; since it
            // starts at 0, a first nonzero value that differs from CurrentfillAmount reads as a
            // rise.
            beforeAmount = amount;
        });

    }
    /// <summary>
    /// Applies the same colour to every widget in the target collection.
    /// </summary>
    void ColorChange(Color color)
    {
        foreach(var target in targets)
        {
            target.ColorChange(color);
        }
    }
}

/*
 * Runs an in-battle tutorial as a series of stages, each a page of sentences shown on a step
 * display while the battle is paused. A cut pause named "TUTORIAL" plus a digit equal to the
 * current stage triggers TutorialSetUp, which pauses the cut, shows the stage's first sentence and
 * installs that stage's input controller. The nested controllers show one more sentence per
 * Decision press and, past the last one, call FinishInform, which hides the display, restarts the
 * cut and moves to the next stage. tutorialProgressState indexes tutorialDisplays,
 * tutorialInformations and controlls together, so the three must stay aligned.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class BattleTutorialProgressor : MonoBehaviour
{
    [SerializeField]
    BattleCutProgressor cutProgressor;
    [SerializeField]
    BattleCutPauseReceiver cutPauseTrack;
    [SerializeField]
    InputReceiver inputReceiver;
    [SerializeField]
    Image parryReticle;

    BattleStateManager stateManager;

    [SerializeField]
    TextStepDisplay[] tutorialDisplays;

    TextStepDisplay currentDisplay;

    [SerializeField]
    InputTextProvider inputTextProvider;

    string[] initialTutoriaInfomations = new[]
    {
        "戦闘に必要な情報についてアナウンスします。",
        "左のゲージは、あとどれだけ敵の攻撃を防げるかを表します。",
        "これがない状態で、再度攻撃を受けると致命傷となるでしょう。",
        "右のゲージは確実な攻撃に必要な演算の進行状況を表します。",
        "ゲージが溜まると、演算に基づき自動的に攻撃を行います。対象からの妨害がない限り命中します。",
    };
    string[] secondTutoriaInfomations = new[]
    {
        "このゲージは殺害対象の戦闘状態を表します。",
        "これを攻撃により削り消失させ、さらに攻撃を行うことで致命傷を与えられます。",
        "またカラクリは、ダメージを感知すると赤色の粒子が飛び散ります。",
    };

    string[] thirdTutoriaInfomations = new[]
    {
        "ここには、行動ログが表示されます。",
        "行動情報はこちらを確認してください。",
    };

    string[] forthTutorialInformation = new[]
    {
        "続いて『特殊行動』についてアナウンスします。",
        "Skillトリガーを実行してください。",
    };
    string[] fifthTutorialInformation = new[]
    {
        "先ほど押したトリガーを入力してる間のみ、『特殊行動』演算に突入します。",
        "このアナウンスは少し時間がかかりますが、重要事項です。確実にインプットしてください。",
        "演算中には、戦闘の速度が減衰します。",
        "Decisionでその行動を実行待機状態にできます。",
        "実行待機状態になった『特殊行動』は、トリガー入力をやめると連続で実行されます。",
        "また『特殊行動』にはそれぞれに消費演算コストが存在します。",
        "演算コストは、先ほど説明した自動攻撃ことに最大5まで蓄積されます。",
        "『特殊行動』の詳しい情報は選択することで確認できます。",
        "蓄積された演算コストは下部インターフェースで確認できます。",
        "残り一点アナウンスが残っているため、一度演算を強制終了します。",
    };
    string[] sixthTutorialInfomation = new[]
    {
        "最後のアナウンスです。",
        "対象の行動が実行される瞬間、上のようなインターフェースが表示されます。",
        "この際、Decisionで『パリィ』を実行できます。",
        "コストを1消費しますが、成功すれば対象の行動をキャンセルさせ、少量のダメージを与えます。",
        "しかし失敗すると大きな隙になり、より大きなダメージを受けるハイリスクな行動です。",
        "成功タイミングもシビアです。敵の行動をしっかりと観察してから挑むと良いでしょう。",
        "また演算コストが不足していると実行できません。こまめに所持コストを確認しましょう。",
        "現在パリィを実行可能です。入力を行なってください。",

    };
    string[] seventhTutorialInfomation = new[]
    {
        "このように敵の攻撃を弾き、追撃を加えます。",
        "以上でアナウンスは終了となります。",
        "与えられた能力を駆使し、ガンサク、ダサクを殺害してください。"
    };

    List<string[]> tutorialInformations;
    List<InputControll> controlls;

    /// <summary>
    /// Index of the next sentence to show in the current stage, not of the one on screen; it runs
    /// one ahead after each Display.
    /// </summary>
    int currentInformIndex;
    /// <summary>
    /// Current stage, advanced by FinishInform and by the skill-trigger step, and compared with the
    /// digit in tutorial pause names.
    /// </summary>
    int tutorialProgressState = 0;

    /// <summary>
    /// Default stage controller: each Decision press shows the next sentence, and the press after
    /// the last sentence ends the stage and hands input to nextControll.
    /// </summary>
    public class TutorialProgressController : InputControll
    {
        BattleTutorialProgressor progressor;
        InputControll nextControll;

        public TutorialProgressController(BattleTutorialProgressor progressor, InputControll nextControll)
        {
            this.nextControll = nextControll;
            this.progressor = progressor;
        }

        public override void DicisionButtonDown()
        {
            // Presses are ignored until the display reports the current sentence as fully shown.
            if (!progressor.CanProgressInform) return;
            SystemSoundUtility.Decision();
            if (progressor.IsFinishedDisplayInform)
            {
                SingletonMonoBehaviour<SoundEffectPlayer>.Instance.LoopStop("SelectingSkill");
                progressor.FinishInform(nextControll);
            }
            else
            {
                progressor.Display();
                progressor.Progress();
            }
        }
    }
    /// <summary>
    /// Stage 3 controller: once its sentences are shown, Decision does nothing and only the right
    /// trigger moves on, opening skill selection and running straight into the next page.
    /// </summary>
    public class SkillStartTutorialControll : InputControll
    {
        BattleTutorialProgressor progressor;

        public SkillStartTutorialControll(BattleTutorialProgressor progressor)
        {
            this.progressor = progressor;
        }

        public override void RightTriggerDown()
        {
            if (!progressor.IsFinishedDisplayInform) return;

            SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("StartSkillSelect");
            SingletonMonoBehaviour<SoundEffectPlayer>.Instance.LoopPlay("SelectingSkill");
            progressor.stateManager.SetState(BattleState.SkillSelect);

            // The stage advances here without FinishInform, so the display stays up and the cut is
            // not restarted while the stage-4 sentences run.
            progressor.tutorialProgressState++;

            progressor.currentInformIndex = 0;

            // A fresh TutorialProgressController drives that page, so finishing it hands input to
            // a NullInputControll and restarts the battle in the Default state.
            progressor.inputReceiver.SetInputControll( new TutorialProgressController(progressor,new NullInputControll()));
            progressor.Display();
            progressor.Progress();
            // Freezes scaled game time while the skill-select page is read.
            Time.timeScale = 0;
        }

        public override void DicisionButtonDown()
        {
            if (!progressor.CanProgressInform) return;
            if (progressor.IsFinishedDisplayInform) return;

            SystemSoundUtility.Decision();
            progressor.Display();
            progressor.Progress();
        }
    }

    /// <summary>
    /// Stage 5 controller: shows the parry reticle on the first press; the press past the last
    /// sentence ends the stage, hides the reticle and interrupts the current action with a player
    /// ParryAction.
    /// </summary>
    public class ParryTutorialController : InputControll
    {
        BattleTutorialProgressor progressor;
        InputControll nextControll;

        ActionExecuter actionExecuter;
        CharacterEntity player;

        public ParryTutorialController(BattleTutorialProgressor progressor,ActionExecuter actionExecuter,CharacterEntity player, InputControll nextControll)
        {
            this.nextControll = nextControll;
            this.progressor = progressor;

            this.actionExecuter = actionExecuter;
            this.player = player;
        }

        public override void DicisionButtonDown()
        {
            if (!progressor.CanProgressInform) return;
            if (progressor.IsFinishedDisplayInform)
            {
                SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("ParrySuccess");

                progressor.FinishInform(nextControll);
                progressor.parryReticle.enabled = false;
                actionExecuter.InterruptAction(new ParryAction(), player);
            }
            else
            {
                if (!progressor.parryReticle.enabled)
                {
                    progressor.parryReticle.enabled = true;
                }

                SystemSoundUtility.Decision();
                progressor.Display();
                progressor.Progress();
            }
        }
    }

    /// <summary>
    /// Must run before any tutorial pause fires, since it fills the stage lists and subscribes to
    /// cut pauses.
    /// </summary>
    public void Init(BattleStateManager stateManager, ActionExecuter actionExecuter, CharacterEntity player)
    {
        inputReceiver.SetInputControll(new NullInputControll());

        tutorialInformations = new List<string[]>()
        {
            initialTutoriaInfomations,
            secondTutoriaInfomations,
            thirdTutoriaInfomations,
            forthTutorialInformation,
            fifthTutorialInformation,
            sixthTutorialInfomation,
            seventhTutorialInfomation,
        };

        NullInputControll nullController = new NullInputControll();

        // Entry i handles stage i: stage 3 uses the skill-trigger controller, stage 5 the parry
        // one, and the last stage passes null as its next controller.
        controlls = new List<InputControll>()
        {
            new TutorialProgressController(this,nullController),
            new TutorialProgressController(this,nullController),
            new TutorialProgressController(this,nullController),
            new SkillStartTutorialControll(this),
            new TutorialProgressController(this,nullController),
            
            new ParryTutorialController(this,actionExecuter,player,nullController),
            new TutorialProgressController(this,null),

        };


        this.stateManager = stateManager;



        cutPauseTrack.OnCutPause.Where(state => IsTutorialPause(state))
            .Subscribe(state => TutorialSetUp());
    }
    public void TutorialSetUp()
    {
        BattleProgressStop();
        currentDisplay = tutorialDisplays[tutorialProgressState];
        currentInformIndex = 0;

        currentDisplay.gameObject.SetActive(true);
        currentDisplay.SetUp(tutorialInformations[tutorialProgressState][currentInformIndex], "", "");
        // The first sentence is already shown, so the index moves to 1; stage 0 has 5 sentences,
        // so four presses show sentences 1 to 4 and the fifth ends the stage.
        Progress();
        inputReceiver.SetInputControll(controlls[tutorialProgressState]);
    }

    /// <summary>
    /// Accepts names such as "TUTORIAL2" while the stage is 2: an eight-character prefix check,
    /// then the single character at index 8 parsed as the stage number.
    /// </summary>
    bool IsTutorialPause(string state)
    {
        if (state.Length < 8)
            return false;
        if (state.Substring(0, 8) != "TUTORIAL")
            return false;

        if (int.Parse(state.Substring(8, 1)) != tutorialProgressState)
            return false;

        return true;
    }

    void Display()
    {
        currentDisplay.SetUp(inputTextProvider.Replace(tutorialInformations[tutorialProgressState][currentInformIndex]),"","");

    }

    void Progress()
    {
        currentInformIndex++;
    }
    /// <summary>
    /// Ends the current stage: hides its display, restarts the cut in the given state (Default
    /// unless passed), increments the stage and then installs the next controller.
    /// </summary>
    public void FinishInform(InputControll nextInputControll, BattleState state = BattleState.Default)
    {

        currentDisplay.gameObject.SetActive(false);
        BattleProgressRestart(state);
        tutorialProgressState++;

        inputReceiver.SetInputControll(nextInputControll);
    }

    void BattleProgressStop()
    {
        cutProgressor.CutPause();
        stateManager.SetState(BattleState.WaitStart);
    }
    void BattleProgressRestart(BattleState state)
    {
        cutProgressor.CutRestart();
        stateManager.SetState(state);
    }

    /// <summary>
    /// True once the index has passed the last sentence of the stage, meaning that last sentence is
    /// already on screen.
    /// </summary>
    public bool IsFinishedDisplayInform => currentInformIndex >= tutorialInformations[tutorialProgressState].Length;
    public bool CanProgressInform => currentDisplay.IsDisplayedSentence;
}

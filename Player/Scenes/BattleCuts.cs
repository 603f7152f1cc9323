// The battle's cuts, as the Timeline assets of the Battle scene would hold them without their art: each a duration,
// the cells it shows (a track bound to the cell's Animator) and tracks of the game's own kinds (text, sound, camera
// shake, particles, cell colours); the action's effect runs at the control clip on ActionExecuteTrack (its hit), and
// the enemy's actions have a ParryJudgeTrack clip before it (the parry window). Pause markers: "BattleEnd" and the
// tutorial's steps "TUTORIAL0".."TUTORIAL6" (the skill lesson's second half, step 4, starts with the trigger, not a
// marker); each is in a cut of an action, as the battle's timers run on while no action is being played.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The scene's objects that the cuts drive, bound on the director as each track is made.</summary>
    sealed class BattleCutTargets
    {
        public PlayableDirector Director;
        public Text Text;
        public AudioSource Source;
        public CameraController Camera;
        public ParticleController Particle;
        public GameObject Execute, Parry;
        public Animator Player, Enemy, Effect;
        public CutCellParameter PlayerCell, EnemyCell;
        public EffectCellParameter EffectCell;
        public PropColorSetting PropColor;
        public EffectColorSetting EffectColor;
    }

    /// <summary>One placeholder cut (a TimelineAsset of a fixed length) made clip by clip.</summary>
    sealed class BattleCut
    {
        readonly BattleCutTargets on;
        public readonly TimelineAsset Asset;

        public BattleCut(BattleCutTargets on, string name, double seconds, params Animator[] cells)
        {
            this.on = on;
            Asset = ScriptableObject.CreateInstance<TimelineAsset>();
            Asset.name = name;
            Asset.durationMode = TimelineAsset.DurationMode.FixedLength;
            Asset.fixedDuration = seconds;
            foreach (var cell in cells) on.Director.SetGenericBinding(Asset.CreateTrack<AnimationTrack>(cell.name), cell);
        }

        A Clip<T, A>(UnityEngine.Object binding, double start, double duration) where T : TrackAsset, new() where A : ScriptableObject, IPlayableAsset
        {
            var track = Asset.CreateTrack<T>();
            if (binding != null) on.Director.SetGenericBinding(track, binding);
            var clip = track.CreateClip<A>();
            clip.start = start;
            clip.duration = duration;
            return (A)clip.asset;
        }

        public BattleCut Text(string sentence, double start, double duration)
        {
            SceneKit.Set(Clip<CutSceneTextTrack, CutSceneTextAsset>(on.Text, start, duration), "sentence", sentence);
            return this;
        }

        public BattleCut Sound(string name, double start)
        {
            var clip = SceneKit.Clip(name, 0.5f);
            SceneKit.Set(Clip<SoundEffectPlayTrack, SoundEffectPlayAsset>(on.Source, start, clip.length), "clip", clip);
            return this;
        }

        public BattleCut RandomSound(SoundEffectTag tag, double start)
        {
            SceneKit.Set(Clip<PlayableTrack, RandomSoundEffectAsset>(null, start, 0.1), "tag", tag);
            return this;
        }

        public BattleCut Shake(float intensity, double start, double duration)
        {
            SceneKit.Set(Clip<CameraShakeTrack, CameraShakeAsset>(on.Camera, start, duration), "intensity", intensity);
            return this;
        }

        public BattleCut Particle(double start, double duration)
        {
            SceneKit.Set(Clip<ParticleEffectTrack, ParticleEffectAsset>(on.Particle, start, duration), "colorSetting", on.EffectColor);
            return this;
        }

        /// <summary>The cells' colour settings: the prop colour on the character cells, the effect colour on the effect cell.</summary>
        public BattleCut CellColor(double start)
        {
            SceneKit.Set(Clip<PlayableTrack, CellColorSettingAsset>(null, start, 0.1),
                "propCellSettings", new[] { on.PlayerCell, on.EnemyCell }.Select(cell =>
                    Setting("PropCellSetting", new ExposedReference<CutCellParameter> { defaultValue = cell }, on.PropColor)).ToArray(),
                "effectCellSettings", new[] { Setting("EffectCellSetting", new ExposedReference<EffectCellParameter> { defaultValue = on.EffectCell }, on.EffectColor) });
            return this;
        }

        static object Setting(string type, object reference, object colorSetting) =>
            SceneKit.Set(Activator.CreateInstance(typeof(CellColorSettingAsset).GetNestedType(type, BindingFlags.NonPublic), true),
                "parameterReference", reference, "colorSetting", colorSetting);

        /// <summary>The hit: the action's effect is executed here.</summary>
        public BattleCut Hit(double time) => Control(on.Execute, time, 0.05);

        public BattleCut ParryWindow(double start, double end) => Control(on.Parry, start, end - start);

        BattleCut Control(GameObject source, double start, double duration)
        {
            Clip<ControlTrack, ControlPlayableAsset>(null, start, duration).sourceGameObject.defaultValue = source;
            return this;
        }

        /// <summary>A pause marker (none when code is null).</summary>
        public BattleCut Pause(string code, double time)
        {
            if (code == null) return this;
            Asset.CreateMarkerTrack();
            SceneKit.Set(Asset.markerTrack.CreateMarker<BattleCutPauseMarker>(time), "pauseState", code);
            return this;
        }

        static SingleBattleScene Scene(params BattleCut[] cuts) =>
            SceneKit.Set(ScriptableObject.CreateInstance<SingleBattleScene>(), "cuts", cuts.Select(cut => cut.Asset).ToArray());

        static BattleActionSceneData Action(bool isDefaultReaction, params BattleCut[] cuts) =>
            SceneKit.Set(ScriptableObject.CreateInstance<BattleActionSceneData>(), "mainSceneCuts", cuts.Select(cut => cut.Asset).ToArray(),
                "parrySceneCuts", new PlayableAsset[0], "parryFailSceneCuts", new PlayableAsset[0], "isDefaultReaction", isDefaultReaction);

        public static BattleCut BattleStart(BattleCutTargets on) =>
            new BattleCut(on, "BattleStart", 2.0, on.Player, on.Enemy).Text("殺害対象を捕捉", 0, 1.6).Sound("BattleStartCut", 0).CellColor(0);

        /// <summary>The cuts of one enemy; the tutorial's enemy has the tutorial's pause markers in them.</summary>
        public static EnemyBattleSceneSetting EnemyCuts(BattleCutTargets on, bool tutorial)
        {
            string Step(int step) => tutorial ? "TUTORIAL" + step : null;
            var playerAttack = new BattleCut(on, "PlayerAttack", 1.0, on.Player, on.Effect).Text("斬撃", 0, 0.8).Pause(Step(0), 0.3).Hit(0.5)
                .RandomSound(SoundEffectTag.SlashHit, 0.5).Pause(Step(3), 0.9);
            var enemyAttack = new BattleCut(on, "EnemyAttack", 1.2, on.Enemy).Text("殺害対象の攻撃", 0, 1.0).ParryWindow(0.3, 0.6)
                .Pause(Step(5), 0.4).Hit(0.7).Shake(0.2f, 0.7, 0.3);
            var setting = ScriptableObject.CreateInstance<EnemyBattleSceneSetting>();
            return SceneKit.Set(setting,
                "stayScenes", new[] { Scene(new BattleCut(on, "Stay1", 1.0, on.Player, on.Enemy)), Scene(new BattleCut(on, "Stay2", 1.0, on.Enemy)) },
                "defaultParryScenes", new[] { Scene(new BattleCut(on, "Parry", 1.0, on.Player, on.Effect).Text("パリィ", 0, 0.8).Sound("ParryCut", 0.3).Hit(0.4).Pause(Step(6), 0.9)) },
                "defaultParryFailScenes", new[] { Scene(new BattleCut(on, "ParryFail", 0.8, on.Player).Text("パリィ失敗", 0, 0.6).Hit(0.3).Shake(0.3f, 0.3, 0.2)) },
                "lastParryScene", Scene(new BattleCut(on, "LastParry", 1.6, on.Player, on.Effect).Text("パリィ", 0, 0.8).Hit(0.4).Pause("BattleEnd", 1.4)),
                "playerDefaultDamageScenes", new[] { Scene(new BattleCut(on, "PlayerDamage", 0.6, on.Player).Shake(0.3f, 0, 0.3).Pause(Step(2), 0.5)) },
                "enemyDefaultDamageScenes", new[] { Scene(new BattleCut(on, "EnemyDamage", 0.6, on.Enemy, on.Effect).Particle(0, 0.5).Pause(Step(1), 0.5)) },
                "playerNormalAttackScenes", new[] { Action(true, playerAttack) },
                "enemyNormalAttackScenes", new[] { Action(true, enemyAttack) },
                "playerLastAttackScene", Scene(new BattleCut(on, "LastAttack", 2.0, on.Player, on.Effect).Text("止め", 0, 1.2).Hit(0.6)
                    .RandomSound(SoundEffectTag.SlashHit, 0.6).Shake(0.4f, 0.6, 0.4).Pause("BattleEnd", 1.8)));
        }

        /// <summary>Each skill's cut: its name, and its hit; the enemy's with a parry window before the hit.</summary>
        public static void SkillCuts(BattleCutTargets on, MasterSkillDatabase database, bool isEnemy)
        {
            foreach (var skill in database.MasterSkillDatas)
            {
                var isAttack = skill.SkillEffectDatas.Any(effect => effect.EffectType == SkillEffectType.Attack);
                var cut = isEnemy
                    ? new BattleCut(on, "EnemySkill" + skill.Id, 1.2, on.Enemy).Text(skill.Name, 0, 1.0).ParryWindow(0.3, 0.6).Hit(0.7)
                    : new BattleCut(on, "PlayerSkill" + skill.Id, 1.0, on.Player, on.Effect).Text(skill.Name, 0, 0.8).Hit(0.5);
                SceneKit.Set(skill, "sceneData", Action(isEnemy && isAttack, cut));
            }
        }

        public static void ItemCuts(BattleCutTargets on, MasterItemDatabase database)
        {
            foreach (var item in database.Datas)
                SceneKit.Set(item, "sceneData", Action(false, new BattleCut(on, "Item" + item.BaseData.Id, 0.8, on.Player).Text("使用 " + item.BaseData.Name, 0, 0.6).Hit(0.4)));
        }
    }
}

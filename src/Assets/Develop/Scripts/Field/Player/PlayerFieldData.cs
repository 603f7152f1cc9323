/*
 * Holds the player's field state: the item, skill and fragment containers, collected data ids,
 * total experience, and parameters built from them. Level is always derived from TotalExp.
 * parameterData is rebuilt whenever experience or skills change, and it keeps the current HP. One
 * constructor starts a new game and the other restores a save.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// フィールドでのプレイヤーの状態
    /// </summary>
    public class PlayerFieldData
    {
        private Transform playerTransform;

        public ItemContainer ItemContainer { get; private set; } = new ItemContainer();
        public SkillContainer SkillContainer { get; private set; } = new SkillContainer();
        public FragmentContainer FragmentContainer { get; private set; }
        public List<int> collectedDataIds = new List<int>();
        public PlayerParameterData parameterData { get; private set; }

        public int TotalExp { get; private set; }
        /// <summary>
        /// This is recomputed on every read, so it follows TotalExp with no stored copy.
        /// </summary>
        public int Level => LevelCalculator.Level(TotalExp);
        /// <summary>
        /// Reads the live transform, so after a scene reload ChangeTransform must run before this
        /// is used.
        /// </summary>
        public Vector3 Position => playerTransform.position;

        /// <summary>
        /// はじめから
        /// </summary>
        public PlayerFieldData(Transform playerTransform)
        {
            this.playerTransform = playerTransform;
            FragmentContainer = new FragmentContainer(0);
            ItemContainer.SetInitItem();
            // TotalExp is still 0 here, so the parameters are built for the level that 0
            // experience gives.
            parameterData = PlayerParameterDataGenerator.Generate(Level, SkillContainer);
        }

        /// <summary>
        /// セーブデータから
        /// </summary>
        public PlayerFieldData(Transform playerTransform, int totalExp, int currentHp, int fragment)
        {
            this.playerTransform = playerTransform;
            TotalExp = totalExp;
            FragmentContainer = new FragmentContainer(fragment);
            // The saved HP is passed in, unlike the new-game path.
            parameterData = PlayerParameterDataGenerator.Generate(Level, SkillContainer, currentHp);
        }

        public void AddExp(int exp)
        {
            TotalExp += exp;
            // Gaining experience can raise the level, so the parameters are rebuilt every time.
            ParameterUpdate();
        }

        /// <summary>
        /// レベルと装着スキルからパラメータを作り直す（現在のHPは引き継ぐ）
        /// </summary>
        public void ParameterUpdate()
        {
            // Relies on parameterData already being set, which both constructors do.
            parameterData = PlayerParameterDataGenerator.Generate(Level, SkillContainer, parameterData.CurrentHp);
        }

        /// <summary>
        /// シーンを読み直した後のプレイヤーに付け替える
        /// </summary>
        public void ChangeTransform(Transform playerTransform)
        {
            this.playerTransform = playerTransform;
        }
    }
}

/*
 * Lets an enemy queue skills on each Update, spending action count as the player's skill choice
 * does.
 */
namespace Battle.AI
{
    /// <summary>
    /// 敵のスキル使用を判断するAI
    /// </summary>
    public class EnemyAiProgressor
    {
        CharacterEntity enemy;
        ActionExecuter actionExecuter;

        public EnemyAiProgressor(CharacterEntity enemy, ActionExecuter actionExecuter)
        {
            this.enemy = enemy;
            this.actionExecuter = actionExecuter;
        }

        /// <summary>
        /// 使えるスキルを行動に追加する（プレイヤーのスキル選択と同じ消費）
        /// </summary>
        public void Update()
        {
            // Skills are tried in order, and each purchase lowers the count seen by later ones.
            // With count 5 and two ready skills costing 3, the first is queued and the second is
            // skipped because only 2 is left.
            foreach (var skill in enemy.Skills)
            {
                //リキャスト中なら使わない
                if (!skill.RecastTimer.IsElapsed)
                {
                    continue;
                }

                //アクションカウントが足りないなら使わない
                if (enemy.ActionResourceCounter.Count.Value < skill.Data.Cost)
                {
                    continue;
                }

                enemy.ActionResourceCounter.CountDown(skill.Data.Cost);
                // The recast restarts here, so the same skill is not queued again until its timer
                // elapses.
                skill.RecastTimer.Reset();
                actionExecuter.AddAction(skill, enemy);
            }
        }
    }
}

/*
 * Holds one BattleSettingData in a static field, so every reader shares the value last assigned
 * there.
 */
using UnityEngine;

namespace Field
{
    /// <summary>
    /// ちょっとシミュレーターから持ってくるのは怖い.
    /// 先に未設定状態のデータで動いてしまってエラーを出す気がする。
    /// prefabの生成タイミングの都合上使いにくい仕様になるのではと考え、
    /// FieldManagerの生成の時とか、Moldingを関した感じで使うように
    /// </summary>
    public static class BattleSettingDataProvider
    {
        public static BattleSettingData Data;
    }
}

/*
 * Shows a state icon per parameter type on each side, player and enemy, driven by the add and
 * remove events of each character's StateEffectManager. Start maps each type to its sprites and
 * hides every icon, so Start should run before any effect fires. Each change rebuilds that type's
 * icon: intensities are summed, and the gauge follows the timer with the largest Value. Icons come
 * from a fixed pool per side, and a dictionary records which pooled icon shows which type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

public class StateIconDrawer : MonoBehaviour
{
    [SerializeField] StateIconView powerIconImage;
    [SerializeField] StateIconView defenceIconImage;
    [SerializeField] StateIconView speedIconImage;

    [SerializeField] StateIconEntity[] playerIconEntities;
    [SerializeField] StateIconEntity[] enemyIconEntities;

    /// <summary>
    /// This map is filled in Start. IconViewReload reads from it, so a parameter type missing here
    /// throws.
    /// </summary>
    private Dictionary<ParameterType, StateIconView> iconViewPerParameterType = new Dictionary<ParameterType, StateIconView>();
    /// <summary>
    /// IconViewInfo keys compare by reference, so lookups search Keys by Type. Each type appears at
    /// most once, because a reload removes the old key before it adds a new one.
    /// </summary>
    private Dictionary<IconViewInfo, StateIconEntity> playerIconEntityPerViewInfo = new Dictionary<IconViewInfo, StateIconEntity>();
    private Dictionary<IconViewInfo, StateIconEntity> enemyIconEntityPerViewInfo = new Dictionary<IconViewInfo, StateIconEntity>();

    public class IconViewInfo
    {
        public ParameterType Type { get; private set; }
        public System.IDisposable ElapseSubscribe { get; private set; }

        public IconViewInfo(ParameterType type, System.IDisposable elapseSubscribe)
        {
            Type = type;
            ElapseSubscribe = elapseSubscribe;
        }
    }

    private void Start()
    {
        iconViewPerParameterType.Add(ParameterType.Power, powerIconImage);
        iconViewPerParameterType.Add(ParameterType.Defence, defenceIconImage);
        iconViewPerParameterType.Add(ParameterType.Speed, speedIconImage);

        foreach (var entity in playerIconEntities)
        {
            entity.Hide();
        }

        foreach (var entity in enemyIconEntities)
        {
            entity.Hide();
        }
    }

    public void Init(CharacterEntity player, CharacterEntity enemy)
    {
        player.StateEffectManager.OnAddEffect.Subscribe(effect => AddEffect(
            player.StateEffectManager, effect, playerIconEntityPerViewInfo, playerIconEntities));

        player.StateEffectManager.OnRemoveEffect.Subscribe(effect => RemoveEffect(
            player.StateEffectManager, effect, playerIconEntityPerViewInfo, playerIconEntities));

        enemy.StateEffectManager.OnAddEffect.Subscribe(effect => AddEffect(
            enemy.StateEffectManager, effect, enemyIconEntityPerViewInfo, enemyIconEntities));

        enemy.StateEffectManager.OnRemoveEffect.Subscribe(effect => RemoveEffect(
            enemy.StateEffectManager, effect, enemyIconEntityPerViewInfo, enemyIconEntities));
    }

    private void AddEffect(StateEffectManager effectManager, IStateEffect effect, Dictionary<IconViewInfo, StateIconEntity> iconDic, StateIconEntity[] entities)
    {
        // This assumes every reported effect is a ParameterChangeEffect; any other kind throws
        // InvalidCastException.
        var type = ((ParameterChangeEffect)effect).TargetParameterType;

        IconViewReload(effectManager, type, iconDic, entities);
    }

    private void RemoveEffect(StateEffectManager effectManager, IStateEffect effect, Dictionary<IconViewInfo, StateIconEntity> iconDic, StateIconEntity[] entities)
    {
        var removeEffectType = ((ParameterChangeEffect)effect).TargetParameterType;

        // When no effects of this type remain, the icon is hidden and returns to the pool once its
        // entry is dropped. Otherwise it is redrawn from the remaining effects.
        if (effectManager.SearchParameterChangeEffects(removeEffectType).ToList().Count == 0)
        {
            var key = iconDic.Keys.First(info => info.Type == removeEffectType);

            iconDic[key].Hide();
            iconDic.Remove(key);
        }
        else
        {
            IconViewReload(effectManager, removeEffectType, iconDic, entities);
        }
    }

    private void IconViewReload(StateEffectManager effectManager, ParameterType type, Dictionary<IconViewInfo, StateIconEntity> iconDic, StateIconEntity[] entities)
    {
        var collection = effectManager.SearchParameterChangeEffects(type);

        // For example, effects of +2 and -3 give an intensity of -1, which is drawn as a flipped
        // negative icon.
        var intensity = collection.Sum(effect => effect.Intensity);

        StateEffectTimer timerToDisplay = null;
        float maxValue = float.MinValue;

        // This keeps the effect whose timer Value is largest. With timer values 2 and 5, the timer
        // at 5 drives the gauge.
        foreach (var effect in collection)
        {
            var value = effect.Timer.Value;
            if (value > maxValue)
            {
                maxValue = value;
                timerToDisplay = effect.Timer;
            }
        }

        StateIconEntity entity = null;

        // The icon already showing this type is reused; otherwise the first pooled icon not yet in
        // the dictionary is taken.
        var key = iconDic.Keys.FirstOrDefault(info => info.Type == type);

        if (key == null)
        {
            entity = entities.FirstOrDefault(candidate => !iconDic.Values.Contains(candidate));
        }
        else
        {
            entity = iconDic[key];
            iconDic.Remove(key);
        }

        // The gauge fill is 1 - Value/Interval, so a Value of 3 with an Interval of 10 gives 0.7.
        entity.Init(iconViewPerParameterType[type], intensity, timerToDisplay.OnChangeValue.Select(value => 1 - value / timerToDisplay.Interval));
        // A fresh key is added each time, since any old key for this type was removed above.
        iconDic.Add(new IconViewInfo(type, null), entity);
    }
}

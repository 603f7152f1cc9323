/*
 * A behaviour with no overrides, used as CellColorSettingAsset's clip playable.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CellColorSettingBehaviour : PlayableBehaviour
{
}

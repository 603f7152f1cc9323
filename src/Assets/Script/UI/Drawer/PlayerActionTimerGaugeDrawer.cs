/*
 * Keeps a gauge image and the fill-amount parameter passed to Initialize for a player action timer
 * gauge.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerActionTimerGaugeDrawer : MonoBehaviour
{
    [SerializeField] Image gauge;
    private PlayerActionTimerGaugeFillAmount parameter;

    public void Initialize(PlayerActionTimerGaugeFillAmount parameter)
    {
        this.parameter = parameter;
    }

    public void Draw()
    {
    }
}

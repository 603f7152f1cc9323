/*
 * Declares an empty MonoBehaviour component with no fields or behavior.
 */
using UniRx;
using UnityEngine;

public class AxisSelectUiController : MonoBehaviour
{
}

/*
 * A static field holds the chosen input device type across the app; InputTextProvider reads it in
 * Start.
 */
using UnityEngine;

public class GadgetTypeManager : MonoBehaviour
{
    public static InputGadgetType type;
}

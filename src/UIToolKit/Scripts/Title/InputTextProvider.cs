/*
 * Builds input labels as the header followed by the action text in 『』 brackets, taken from the
 * keyboard or the controller data. Start picks the device from GadgetTypeManager.type and
 * registers each InputType name as a placeholder. Replace swaps those names in a string for the
 * labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputTextProvider : MonoBehaviour
{
    private InputTextData targetData;

    [SerializeField] private InputTextData keyboradData;
    [SerializeField] private InputTextData controllerData;
    private Dictionary<InputType, string> replaceTargetPerType = new Dictionary<InputType, string>();

    private void Start()
    {
        DicisionTargetType(GadgetTypeManager.type);
        foreach (InputType type in System.Enum.GetValues(typeof(InputType)))
        {
            replaceTargetPerType.Add(type, type.ToString());
        }
    }

    public void DicisionTargetType(InputGadgetType targetType)
    {
        targetData = targetType == InputGadgetType.Keyboard ? keyboradData : controllerData;
    }

    public string Provide(InputGadgetType gadgetType, InputType type)
    {
        // This local shadows the field, so Provide uses the device passed in, whatever Start
        // chose.
        var targetData = gadgetType == InputGadgetType.Keyboard ? keyboradData : controllerData;

        return targetData.Header + "『" + targetData.TextPerInputType[type] + "』";
    }

    public string ProvideFromTargetData(InputType type)
    {
        return targetData.Header + "『" + targetData.TextPerInputType[type] + "』";
    }

    public string Replace(string origin)
    {
        foreach (var type in replaceTargetPerType.Keys)
        {
            // Example: with header "Key" and decision text "Z", "Press Decision" becomes "Press
            // Key『Z』". Before Start fills the map, the loop does nothing and the text comes back
            // unchanged.
            origin = origin.Replace(replaceTargetPerType[type], ProvideFromTargetData(type));
        }
        return origin;
    }
}

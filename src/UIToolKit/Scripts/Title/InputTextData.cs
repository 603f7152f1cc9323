/*
 * Asset holding a header and one label per input action for one device type. TextPerInputType maps
 * each of the five actions to its label.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="InputTextData",menuName ="InputTextData")]
public class InputTextData : ScriptableObject
{
    [SerializeField] private string header;

    [SerializeField] private string decision;
    [SerializeField] private string cancel;

    [SerializeField] private string skill;
    [SerializeField] private string item;

    [SerializeField] private string axis;

    private Dictionary<InputType, string> textPerInputType;
    public string Header => header;

    public Dictionary<InputType, string> TextPerInputType 
    { 
        get
        {
            // The map is built on first access and then cached, so later edits to the string
            // fields are not picked up. Only these five keys exist, and a lookup of any other
            // InputType value throws KeyNotFoundException.
            if (textPerInputType == null)
            {
                textPerInputType = new Dictionary<InputType, string>();
                textPerInputType.Add(InputType.Decision, decision);
                textPerInputType.Add(InputType.Cancel, cancel);
                textPerInputType.Add(InputType.Skill, skill);
                textPerInputType.Add(InputType.Item, item);
                textPerInputType.Add(InputType.Axis, axis);
            }
            return textPerInputType; 
        } 
    }
}

/*
 * Wraps one integer, set at construction and publicly readable.
 */
using UnityEngine;

public class ParameterEntity
{
    /// <summary>
    /// Only the constructor assigns it within this class.
    /// </summary>
    public int Value { get; private set; }

    public ParameterEntity(int defaultValue)
    {
        Value = defaultValue;
    }
}

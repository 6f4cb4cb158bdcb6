/*
 * Serializable holder for one array of boolean flags, editable in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class IndividualPreset
{
    [Tooltip("Must be equal to the SuspensionPropertyToggle properties array length")]
    public bool[] preset;
}

/*
 * Turns contact detection on or off for every wheel and hover wheel in a group by setting their
 * getContact flag; Activate and EnableContact both set it true, while Deactivate and
 * DisableContact both set it false. WheelEditor only offers empty virtual Apply and Main hooks.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class WheelCheckGroup
{
    /// <summary>
    /// Both arrays must be non-null before any toggle method runs, since each foreach would throw
    /// on a null array.
    /// </summary>
    public Wheel[] wheels;
    public HoverWheel[] hoverWheels;
    public void Activate()
    {
        foreach (var w in wheels) { w.getContact = true; }
        foreach (var w in hoverWheels) { w.getContact = true; }
    }

    public WheelCheckGroup()
    {
    }

    public void DisableContact()
    {
        foreach (var w in wheels) { w.getContact = false; }
        foreach (var w in hoverWheels) { w.getContact = false; }
    }

    public void EnableContact()
    {
        foreach (var w in wheels) { w.getContact = true; }
        foreach (var w in hoverWheels) { w.getContact = true; }
    }

    public void Deactivate()
    {
        foreach (var w in wheels) { w.getContact = false; }
        foreach (var w in hoverWheels) { w.getContact = false; }
    }
}

[System.Serializable]
public class WheelEditor : MonoBehaviour
{
    public virtual void Apply()
    {
    }

    public virtual void Main()
    {
    }
}

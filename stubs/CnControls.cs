// Stand-in for the on-screen joystick kit (CnControls): the host sets the axes, GetAxis reads them
// back, 0 when untouched.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            return Axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }
}

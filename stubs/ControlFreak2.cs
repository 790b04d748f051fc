// Stand-in for Control Freak 2's touch controls (a device): the host sets the axes the scripts read.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static CF2Input() { Host.resets += axes.Clear; }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }
        // Stand-in only: the host moves a stick or presses a button.
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}

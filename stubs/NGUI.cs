// Stand-in for NGUI's widgets: they hold what the scripts set; nothing is drawn.
using System;
using UnityEngine;

public class UISlider : MonoBehaviour {
    float _value;

    /// <summary>
    /// A fraction of the bar, from 0 to 1.
    /// </summary>
    public float value {
        get { return this._value; }
        set { this._value = Math.Clamp(value, 0, 1); }
    }
}

public class UILabel : MonoBehaviour {
    public string text;
}

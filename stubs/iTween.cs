// Stand-in for iTween: tweens that move a GameObject over time (linearly; the ease type is not
// applied), and a camera fade that draws nothing but sends its onComplete message when it ends.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { easeInOutBounce }

    static GameObject _fade;
    Hashtable _args;
    Vector3 _from;
    float _elapsed;

    /// <summary>
    /// Pairs of key and value; keys are case-insensitive.
    /// </summary>
    public static Hashtable Hash(params object[] pairs) {
        Hashtable args = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < pairs.Length; i += 2) {
            args[pairs[i]] = pairs[i + 1];
        }
        return args;
    }

    /// <summary>
    /// Moves x, y and z, those given, to their values over "time" seconds (1 when not given).
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args) {
        target.AddComponent<iTween>()._args = args;
    }

    public static void CameraFadeAdd() {
        _fade = new GameObject("iTween Camera Fade");
    }

    /// <summary>
    /// Does nothing when no fade was added.
    /// </summary>
    public static void CameraFadeTo(Hashtable args) {
        if (_fade) {
            MoveTo(_fade, args);
        }
    }

    void Start() {
        this._from = this.transform.position;
    }

    void Update() {
        this._elapsed += Time.deltaTime;
        float progress = Math.Min(1, this._elapsed / Value("time", 1));
        Vector3 to = new Vector3(Value("x", this._from.x), Value("y", this._from.y), Value("z", this._from.z));
        this.transform.position = this._from + (to - this._from) * progress;
        if (progress < 1) {
            return;
        }
        Destroy(this);
        GameObject target = this._args["oncompletetarget"] as GameObject ?? this.gameObject;
        if (this._args["oncomplete"] is string message) {
            target.SendMessage(message);
        }
    }

    float Value(string key, float otherwise) {
        return this._args.Contains(key) ? Convert.ToSingle(this._args[key]) : otherwise;
    }
}

/*
 * Holds one static stage-fail event that components subscribe to, plus a scene singleton whose
 * CallStageFail raises that event for every current subscriber.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {
    public delegate void StageFail();

    public static event StageFail STAGEFAIL;

    private static EventManager _INSTANCE;

    public static EventManager INSTANCE {
        get {
            // Looked up in the scene on first access, so this stays null if no EventManager
            // exists.
            if (_INSTANCE == null) {
                _INSTANCE = FindObjectOfType<EventManager>();
            }
            return _INSTANCE;
        }
    }

    void Awake() {
        if (_INSTANCE == null) {
            _INSTANCE = this;
        }
        else if (this != _INSTANCE) {
            Destroy(this.gameObject);
        }
    }

    public void CallStageFail() {
        // With no subscribers the event is null, and invoking it would throw.
        if (STAGEFAIL != null) {
            STAGEFAIL();
        }
    }
}

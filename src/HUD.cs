/*
 * Drives the in-game score, the stage label and the power bar. Each frame it copies the
 * chopped-log count and the stage into GUIText labels and drains the bar at a rate that grows with
 * the stage. AddToLogCounter refills the bar slightly and advances the stage every twenty logs.
 * When the bar falls below zero while the player is active, it raises the stage-fail event through
 * EventManager, and its own KillPlayer handler then clears _isPlayerActive, which stops both
 * draining and further fail calls.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
    private static HUD _INSTANCE;
    public int _choppedLogCounter;
    private int _stageCounter;
    private GUIText _scoreBold;
    private GUIText _scoreText;
    private GUIText  _stageText;
    private Vector3 _stagePosition;
    private UISlider _barSlider;
    /// <summary>
    /// This is the slider value, starting half full; only its top is clamped.
    /// </summary>
    public float _powerBarCounter = 0.5f;
    public int stage = 1;
    private bool _isPlayerActive = true;

    public static HUD INSTANCE {
        get {
            if (_INSTANCE == null) {
                _INSTANCE = FindObjectOfType<HUD>();
            }
            return _INSTANCE;
        }
    }

    void OnEnable() {
        EventManager.STAGEFAIL += KillPlayer;
    }

    void OnDisable() {
        EventManager.STAGEFAIL -= KillPlayer;
    }

    void Awake() {
        this._scoreBold = this.transform.FindChild("Score_Bold").GetComponent<GUIText>();
        this._scoreText = this.transform.FindChild("Score_Text").GetComponent<GUIText>();
        this._stageText = this.transform.FindChild("Stage_Text").GetComponent<GUIText>();
        // This is the label's resting spot, which ShowStage bounces back to.
        this._stagePosition = _stageText.transform.position;
        ShowStage();
        this._barSlider = GameObject.FindObjectOfType<UISlider>();
    }

    void Update() {
        string scoreCount = this._choppedLogCounter.ToString();
        this._scoreText.text = scoreCount;
        this._scoreBold.text = scoreCount;
        this._stageText.text = "Stage " + this.stage;
        PowerBar();
    }

    private void PowerBar() {
        if (this._isPlayerActive) {
            // The drain is 0.01 × stage per second, so at stage 1 a half-full bar empties in 50 s,
            // and at stage 5 in 10 s.
            this._powerBarCounter -= Time.deltaTime * (0.01f * this.stage);
        }

        if (this._powerBarCounter > 1) {
            this._powerBarCounter = 1;
        }

        // KillPlayer is subscribed while this HUD is enabled, so raising the event clears
        // _isPlayerActive and keeps this from firing again next frame.
        if (this._isPlayerActive && this._powerBarCounter < 0) {
            EventManager.INSTANCE.CallStageFail();
        }

        this._barSlider.value = this._powerBarCounter;
    }

    public void AddToLogCounter() {
        this._choppedLogCounter++;
        this._powerBarCounter += 0.01f;
        this._stageCounter++;
        // The counter runs from 0 to 19, so the stage increases on every 20th log.
        if (this._stageCounter > 19) {
            this.stage++;
            this._stageCounter = 0;
            ShowStage();
        }
    }

    private void ShowStage() {
        // This lifts the label one unit, then eases it back to the stored y over 0.5 s.
        this._stageText.transform.position += new Vector3(0,1,0);
        iTween.MoveTo(_stageText.gameObject,
                    iTween.Hash("time", 0.5f, "y", _stagePosition.y, "easeType", iTween.EaseType.easeInOutBounce));
    }

    private void KillPlayer() {
        this._isPlayerActive = false;
    }
}

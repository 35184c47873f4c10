/*
 * Shows the end-of-run menu when the stage-fail event fires. It reads the saved best score from
 * PlayerPrefs, saves the HUD's chopped-log count as the new best when that count ties or beats it,
 * and fills both score labels. The menu is found by name in Awake and hidden in Start, so it must
 * be active in the scene when Awake runs. RestartButtonPress fades the camera halfway and reloads
 * the current level from the fade's completion callback.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
    private int _bestScore;
    private int _currentScore;
    private GameObject _menu;
    private UILabel _numberBestScore;
    private UILabel _numberCurrentScore;
    private static MenuManager _INSTANCE;

    public static MenuManager INSTANCE {
        get {
            if (_INSTANCE == null) {
                _INSTANCE = FindObjectOfType<MenuManager>();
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
        if (this._menu == null) {
            this._menu = GameObject.Find("Menu");
        }
        if (this._numberBestScore == null) {
            // Both labels are looked up as children of the menu, so _menu must have been found
            // first.
            this._numberBestScore = this._menu.transform.FindChild("Number_BestScore").GetComponent<UILabel>();
        }
        if (this._numberCurrentScore == null) {
            this._numberCurrentScore = this._menu.transform.FindChild("Number_CurrentScore").GetComponent<UILabel>();
        }
    }

    void Start() {
        this._menu.SetActiveRecursively(false);
    }

    public void ShowMenu() {
        // GetInt returns 0 when nothing is saved yet, so the first run always stores its score.
        this._bestScore = PlayerPrefs.GetInt("BestScore");
        this._currentScore = HUD.INSTANCE._choppedLogCounter;

        // Because the check is >=, a tie also rewrites the saved value; for example, a score of 12
        // against a best of 12 is saved again.
        if (this._currentScore >= this._bestScore) {
            this._bestScore = this._currentScore;
            PlayerPrefs.SetInt("BestScore", this._bestScore);
        }

        this._menu.SetActiveRecursively(true);
        this._numberCurrentScore.text = HUD.INSTANCE._choppedLogCounter.ToString();
        this._numberBestScore.text = this._bestScore.ToString();
    }

    public void RestartButtonPress() {
        iTween.CameraFadeAdd();
        // Fades to half opacity; iTween then calls the private Reload by name on this object.
        iTween.CameraFadeTo(iTween.Hash("amount", 0.5, "onComplete", "Reload", "onCompleteTarget", this.gameObject));
    }

    void Reload() {
        Application.LoadLevel(Application.loadedLevel);
    }

    private void KillPlayer() {
        this.ShowMenu();
    }
}

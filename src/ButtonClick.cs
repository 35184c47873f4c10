/*
 * When the button is clicked, adds an iTween camera fade; when the fade completes, iTween calls
 * the private LoadSameLevel by name on this object to reload the current level.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {
    public void ButtonClicked() {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("oncomplete", "LoadSameLevel", "oncompletetarget", this.gameObject));
    }

    private void LoadSameLevel() {
        Application.LoadLevel(Application.loadedLevel);
    }
}

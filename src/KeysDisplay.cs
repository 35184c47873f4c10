/*
 * Bobs a key hint up and down by 0.2 units every 0.2 seconds, and destroys it when A, D or either
 * arrow key is released.
 */
using UnityEngine;
using System.Collections;

public class KeysDisplay : MonoBehaviour {
    private bool _isPositionDown = true;

    void Update() {
        if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow)) {
            Destroy(this.gameObject);
        }
    }

    void Awake () {
        StartCoroutine(UpAndDown());
    }

    private IEnumerator UpAndDown() {
        yield return new WaitForSeconds(0.2f);       
        // The coroutine restarts itself before moving the hint, which makes an endless 0.2 s cycle
        // that ends only when the object is destroyed.
        StartCoroutine(UpAndDown());
        CheckPosition();
    }

    private void CheckPosition() {
        if (this._isPositionDown) {
            this.transform.AddToPositionY(0.2f);
        }
        else {
            this.transform.AddToPositionY(-0.2f);
        }
        // Toggling this flag alternates the direction, so each pair of steps returns the hint to
        // its start.
        this._isPositionDown = !this._isPositionDown;
    }
}

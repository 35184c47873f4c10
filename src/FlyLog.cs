/*
 * Spins a log and moves it along an arc each frame, then destroys it half a second after Awake.
 */
using UnityEngine;
using System.Collections;

public class FlyLog : MonoBehaviour {
    private float defaultDelay = 0.5f;
    private float yValue = 0.5f;
    private float ySpeed = -0.05f;
    private float xValue = 0.5f;
    
    void Awake () {
        StartCoroutine(Fly());
    }

    void Update() {
        transform.Rotate(Vector3.forward * Time.deltaTime * 1000);
        // The step is per frame, not per second. The vertical offset goes 0.45, 0.40, and so on,
        // turning negative after about ten frames, so the log rises and then falls.
        this.yValue += this.ySpeed;
        this.transform.position += new Vector3(this.xValue, this.yValue, 0f);
    }
    
    private IEnumerator Fly() {
        yield return new WaitForSeconds(this.defaultDelay);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Only the exact string "Right" flips the horizontal step to -0.5; any other value keeps +0.5.
    /// </summary>
    public void Direction(string side) {
        if (side == "Right") {
            this.xValue *= -1;
        }
    }
}

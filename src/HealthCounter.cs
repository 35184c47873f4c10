/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class HealthCounter : MonoBehaviour {
	void Start () {}
	void Update () {}
}

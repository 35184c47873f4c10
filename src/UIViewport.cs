/*
 * In each LateUpdate, maps two world-space corner transforms through the source camera into screen
 * space and turns them into this camera's normalized viewport rect. It also scales the
 * orthographic size by the rect height so that content keeps its apparent size.
 */
using UnityEngine;

/// <summary>
/// Camera used for rendering with a viewport.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Dividing by the screen size gives 0..1 viewport units, with y based on the
			// bottom-right corner; for example, corners at y 600 and y 200 on an 800-pixel-high
			// screen give y 0.25 and height 0.5.
			Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

			// With fullSize 1 and that half-height rect, the orthographic size becomes 0.5.
			float size = fullSize * rect.height;

			// The rect and the size are only assigned when they differ from the current values.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}

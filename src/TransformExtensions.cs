using UnityEngine;

public static class TransformExtensions {
    /// <summary>
    /// Moves the transform up by y in world space.
    /// </summary>
    public static void AddToPositionY(this Transform transform, float y) {
        transform.position += new Vector3(0, y, 0);
    }

    public static void EqualPositionAndRotation(this Transform transform, Transform other) {
        transform.position = other.position;
        transform.rotation = other.rotation;
    }
}

/*
 * Relays ChopTheLog calls to WaitForAnimation on the shared Player instance.
 */
using UnityEngine;

public class AnimationFunctions : MonoBehaviour
{
    public void ChopTheLog()
    {
        Player.INSTANCE.WaitForAnimation();
    }
}

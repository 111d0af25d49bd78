// Stand-in for the touch-gesture asset: placed in the scene, it raises the position of the stand-in
// Input's touch (screen coordinates) every frame while the touch is down.
using System;
using UnityEngine;

public class IT_Gesture : MonoBehaviour
{
    public static event Action<Vector2> onMouse1E;
    public static event Action<Vector2> onTouchPosE;

    void Update()
    {
        if (!Input.touching) return;
        Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        onMouse1E?.Invoke(pos);
        onTouchPosE?.Invoke(pos);
    }
}

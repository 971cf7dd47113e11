// Stand-in for the EasyTouch plug-in (not its code). The host has a mouse, no touches: each frame the left
// button stays down and the pointer has moved, On_Swipe is raised with the direction of the move (eight 45-degree
// sectors, screen y up). A pinch needs two fingers, so On_PinchIn/On_PinchOut are never raised.
using System;
using UnityEngine;
using UnityStandIn;

public class Gesture
{
    public EasyTouch.SwipeDirection swipe;
}

public static class EasyTouch
{
    public enum SwipeDirection { Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight }

    public static event Action<Gesture> On_PinchIn;
    public static event Action<Gesture> On_PinchOut;
    public static event Action<Gesture> On_Swipe;

    static bool s_held;
    static Vector3 s_last;

    static EasyTouch() { Host.OnFrameEnd(Watch); }

    static void Watch()
    {
        bool held = Input.GetMouseButton(0);
        Vector3 pos = Input.mousePosition;
        if (held && s_held && pos != s_last && On_Swipe != null) On_Swipe(new Gesture { swipe = Direction(pos - s_last) });
        s_held = held;
        s_last = pos;
    }

    static SwipeDirection Direction(Vector3 d)
    {
        switch (Mathf.RoundToInt(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg / 45f))
        {
            case 0: return SwipeDirection.Right;
            case 1: return SwipeDirection.UpRight;
            case 2: return SwipeDirection.Up;
            case 3: return SwipeDirection.UpLeft;
            case -1: return SwipeDirection.DownRight;
            case -2: return SwipeDirection.Down;
            case -3: return SwipeDirection.DownLeft;
            default: return SwipeDirection.Left;
        }
    }
}

// Stand-in for the Steam input bridge: no controller is attached, so every button reads as up.
// Only the back key is real: it reads the keyboard's Escape through UnityEngine.Input.
using UnityEngine;

public static class CSteamBridge
{
    public enum EButton { A, B, X, Y, L, R, Start, Back, Up, Down, Left, Right }

    public static bool IsButtonDown(EButton button) { return false; }
    public static bool IsButtonUp(EButton button) { return false; }
    public static bool IsButton(EButton button) { return false; }
    public static bool IsBackKey() { return Input.GetKeyDown(KeyCode.Escape); }
}

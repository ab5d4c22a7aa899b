/*
 * On start, sets a 900×1200 resolution and keeps the current fullscreen state.
 */
using UnityEngine;

public class スタート時画面 : MonoBehaviour
{
    void Start()
    {
        Screen.SetResolution(900, 1200, Screen.fullScreen);
    }
}

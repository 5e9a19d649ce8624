/*
 * Serializable key codes for eight play actions and two UI actions, plus a flag saying whether
 * these custom bindings apply.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyBindings
{
    public bool useCustomBindings;

    public KeyCode Dash;
    public KeyCode Swipe;
    public KeyCode Throw;
    public KeyCode Back;
    public KeyCode MoveLeft;
    public KeyCode MoveRight;
    public KeyCode MoveUp;
    public KeyCode MoveDown;
    public KeyCode UISubmit;
    public KeyCode UICancel;
}

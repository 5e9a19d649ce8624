/*
 * Serializable record of one character: its type number, colour and two lobby sprites.
 */
using System;
using UnityEngine;

[Serializable]
public class Character
{
    public int characterType;
    public Color Color;
    public Sprite lobbySpriteIdle;
    public Sprite lobbySpriteHappy;
}

/*
 * Component holding a level's water and dust colours.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public Color waterColor;
    public Color dustColor;
}

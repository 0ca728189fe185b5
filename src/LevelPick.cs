using UnityEngine;

public class LevelPick : MonoBehaviour
{
    // The level picked in the menu.
    public static int lvv;
}

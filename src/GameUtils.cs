/*
 * Static Level and retryCount start at zero and need no instance.
 */
using UnityEngine;

public class GameUtils
{
    public static int Level = 0;
    public static int retryCount = 0;
}

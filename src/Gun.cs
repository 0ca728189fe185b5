/*
 * Static flags; the host's isbullet and shot commands set two of them.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public static bool iss;
    public static bool isbullet;
    public static bool isper;
}

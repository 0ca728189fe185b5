/*
 * Static flag that the host's hit command sets before a frame.
 */
using UnityEngine;

public class Hit_Normal : MonoBehaviour
{
    public static bool ishit;
}

/*
 * Adds an empty Awake hook to its GameObject; it does no work when the object wakes.
 */
using UnityEngine;

public class DisableForRelease : MonoBehaviour
{
    void Awake ()
    {
    }
}

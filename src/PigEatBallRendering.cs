/*
 * Holds a serialized IsWorld flag, true by default; Awake does nothing.
 */
using UnityEngine;

public sealed class PigEatBallRendering : MonoBehaviour
{
    #region Rendering

    [SerializeField] private bool IsWorld = true;

    void Awake()
    {
    }

    #endregion
}

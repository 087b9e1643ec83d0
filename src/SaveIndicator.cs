/*
 * Shows Icon on every frame the platform reports a write, unless the settings turn the whole
 * indicator off at Awake.
 */
using UnityEngine;

public sealed class SaveIndicator : MonoBehaviour
{
    public GameObject Icon;

    private void Awake()
    {
        if(!PigEatBallGame.staticThis.gameSettings.showSaveIcon)
        { 
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        Icon.SetActive(PigEatBallGame.Platform.IsWriting);
    }
}

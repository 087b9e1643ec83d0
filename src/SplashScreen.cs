/*
 * Plays a fixed sequence of full-screen panels once, then disables itself. Update adds frame time
 * and, after two fade times plus the hold time, NextLogo hides the current panel, shows the next
 * and restarts the timer; isShowing stays true from Start until the sequence ends.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class SplashScreen : MonoBehaviour
{
    [System.NonSerialized]
    public bool isShowing = false;

    public Image Fade;
    public GameObject[] SplashScreens;
    public GameObject SaveIconScreen;
    public GameObject ControllerScreen;
    public float FadeTime;
    public float HoldTime;

    public static SplashScreen Instance;

    private int currentSplash;
    private GameObject currentScreen;
    private float time = 0;

    private void Awake()
    {
        Instance = this;

        // Needs PigEatBallGame's Awake to have run; disabling the object here means Start never
        // runs.
        if(!PigEatBallGame.staticThis.gameSettings.showSplashScreen)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        for (int i = 0; i < SplashScreens.Length; i++)
        {
            SplashScreens[i].SetActive(false);
        }
        SaveIconScreen.SetActive(false);
        ControllerScreen.SetActive(false);

        currentScreen = SplashScreens[currentSplash];
        currentScreen.SetActive(true);
        Fade.color = Color.clear;

        isShowing = true;
    }

    void Update()
    {
        time += Time.deltaTime;

        // FadeTime 0.5 and HoldTime 2 give three seconds per panel.
        if (time >= (2 * FadeTime) + HoldTime)
        {
            NextLogo();
        }
    }

    private void NextLogo()
    {
        currentScreen.SetActive(false);
        currentSplash++;

        if (currentSplash < SplashScreens.Length)
        {
            currentScreen = SplashScreens[currentSplash];
        }
        else
        {
            // Step Length is the save-icon panel, skipped when showSaveIcon is off; step Length +
            // 1 is always skipped; Length + 2 ends. With two splashes and the icon on, steps run
            // 0, 1, 2, then 3 jumps to 4 and ends.
            if(currentSplash == SplashScreens.Length)
            {
                if (PigEatBallGame.staticThis.gameSettings.showSaveIcon)
                {
                    currentScreen = SaveIconScreen;
                }
                else
                {
                    currentSplash++;
                }
            }

            if (currentSplash == SplashScreens.Length + 1)
            {
                currentSplash++;
            }
        }

        if (currentSplash >= SplashScreens.Length + 2)
        {
            gameObject.SetActive(false);
            isShowing = false;
            return;
        }
        else
        {
            currentScreen.SetActive(true);
        }

        time = 0;
    }
}

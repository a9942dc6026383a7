/*
 * Shows one menu screen at a time from a name-keyed dictionary, and hides the current screen when
 * the application quits.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SimpleUISwitcher : SerializedSingleton<SimpleUISwitcher>
{

    public Dictionary<string, GameObject> MenuScreens;
    public string CurrentActiveScreen;

    public void ActivateScreen(string Screen)
    {
        // An unknown name is ignored, and CurrentActiveScreen and all screens stay as they were.
        if (!MenuScreens.ContainsKey(Screen))
        {
            return;
        }
        CurrentActiveScreen = Screen;

        // Every other screen is deactivated, so only the named one stays active.
        foreach (KeyValuePair<string, GameObject> menuScreen in MenuScreens)
        {
            if (menuScreen.Key == Screen)
            {
                menuScreen.Value.SetActive(true);
                continue;
            }

            menuScreen.Value.SetActive(false);
        }
    }

    private void OnApplicationQuit()
    {
        // Nothing is hidden when no screen was ever activated.
        if (CurrentActiveScreen != null && MenuScreens.ContainsKey(CurrentActiveScreen))
        {
            MenuScreens[CurrentActiveScreen].SetActive(false);
        }
    }

}

/*
 * Answers the three buttons of the prompt canvas. Each records its choice in PlayerPrefs and hides
 * LovePlayingCanvas, and RateUs and MoreGames first open a store link built from the application's
 * identifier or company name.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject LovePlayingCanvas;

    public void RateUs()
    {
        PlayerPrefs.SetInt("Rate Us", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        LovePlayingCanvas.SetActive(false);
    }

    public void MoreGames()
    {
        PlayerPrefs.SetInt("MoreGames", 1);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=" + Application.companyName);
        LovePlayingCanvas.SetActive(false);
    }

    public void Close()
    {
        // Counts every closing: a key that was never set reads as 0, so the first close stores 1.
        PlayerPrefs.SetInt("Closed", PlayerPrefs.GetInt("Closed") + 1);
        LovePlayingCanvas.SetActive(false);
    }
}

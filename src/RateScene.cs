/*
 * Shown after 20 stages by PuzzleSelection. On enable it sets StageCount to 0, so the prompt needs
 * another 20 stages to return. Rate opens a URL and saves rate = 1; both buttons move on to
 * BonusPuzzle or MainPuzzle, chosen by whether CurrentStage contains "B".
 */
using UnityEngine;

public class RateScene : MonoBehaviour {

    private void OnEnable()
    {
        PlayerPrefs.SetInt("StageCount", 0);
        ScenesManagement.GetSceneByName("Menu").SetActive(false);
    }
    private void OnMouseDown()
    {
        if (name == "Rate")
        {
            Application.OpenURL("market://details?id=com.zalretec.unite.best.free.puzzle.game");
            PlayerPrefs.SetInt("rate", 1);
            PlayerPrefs.Save();

            ScenesManagement.SwitchScene("RateScene", PlayerPrefs.GetString("CurrentStage").Contains("B") ? "BonusPuzzle" : "MainPuzzle");
        }
        if (name == "Later")
        {
            ScenesManagement.SwitchScene("RateScene", PlayerPrefs.GetString("CurrentStage").Contains("B") ? "BonusPuzzle" : "MainPuzzle");
        }
    }
}

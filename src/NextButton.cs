/*
 * Makes a button pop in by growing to scale 1.5, and on click loads the stage after the current
 * one in the main or bonus puzzle. The puzzle type comes from the grandparent object's name and
 * the current stage from that puzzle component's StageNumber. The last stage of a series returns
 * to PuzzleSelection instead. After a next stage is loaded, RateScene opens once StageCount in
 * PlayerPrefs is at least 20 while rate is still 0.
 */
using UnityEngine;

public class NextButton : MonoBehaviour {
    private float Scale = 1.5f;

    void Update () {
        if (transform.localScale.x < Scale){
            transform.localScale+=(new Vector3(0.05f, 0.05f, 0.05f));
        }
        else {
            // Steps of 0.05 can overshoot, so the scale is snapped to exactly 1.5 once reached.
            transform.localScale = Vector2.one * Scale;
        }
    }

    void OnMouseDown()
    {
        // The grandparent's name selects the branch below.
        string ParentScene = transform.parent.parent.gameObject.name;
        if (ParentScene == "MainPuzzle")
        {
            GameObject mainPuzzle = GameObject.Find("MainPuzzle");
            ParentScene = mainPuzzle.GetComponent<MainPuzzle>().StageNumber;
            if (ParentScene == "100" || ParentScene == "X6")
            {
                ScenesManagement.SwitchScene("MainPuzzle", "PuzzleSelection");
            }
            else if (!ParentScene.Contains("X"))
            {
                // A numeric stage is only advanced if it is listed in PuzzleMap.PuzzleNo;
                // otherwise the click does nothing.
                for (int a = 0; a < PuzzleMap.PuzzleNo.Length; a++)
                {
                    if (ParentScene == PuzzleMap.PuzzleNo[a])
                    {
                        int Number = int.Parse(ParentScene);
                        // The next number is padded to two digits: "08" gives 8 and then "09",
                        // while "09" gives "10".
                        string displayNumber = Number > 8 ? (Number + 1).ToString() : "0" + (Number + 1).ToString();
                        mainPuzzle.GetComponent<MainPuzzle>().LoadPuzzleStage(displayNumber);
                        if (PlayerPrefs.GetInt("StageCount") >= 20)
                        {
                            if (PlayerPrefs.GetInt("rate") == 0)
                            {
                                ScenesManagement.SwitchScene("MainPuzzle", "RateScene");
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                string[] Stage = new string[6] { "X1", "X2", "X3", "X4", "X5", "X6"};
                for (int a = 0; a < Stage.Length; a++)
                {
                    if (ParentScene == Stage[a])
                    {
                        // X6 is handled above, so a + 1 never passes the last entry; X3 loads X4.
                        mainPuzzle.GetComponent<MainPuzzle>().LoadPuzzleStage(Stage[a + 1]);
                        if (PlayerPrefs.GetInt("StageCount") >= 20)
                        {
                            if (PlayerPrefs.GetInt("rate") == 0)
                            {
                                ScenesManagement.SwitchScene("MainPuzzle", "RateScene");
                            }
                        }
                        break;
                    }
                }
            }
        }
        if (ParentScene == "BonusPuzzle")
        {
            GameObject bonusPuzzle = GameObject.Find("BonusPuzzle");
            ParentScene = bonusPuzzle.GetComponent<BonusPuzzle>().StageNumber;
            if (ParentScene == "B9")
            {
                ScenesManagement.SwitchScene("BonusPuzzle", "PuzzleSelection");
                return;
            }
            string[] Stage = new string[9] { "B1", "B2", "B3", "B4", "B5", "B6", "B7", "B8", "B9"};
            for (int a = 0; a < Stage.Length; a++)
            {
                if (ParentScene == Stage[a])
                {
                    // B9 returned early, so a + 1 stays within Stage.
                    bonusPuzzle.GetComponent<BonusPuzzle>().LoadPuzzleStage(Stage[a + 1]);
                    if (PlayerPrefs.GetInt("StageCount") >= 20)
                    {
                        if (PlayerPrefs.GetInt("rate") == 0)
                        {
                            ScenesManagement.SwitchScene("BonusPuzzle", "RateScene");
                        }
                    }
                    break;
                }
            }
        }
    }
}

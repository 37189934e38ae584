/*
 * Handles presses on a stage button in the selection map; the button's GameObject name is the
 * stage id and its PlayerPrefs key. A quick release opens the stage, or shows the limit dialog
 * when its stored value is 0. Holding for 0.5 s instead shows a preview that follows the drag and
 * is put away on release. Every handler does nothing while PuzzleMap's limit dialog is open.
 */
using UnityEngine;

public class PuzzleSelection : MonoBehaviour {

    bool isHolding;
    Vector3 ClickPosition;
    void OnMouseDown()
    {
        if(GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().LimitDialog.gameObject.activeInHierarchy)
        {
            return;
        }

        // The dialog for a locked stage opens only if the pointer is at exactly this position on
        // release, so a drag across the map does not trigger it.
        ClickPosition = Input.mousePosition;

        isHolding = false;
        // Holding past 0.5 s runs CheckHolding; OnMouseUp cancels it on an earlier release, which
        // makes the press a tap.
        Invoke("CheckHolding", 0.5f);
    }
    void OnMouseUp()
    {
        if (GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().LimitDialog.gameObject.activeInHierarchy)
        {
            return;
        }

        if (GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().isPreviewing)
        {
            GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().isPreviewing = false;
            // Ending a preview parks the Preview object at (100, 200) instead of opening the
            // stage.
            GameObject.Find("Preview").transform.position = new Vector2(100, 200);
            CancelInvoke();
            isHolding = false;
        }
        else
        {
            CancelInvoke();
            isHolding = false;
            if (PlayerPrefs.GetInt(name) == 0)
            {
                if (!isHolding && ClickPosition == Input.mousePosition)
                {
                    DisplayLimitDialog();
                }

            }
            else if (!isHolding)
            {

                // Before leaving, calls showBanner on an AD_Controller if one exists and stores
                // the map's y position under MapPosition.
                AD_Controller ADController = FindObjectOfType<AD_Controller>();
                if (ADController != null)
                {
                    ADController.showBanner();
                }
                PlayerPrefs.SetFloat("MapPosition", GameObject.Find("PuzzleMap").transform.position.y);
                // Names containing "B" load into the BonusPuzzle scene and all others into
                // MainPuzzle. The target scene root is switched on just long enough to call
                // LoadPuzzleStage, then switched off before SwitchScene.
                if (name.Contains("B"))
                {
                    var loader = ScenesManagement.GetSceneByName("BonusPuzzle");
                    loader.gameObject.SetActive(true);
                    loader.GetComponent<BonusPuzzle>().LoadPuzzleStage(name);
                    loader.gameObject.SetActive(false);

                    // After 20 stages, an unrated player is sent to RateScene instead of the
                    // puzzle. RateScene then moves on to the puzzle.
                    if (PlayerPrefs.GetInt("StageCount")>=20 && PlayerPrefs.GetInt("rate") == 0) {
                        ScenesManagement.SwitchScene("PuzzleSelection", "RateScene");
                    }
                    else
                    {
                        ScenesManagement.SwitchScene("PuzzleSelection", "BonusPuzzle");
                    }
                }
                else
                {
                    var loader = ScenesManagement.GetSceneByName("MainPuzzle");
                    loader.gameObject.SetActive(true);
                    loader.GetComponent<MainPuzzle>().LoadPuzzleStage(name);
                    loader.gameObject.SetActive(false);
                    if (PlayerPrefs.GetInt("StageCount") >= 20 && PlayerPrefs.GetInt("rate") == 0)
                    {
                        ScenesManagement.SwitchScene("PuzzleSelection", "RateScene");
                    }
                    else
                    {
                        ScenesManagement.SwitchScene("PuzzleSelection", "MainPuzzle");
                    }
                }

              
            }

        }
    }

    /// <summary>
    /// Runs 0.5 s after a press that was not released. It marks PuzzleMap as previewing and fills
    /// Preview with this stage and its unlock state. The preview is placed 5 units above the
    /// button.
    /// </summary>
    void CheckHolding()
    {
        CancelInvoke();
        GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().isPreviewing = true;
        GameObject.Find("Preview").GetComponent<Preview>().DisplayPuzzle(name, (PlayerPrefs.GetInt(name) > 0));
        GameObject.Find("Preview").transform.position = new Vector2(transform.position.x, transform.position.y+5);
        isHolding = true;
    }

    void OnMouseDrag()
    {
        if (GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().LimitDialog.gameObject.activeInHierarchy)
        {
            return;
        }

        if (isHolding)
        {
            // While holding, the preview follows the pointer, staying 5 units above it.
            Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameObject.Find("Preview").transform.position = new Vector2(newPos.x, newPos.y+5);
        }
    }

    void OnMouseOver()
    {
        if (GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().LimitDialog.gameObject.activeInHierarchy)
        {
            return;
        }

        // While a preview is open, moving over another button switches the preview to that stage.
        bool isPreviewing = GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().isPreviewing;
        if (isPreviewing)
        {
            GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().isPreviewing = true;
            GameObject.Find("Preview").GetComponent<Preview>().DisplayPuzzle(name, (PlayerPrefs.GetInt(name) > 0));
        }
    }

    void DisplayLimitDialog()
    {
        SoundManager.PlayLockedSound();
        string Text = string.Empty;
        Transform dialog = GameObject.Find("PuzzleMap").GetComponent<PuzzleMap>().LimitDialog;
        // The text is chosen by name: "B" first, then "X", then the number. Any other name must
        // parse as an integer, or int.Parse throws a FormatException. "85" gets the harder text
        // and "80" the milder one.
        if (name.Contains("B"))
        {
            Text = "THIS IS THE BONUS SECTION WHICH IS DIFFERENT FROM OTHES. MASTER AT LEAST 60 PUZZLES TO UNLOCK THE BONUS SECTION.";
        }
        else if (name.Contains("X"))
        {
            Text = "THOSE PUZZLES ARE HARD! THEY'RE MAYBE TO HARD! GIVING ACCESS TO THEM NOW BEFORE YOU HAVE MASTER THE REST WOULD BE DANGEROUS!";
        }
        else if (int.Parse(name) >80)
        {
            Text = "THESE PUZZLES ARE MUCH HARDER THAN THE OTHERS. YOU MUST COMPLETE AT LEAST 65 PUZZLES TO UNLOCK THESE PUZZLES"; 
        }
        else
        {
            Text = "THESE PUZZLES ARE A BIT HARDER THAN THE OTHERS. YOU MUST COMPLETE AT LEAST 50 PUZZLES TO UNLOCK THESE PUZZLES";
        }
        
        dialog.gameObject.SetActive(true);
        dialog.GetComponent<Dialog>().SetFrame(Text, new Vector2(8, 10));
    }
}

/*
 * Fades in the sprites under this object, then on a mouse press loads the saved stage into the
 * main or bonus puzzle and hands over to it through ScenesManagement.
 */
using UnityEngine;

public class SplScreen : MonoBehaviour {
	Transform[] objects;
	public bool isActive;
	bool isClicked;
	void Start () {
		objects = GetComponentsInChildren<Transform>();
		
		for (int a = 0; a < objects.Length; a++)
		{
			if(objects[a].GetComponent<SpriteRenderer>()!=null)
			{
				Color c = objects[a].GetComponent<SpriteRenderer>().color;
				objects[a].GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,0);
			}
		}

		PlayerPrefs.SetInt ("StageCount",0);
	}
	
	// Update is called once per frame
	void Update () {

		if (isClicked) 
        {
            return;
		}

        // Alpha rises by 0.01 per frame, so a sprite starting at 0 needs about 100 frames; the
        // splash accepts input once any sprite reaches full opacity.
        if (!isActive)
		{
	        objects = GetComponentsInChildren<Transform>();
	        for (int a = 0; a < objects.Length; a++)
	        {
	            if(objects[a].GetComponent<SpriteRenderer>())
	            {
	                Color c = objects[a].GetComponent<SpriteRenderer>().color;
	                if(c.a<1)
	                {
	                    objects[a].GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, c.a + 0.01f);
	                }
	                else
	                    isActive = true;
	            }
	        }
	    }
	    else
	    {
	        if (Input.GetMouseButton(0))
	        {
	            string current = PlayerPrefs.GetString("CurrentStage");
	            // GetString returns an empty string for a missing key, so a first run starts at
	            // stage "01"; stage ids containing "B" go to the bonus puzzle.
	            if (current == string.Empty)
	            {
	                current = "01";
	            }

	        	if(current.Contains("B"))
		        {
		            GameObject BonusPuzzle = ScenesManagement.GetSceneByName("BonusPuzzle");
		            // The puzzle root is active only for the load call and is hidden again, so the
		            // transition can bring it in from zero scale.
		            BonusPuzzle.gameObject.SetActive(true);
		            BonusPuzzle.GetComponent<BonusPuzzle>().LoadPuzzleStage(current);
		            BonusPuzzle.gameObject.SetActive(false);
		            ScenesManagement.SwitchScene("SplashScreen", "BonusPuzzle");
		        }
		        else
		        {
		            GameObject MainPuzzle = ScenesManagement.GetSceneByName("MainPuzzle");
		            MainPuzzle.gameObject.SetActive(true);
		            MainPuzzle.GetComponent<MainPuzzle>().LoadPuzzleStage(current);
		            MainPuzzle.gameObject.SetActive(false);
	        	    ScenesManagement.SwitchScene("SplashScreen", "MainPuzzle");
		        }
	            // Set after the first press, so later frames return at once and the switch is not
	            // requested again.
	            isClicked = true;
	        }
	    }
	}
}

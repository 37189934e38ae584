/*
 * Shows a stage number as digit sprites on a panel that unfolds vertically and fades the digits
 * in; when isActive is cleared, it folds and fades out, then reveals NextButton and hides itself.
 * Reset loads the digits and collapses the panel, so it should run before isActive is set.
 * Labels[0] is never changed, and Labels needs at least four entries.
 */
using UnityEngine;

public class StageLable : MonoBehaviour {
	public bool isActive;
	public Transform[] Labels;
	public Transform NextButton;
	public Sprite[] Numbers;
	// Use this for initialization
	void Start () {
	
	}

	public void Reset(string StageNumber)
	{
		for (int a = 1; a < Labels.Length; a++)
		{
			Color c = Labels[a].GetComponent<SpriteRenderer>().color;
			Labels[a].GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,0f);
		}

		// Each character of StageNumber is matched to a sprite in Numbers by name: "12" puts the
		// sprite named "1" on Labels[1] and "2" on Labels[2] and clears Labels[3]. Lengths other
		// than 1 to 3 keep the old sprites.
		switch (StageNumber.Length) 
        {
	        case 1:
	            foreach (Sprite s in Numbers)
	            {
	                if (s.name == "" + StageNumber[0])
	                {
	                    Labels[1].GetComponent<SpriteRenderer>().sprite = s;
	                    Labels[2].GetComponent<SpriteRenderer>().sprite = null;
	                    Labels[3].GetComponent<SpriteRenderer>().sprite = null;
	                }
	            }
	            break;
	        case 2:
	            foreach (Sprite s in Numbers)
	            {
	                if (s.name == "" + StageNumber[0])
	                {
	                    Labels[1].GetComponent<SpriteRenderer>().sprite = s;
	                }
	                if (s.name == "" + StageNumber[1])
	                {
	                    Labels[2].GetComponent<SpriteRenderer>().sprite = s;
	                    Labels[3].GetComponent<SpriteRenderer>().sprite = null;
	                }
	            }
	            break;
	        case 3:
	            foreach (Sprite s in Numbers)
	            {
	                if (s.name == "" + StageNumber[0])
	                {
	                    Labels[1].GetComponent<SpriteRenderer>().sprite = s;
	                }

	                if (s.name == "" + StageNumber[1])
	                {
	                    Labels[2].GetComponent<SpriteRenderer>().sprite = s;
	                }

	                if (s.name == "" + StageNumber[2])
	                {
	                    Labels[3].GetComponent<SpriteRenderer>().sprite = s;
	                }
	            }
	            break;
	    }


		transform.localScale = new Vector3(1,0,1);
		NextButton.localScale = Vector2.zero;
		NextButton.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		if(isActive)
		{
			// The height grows by 0.1 per frame, about 50 frames from 0 to 5, and only then do the
			// digits fade in at 0.02 alpha per frame.
			if(transform.localScale.y<5)
			{
				transform.localScale+=new Vector3(0,0.1f,0);
			}
		   else
			{
				transform.localScale = new Vector3(1,5,0);
			
				// Labels[1] stands for all digits when judging whether the fade is done.
				if(Labels[1].GetComponent<SpriteRenderer>().color.a<1)
				{
					for (int a = 1; a < Labels.Length; a++)
					{
						Color c = Labels[a].GetComponent<SpriteRenderer>().color;
						Labels[a].GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,c.a+0.02f);
					}
				}
			}
		}
		else
		{
			if(transform.localScale.y>0)
			{
				transform.localScale+=new Vector3(0,-0.1f,0);
			}
			else
			{
				if(Labels[1].GetComponent<SpriteRenderer>().color.a>0)
				{
					transform.localScale = new Vector3(1,0,0);
					for (int a = 1; a < Labels.Length; a++)
					{
						Color c = Labels[a].GetComponent<SpriteRenderer>().color;
						Labels[a].GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,c.a-0.02f);
					}
				}
				else
				{
					// Reached once the panel is folded and the digits are transparent, this shows
					// NextButton and disables this object, which also stops Update.
					NextButton.gameObject.SetActive(true);
					gameObject.SetActive(false);
				}
			}
		}
	}
}

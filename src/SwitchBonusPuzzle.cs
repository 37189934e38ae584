/*
 * Steps through bonus puzzle maps with a Next and a Prev button that share this script, using
 * sprite alpha 1 for enabled and 0.2 for disabled. Reset restores the first-map state through the
 * object named "NextButton".
 */
using UnityEngine;

public class SwitchBonusPuzzle : MonoBehaviour {
	public Transform NextButton;
	public Transform PrevButton;

	BonusPuzzle bonus;

	void ResetTransparent()
	{
		Color c = NextButton.GetComponent<SpriteRenderer>().color;
		NextButton.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1f);

		c = PrevButton.GetComponent<SpriteRenderer>().color;
		PrevButton.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,0.2f);
	}

	public static void Reset()
	{
	    GameObject.Find("NextButton").GetComponent<SwitchBonusPuzzle>().ResetTransparent();
	}

	void OnMouseDown()
	{
		// Dimmed buttons ignore clicks.
		if(GetComponent<SpriteRenderer>().color.a<1)
			return;

		bonus = GameObject.Find("BonusPuzzle").GetComponent<BonusPuzzle>();
		
		// The object's name decides which direction a click moves.
		if(name.Contains("Next"))
		{
			bonus.SwitchMap(1);

			Color c = PrevButton.GetComponent<SpriteRenderer>().color;
			PrevButton.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1f);

			// On reaching the last map, index PuzzleNo-1, Next is dimmed; stepping back to map 0
			// dims Prev the same way.
			if(bonus.CurrentMap==bonus.PuzzleNo-1)
			{
				c = NextButton.GetComponent<SpriteRenderer>().color;
				NextButton.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,0.2f);
				
			}

		}

		if(name.Contains("Prev"))
		{
			bonus.SwitchMap(-1);

			Color c = NextButton.GetComponent<SpriteRenderer>().color;
			NextButton.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,1f);

			if(bonus.CurrentMap==0)
			{
				c = PrevButton.GetComponent<SpriteRenderer>().color;
				PrevButton.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,0.2f);
			}
		}
	}
}

/*
 * Hides the Menu scene on enable; clicking the object named Later switches from BuyScene to
 * PuzzleSelection.
 */
using UnityEngine;

public class BuyScene : MonoBehaviour {

	void OnEnable () {
		ScenesManagement.GetSceneByName ("Menu").SetActive (false);
	}
	
	void OnMouseDown () {

		if(name == "Later")
		{
			ScenesManagement.SwitchScene("BuyScene","PuzzleSelection");
		}
	
	}
}

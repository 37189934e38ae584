/*
 * Tints the sprite with PressedColor on mouse press and plays the click sound; release or exit
 * restores white, and status records the latest mouse event.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour {
	public enum MouseStatus
	{
		Up=0,
		Down=1,
		Enter=2,
		Over=3,
		Exit=4
	}

	public Color PressedColor;
	public MouseStatus status;




	void  OnMouseDown() {
		
		gameObject.GetComponent<SpriteRenderer>().color=PressedColor;
		status=MouseStatus.Down;
		SoundManager.PlayClickSound();
	
	}
	
	void  OnMouseUp() {
		gameObject.GetComponent<SpriteRenderer>().color = Color.white;
		status=MouseStatus.Up;
	}
	
	void  OnMouseExit() {
		gameObject.GetComponent<SpriteRenderer>().color = Color.white;
		status=MouseStatus.Exit;
	}

	/// <summary>
	/// Resets tint and status on enable, so a button hidden while pressed reappears unpressed.
	/// </summary>
	void OnEnable(){
		gameObject.GetComponent<SpriteRenderer>().color = Color.white;
		status=MouseStatus.Up;
	}
	
}

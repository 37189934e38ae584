/*
 * Drives a fan-out menu of buttons: the Start button rotates between 0 and 180 degrees and sets
 * isActive on every button in its Button array, while the other buttons slide up to their own
 * height when active and back toward Button[0] when not. Each button's role, slide speed and
 * target height come from its GameObject name in Start. Clicks arrive through OnMouseDown, and the
 * Start button also reacts in Update to Escape and to taps outside its width. The Sound, Music and
 * BlindMode toggles keep their state in PlayerPrefs, which Awake reads back.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MenuButton : MonoBehaviour {

	public enum ID{
		Start,
		Sound,
		Music,
		BlindMode,
		GameCenter,
		Map,
		Rate,
		More,
		Prenium
	};
	public ID id;
	public bool isActive;
	public float Speed = 1f;
	public float ActivePos;
	public Transform Label, Uncheck;
	public Transform[] Button;
	public Transform MainPuzzle, BonusPuzzle;
	public Transform BackButton, BonusBackButton;

	void Awake () {
		switch (name) {
		case "Sound":
			Uncheck.gameObject.SetActive (PlayerPrefs.GetInt ("Sound") < 0);
			break;
		case "Music":
			Uncheck.gameObject.SetActive (PlayerPrefs.GetInt ("Music") < 0);
			break;
		case "BlindMode":
			// A stored value below zero means off, so Uncheck shows; an unset key reads 0, which
			// shows Sound and Music as on but BlindMode as off because of the <= test.
			Uncheck.gameObject.SetActive (PlayerPrefs.GetInt ("BlindMode") <= 0);
			break;
		}
	}

	// Use this for initialization
	void Start () {
		Label.gameObject.SetActive (false);


		// Matching names overwrite the id set in the inspector; any other name keeps it.
		switch(name){
		case"Start":
			id = ID.Start;
			break;

		case "Sound":
			id = ID.Sound;
			// Speed scales its inspector value, so higher buttons move faster: with Speed 1, Sound
			// covers 3 units at 2 per second and Music 6 at 4, both about 1.5 seconds.
			Speed *= 2f;
			ActivePos = 3f;
			break;
		case "Music":
			id = ID.Music;
			Speed *= 4f;
			ActivePos = 6f;
			break;

		case "BlindMode":
			id = ID.BlindMode;
			Speed *= 6f;
			ActivePos = 9f;
			break;

		case "Map":
			id = ID.Map;
			Speed *= 8f;
			ActivePos = 12f;
			break;

		case "Rate":
			id = ID.Rate;
			Speed *= 10f;
			ActivePos = 15f;
			break;

		case "More":
			id = ID.More;
			Speed *= 12f;
			ActivePos = 18f;
			break;

		case "GameCenter":
			id = ID.GameCenter;
			Speed *= 14f;
			ActivePos = 21f;

			Social.localUser.Authenticate((bool success) => {
			});

			break;

		case "Prenium":
			id = ID.Prenium;
			Speed *= 16f;
			ActivePos = 24f;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {

		switch (id) {
		#region Start Button
		case ID.Start :
			if(Input.GetKeyDown(KeyCode.Escape)){
				// The int cast only matches a finished rotation, so Escape does nothing
				// mid-animation; at 0 it opens the menu and at 180 it quits.
				if ((int)transform.eulerAngles.z == 0) {
					SetActiveButton (!isActive);

					if (PlayerPrefs.GetString ("CurrentStage").Contains ("B")) {
						BonusPuzzle.gameObject.SetActive (!isActive);
					} else {
						MainPuzzle.gameObject.SetActive (!isActive);
					}
				}

				if((int)transform.eulerAngles.z == 180){
					Application.Quit();
					return;
				}
			}
			if (Input.GetMouseButtonUp (0) && isActive) {
				Vector2 pos = (Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition);
				// A release outside the renderer's horizontal extent closes an open menu.
				if (pos.x < transform.position.x - GetComponent<Renderer> ().bounds.size.x / 2f ||
						pos.x > transform.position.x + GetComponent<Renderer> ().bounds.size.x / 2f) {
					if ((int)transform.eulerAngles.z == 0 || (int)transform.eulerAngles.z == 180) {
						SetActiveButton (!isActive);

						if (PlayerPrefs.GetString ("CurrentStage").Contains ("B")) {
							BonusPuzzle.gameObject.SetActive (!isActive);
							BonusBackButton.gameObject.SetActive (!isActive);
						} else {
							MainPuzzle.gameObject.SetActive (!isActive);
							BackButton.gameObject.SetActive (!isActive);
						}

					}
				}
			}

			break;
			#endregion
		}

		if (!isActive) {
			#region Is InActive
			if (id == ID.Start) {
				// Closing turns 10 degrees per frame, opening 5, so both are frame-based, not
				// time-based; BackButton returns only once the rotation is back at 0.
				if ((int)transform.eulerAngles.z > 0) {
					transform.eulerAngles = new Vector3 (0, 0, transform.eulerAngles.z - 10f);
				} else {
					BackButton.gameObject.SetActive (true);
				}
			} else if (transform.localPosition.y > 0) {
				transform.position = Vector2.MoveTowards (transform.position,
				Button [0].position,
				Time.smoothDeltaTime * Speed);
			} else {
				GetComponent<CircleCollider2D> ().enabled = false;
			}

			if (Label.gameObject.activeInHierarchy)
				Label.gameObject.SetActive (false);
			#endregion
		} else {
			#region Is Active
			if (id == ID.Start) {
				if ((int)transform.eulerAngles.z < 180) {
					transform.eulerAngles = new Vector3 (0, 0, transform.eulerAngles.z + 5f);
				}
			} else if (transform.localPosition.y < ActivePos) {
				transform.Translate (Vector2.up * Time.smoothDeltaTime * Speed);
			} else {
				GetComponent<CircleCollider2D> ().enabled = true;
				Label.gameObject.SetActive (true);
			}
			#endregion
		}
	}
	private bool isClicked;
	void OnMouseDown(){
		switch (id) {

		#region Start
		case ID.Start:
			if ((int)transform.eulerAngles.z == 0 || (int)transform.eulerAngles.z == 180) {
				SetActiveButton (!isActive);

				if (PlayerPrefs.GetString ("CurrentStage").Contains ("B")) {
					BonusPuzzle.gameObject.SetActive (!isActive);
				} else {
					MainPuzzle.gameObject.SetActive (!isActive);
				}
			}
			break;
			#endregion

		#region Sound
		case ID.Sound:
			// After the flip, a visible Uncheck means off: the setting is applied with the inverse
			// and stored as -1, otherwise 1.
			Uncheck.gameObject.SetActive (!Uncheck.gameObject.activeInHierarchy);
			SoundManager.SetSoundEffectPlayable(!Uncheck.gameObject.activeInHierarchy);
			PlayerPrefs.SetInt ("Sound", Uncheck.gameObject.activeInHierarchy ? -1 : 1);
			PlayerPrefs.Save ();
			break;
			#endregion

		#region Music
		case ID.Music:
			Uncheck.gameObject.SetActive (!Uncheck.gameObject.activeInHierarchy);
			SoundManager.PlayMusic(!Uncheck.gameObject.activeInHierarchy);

			PlayerPrefs.SetInt ("Music", Uncheck.gameObject.activeInHierarchy ? -1 : 1);
			PlayerPrefs.Save ();
			break;
			#endregion

		#region Blind Mode
		case ID.BlindMode:
			Uncheck.gameObject.SetActive (!Uncheck.gameObject.activeInHierarchy);

			// A CurrentStage containing "B" marks a bonus stage, so blind mode goes to whichever
			// puzzle is current.
			if (PlayerPrefs.GetString ("CurrentStage").Contains ("B")) {
				BonusPuzzle.GetComponent<BonusPuzzle> ().SetBlindMode (!Uncheck.gameObject.activeInHierarchy);
				
			} else {
				MainPuzzle.GetComponent<MainPuzzle> ().SetBlindMode(!Uncheck.gameObject.activeInHierarchy);
				
			}

			PlayerPrefs.SetInt ("BlindMode", Uncheck.gameObject.activeInHierarchy ? -1 : 1);
			PlayerPrefs.Save ();
			break;
			#endregion

		#region GameCenter
		case ID.GameCenter:

			Social.localUser.Authenticate ((bool success) => {
				if (success)
					Social.ShowLeaderboardUI();
			});
			
			break;
			#endregion

		case ID.Map:
			AD_Controller admob = FindObjectOfType<AD_Controller>();
			if(admob != null){
				admob.hideBanner();
			}
			// The banner is hidden before the scene switch, and the menu then collapses.
			ScenesManagement.SwitchScene("Menu", "PuzzleSelection");
			SetActiveButton(!isActive);
			break;

		case ID.Rate:
			RateGame();
			break;	

		case ID.More:
			MoreGames();
			break;	

		case ID.Prenium:
			Application.OpenURL("market://details?id=com.zalretec.unite");
			break;	
		}
	}

	/// <summary>
	/// Only isActive is set here; each button's own Update then animates it.
	/// </summary>
	void SetActiveButton(bool status){
		for (int i = 0; i < Button.Length; i++) {
			Button[i].GetComponent<MenuButton>().isActive = status;

		}
	}
	public void MoreGames() {
		Application.OpenURL("market://search?q=pub:ZalreTec");
	}
	public void RateGame() {
		Application.OpenURL("market://details?id=com.zalretec.unite.best.free.puzzle.game");
	}
}

using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Builds and scrolls a vertical map of stage buttons. Each stage's status is kept in PlayerPrefs
/// under its label: 0 is locked, 1 open, above 1 won and above 2 perfect. The status also picks the
/// stage sprite from sprites.
/// </summary>
public class PuzzleMap : MonoBehaviour {
	private GameObject[] puzzles;
	public float MinY;
	public float MaxY;
	public float Speed;
	public Sprite[] sprites;
	public Sprite[] numbers;
	/// <summary>
	/// Index 0 tints the digits of locked stages, and index 1 tints every other stage.
	/// </summary>
	public Color[] color = {Color.grey, Color.red};
	public Transform LimitFrame50;
	public Transform LimitFrame65;
	public Transform BonusFrame;
	public Transform ExtremeFrame;
	public Transform CurrentMark;
	public Transform LimitDialog;

	/// <summary>
	/// Static, so the labels are shared by every instance and readable by other classes; each Awake
	/// rebuilds them.
	/// </summary>
	public static string[] PuzzleNo;
	private int NumberOfPuzzle = 115;

	private Vector2 PrevPosition;
	public bool isMouseClicked;
	public bool isPreviewing;

	/// <summary>
	/// Order matters: labels must exist before defaults and objects use them, and objects must
	/// exist before status and positions are applied to them.
	/// </summary>
	void Awake() {
        PlayGamesPlatform.Activate ();
        SetPuzzleNumber ();
        SetDefaultValue ();
        ClearOldPuzzleMap ();
        InitializeObjects ();
        ResetPuzzleStatus ();
        InitPuzzlesPosition ();
    }

    private void SetDefaultValue() {
        // Runs only while "Saved" is not 1: the first 65 stages start open (1) and the rest locked
        // (0).
        if (PlayerPrefs.GetInt ("Saved") != 1) {
            for (int i = 0; i < PuzzleNo.Length; i++) {
                PlayerPrefs.SetInt (PuzzleNo [i], i < 65 ? 1 : 0);
            }
            PlayerPrefs.SetInt ("Saved", 1);
        }
    }

    private void ClearOldPuzzleMap() {
        if (puzzles != null) {
            for (int i = 0; i < puzzles.Length; i++) {
                Destroy (puzzles [i]);
            }
        }
    }

	private void SetPuzzleNumber() {
		PuzzleNo = new string[NumberOfPuzzle];
		// Indices 0..8 get zero-padded labels "01".."09", so every key has at least two characters
		// for the digit lookup in InitializeObjects.
		for(int i = 0; i < 93; i++) {
			PuzzleNo[i] = (i + 1).ToString ();
			if (i < 9) {
				PuzzleNo [i] = "0" + (i + 1).ToString ();
			}
		}
		// Written from index 92, replacing that slot, through index 114, so the 115 slots end as
		// 92 plain numbers followed by these 23 labels; "100" lands at index 111.
		string[] etcNo = {"B1", "B2", "B3", "93", "94", "B4", "B5", "B6", "95", "96", "B7", "B8", "B9", "97", "98", "X1", "X2", "X3",
						  "99", "100", "X4", "X5", "X6"};
		for (int i = 0; i < etcNo.Length; i++) {
			PuzzleNo [i + 92] = etcNo [i];
		}
	}

	private void InitializeObjects() {
        puzzles = new GameObject[PuzzleNo.Length];

		for (int i = 0; i < puzzles.Length; i++) {
			puzzles [i] = new GameObject ();
			puzzles [i].name = PuzzleNo [i];
			puzzles [i].transform.parent = transform;
			puzzles [i].AddComponent<CircleCollider2D> ();
			puzzles [i].GetComponent<CircleCollider2D> ().radius = 1.0f;
			puzzles [i].AddComponent<PuzzleSelection> ();
			puzzles [i].AddComponent<SpriteRenderer> ();
			// The saved status is used directly as an index into sprites, so sprites needs one
			// entry per status value.
			puzzles [i].GetComponent<SpriteRenderer> ().sprite = sprites [PlayerPrefs.GetInt (PuzzleNo [i])];
			puzzles [i].GetComponent<SpriteRenderer> ().sortingLayerID = 2;
			puzzles [i].transform.localScale *= 1.2f;

			GameObject no1 = new GameObject ();
			no1.name = "No01";
			no1.transform.parent = puzzles [i].transform;
			no1.AddComponent<SpriteRenderer> ();
			no1.GetComponent<SpriteRenderer> ().sortingLayerID = 2;
			no1.GetComponent<SpriteRenderer> ().color = PlayerPrefs.GetInt (PuzzleNo [i]) == 0 ? color [0] : color [1];
			no1.transform.localScale = Vector3.one * 1.2f;

			GameObject no2 = new GameObject ();
			no2.name = "No02";
			no2.transform.parent = puzzles [i].transform;
			no2.AddComponent<SpriteRenderer> ();
			no2.GetComponent<SpriteRenderer> ().sortingLayerID = 2;
			no2.GetComponent<SpriteRenderer> ().color = PlayerPrefs.GetInt (PuzzleNo [i]) == 0 ? color [0] : color [1];
			no2.transform.localScale = Vector3.one * 1.2f;

			GameObject no3 = new GameObject ();
			no3.name = "No03";
			no3.transform.parent = puzzles [i].transform;
			no3.AddComponent<SpriteRenderer> ();
			no3.GetComponent<SpriteRenderer> ().sortingLayerID = 2;
			no3.GetComponent<SpriteRenderer> ().color = PlayerPrefs.GetInt (PuzzleNo [i]) == 0 ? color [0] : color [1];
			no3.transform.localScale = Vector3.one * 1.2f;

			// Single-digit stages show one centered digit picked by position, so numbers[n] must
			// hold the glyph for n.
			if (i < 9) {
				Destroy (no2);
				Destroy (no3);
				no1.transform.localPosition = new Vector3 (0, 0, -1);
				no1.GetComponent<SpriteRenderer> ().sprite = numbers [i + 1];
			} else if (i == 111) {
				no1.GetComponent<SpriteRenderer> ().sprite = numbers[1];
				no2.GetComponent<SpriteRenderer> ().sprite = numbers[0];
				no3.GetComponent<SpriteRenderer> ().sprite = numbers[0];
				no1.transform.localPosition = new Vector3 (-0.2f - no1.transform.localScale.x / 10, 0, -1);
				no2.transform.localPosition = new Vector3 (0, 0, -1);
				no3.transform.localPosition = new Vector3 (0.2f + no2.transform.localScale.x / 10, 0, -1);
			} else {
				// Two-character labels find each glyph by sprite name, so "B4" needs sprites named
				// "B" and "4"; an unmatched character leaves that digit blank. With a scale of 1.2
				// the offsets come to ±0.22.
				Destroy (no3);
				Sprite No1 = null;
				Sprite No2 = null;
				foreach (Sprite sprite in numbers) {
					if (sprite.name == PuzzleNo [i] [0].ToString ()) {
						No1 = sprite;
					}
					if (sprite.name == PuzzleNo [i] [1].ToString ()) {
						No2 = sprite;
					}
				}
				no1.GetComponent<SpriteRenderer> ().sprite = No1;
				no2.GetComponent<SpriteRenderer> ().sprite = No2;
				no1.transform.localPosition = new Vector3 (-0.1f - no1.transform.localScale.x / 10, 0, -1);
				no2.transform.localPosition = new Vector3 (0.1f + no2.transform.localScale.x / 10, 0, -1);
			}
		}
	}

	private void ResetPuzzleStatus() {
        // A perfect also counts as a win, since any status above 2 is also above 1.
        int win = 0;
        int perfect = 0;
        for (int i = 0; i < PuzzleNo.Length; i++) {
            if (PlayerPrefs.GetInt (PuzzleNo [i]) > 1) {
                win++;
            }
            if (PlayerPrefs.GetInt (PuzzleNo [i]) > 2) {
                perfect++;
            }
        }

        if (win >= 50) {
            // Stored before InitPuzzlesPosition, which reads "Win" to choose the layout; below 50
            // wins the key is left unchanged.
            PlayerPrefs.SetInt ("Win", win);
            InitPuzzlesPosition ();
            if (win < 65) {
                // With 50 to 64 wins only indices 65..79 unlock. From 65 wins every numbered stage
                // from index 65 up unlocks, and B/X stages are skipped.
                for (int i = 65; i < 80; i++) {
                    if (PlayerPrefs.GetInt (PuzzleNo [i]) == 0) {
                        PlayerPrefs.SetInt (PuzzleNo [i], 1);
                    }
                }
            } else {
                for (int i = 65; i < PuzzleNo.Length; i++) {
                    if (!PuzzleNo [i].Contains ("B") && !PuzzleNo [i].Contains ("X")) {
                        if (PlayerPrefs.GetInt (PuzzleNo [i]) == 0) {
                            PlayerPrefs.SetInt (PuzzleNo [i], 1);
                        }
                    }
                }
            }
        }
		if (perfect >= 60) {
			BonusFrame.gameObject.SetActive (false);
            // "Perfect" is saved only once this threshold is reached.
            PlayerPrefs.SetInt ("Perfect", perfect);
            // With 60 or more perfects, stages with a B label unlock. From 80 wins stages with an X
            // label unlock as well.
            for (int i = 0; i < PuzzleNo.Length; i++) {
                if (PuzzleNo [i].Contains ("B")) {
                    if (PlayerPrefs.GetInt (PuzzleNo [i]) == 0) {
                        PlayerPrefs.SetInt (PuzzleNo [i], 1);
                    }
                }
            }
			if (win >= 80) {
				ExtremeFrame.gameObject.SetActive (false);
				for (int i = 0; i < PuzzleNo.Length; i++) {
					if (PuzzleNo [i].Contains ("X")) {
						if (PlayerPrefs.GetInt (PuzzleNo [i]) == 0) {
							PlayerPrefs.SetInt (PuzzleNo [i], 1);
						}
					}
				}
			}
		}
        // Set after the unlocks above, so a stage unlocked on this visit shows as open.
        for (int i = 0; i < puzzles.Length; i++) {
            foreach (Transform child in puzzles [i].transform) {
                if (child.name.Contains ("No"))
                    child.GetComponent<SpriteRenderer> ().color = PlayerPrefs.GetInt (PuzzleNo [i]) == 0 ? color [0] : color [1];
                puzzles [i].GetComponent<SpriteRenderer> ().sprite = sprites [PlayerPrefs.GetInt (PuzzleNo [i])];
            }
		}
        // These counts are taken before the unlocks above, which only raise 0 to 1 and so never
        // change them.
        GameObject.Find ("CompleteNo").GetComponent<FontSprites> ().DrawText (win.ToString ());
        GameObject.Find ("PerfectNo").GetComponent<FontSprites> ().DrawText (perfect.ToString ());

        for (int i = 0; i < puzzles.Length; i++) {
            // If no stage name matches the saved "CurrentStage", the mark keeps its previous
            // position.
            if (puzzles [i].name == PlayerPrefs.GetString ("CurrentStage")) {
                CurrentMark.position = new Vector2 (puzzles [i].transform.position.x, puzzles [i].transform.position.y - 0.6f);
                break;
            }
        }
    }

	private void InitPuzzlesPosition() {
        // Lays stages out in five columns at x = -5..5 with 2.5 spacing, with row i/5 at y =
        // row*2.5 - 10. Each still-locked tier inserts an empty row where its limit frame sits.
        int win = PlayerPrefs.GetInt ("Win");
        // Each inserted gap row extends the scroll range by 2.5, hence MinY of -38, -35.5 and -33
        // for two, one and no gaps.
        if (win < 50) {
            MinY = -38;
			for (int i = 0; i < puzzles.Length; i++) {
				// Example: index 64 is row 12 at y 20, and the gap row 13 at y 22.5 holds
				// LimitFrame50. Index 65 moves to row 14 at y 25, and index 80 moves from row 16
				// to row 18 (y 35), leaving y 32.5 for LimitFrame65.
				if (i < 65) {
					puzzles [i].transform.position = new Vector3 (i % 5 * 2.5f - 5, i / 5 * 2.5f - 10, 0);
                } else if(i < 80) {
                    puzzles [i].transform.position = new Vector3 (i % 5 * 2.5f - 5, (i / 5 + 1) * 2.5f - 10, 0);
				} else {
					puzzles [i].transform.position = new Vector3 (i % 5 * 2.5f - 5, (i / 5 + 2) * 2.5f - 10, 0);
				}
			}
			LimitFrame50.gameObject.SetActive (true);
			LimitFrame65.gameObject.SetActive (true);
			LimitFrame50.transform.position = new Vector3(0, 22.5f, 0);
			LimitFrame65.transform.position = new Vector3(0, 22.5f + 10, 0);
        } else if (win < 65) {
            MinY = -35.5f;
            for (int i = 0; i < puzzles.Length; i++) {
                if (i < 80) {
					puzzles [i].transform.position = new Vector3 (i % 5 * 2.5f - 5, i / 5 * 2.5f - 10, 0);
                } else {
					puzzles [i].transform.position = new Vector3 (i % 5 * 2.5f - 5, (i / 5 + 1) * 2.5f - 10, 0);
				}
			}
			LimitFrame50.gameObject.SetActive (false);
			LimitFrame65.gameObject.SetActive(true);
			LimitFrame65.transform.position = new Vector3(0, 25 + 5, 0);
        } else {
			MinY = -33;
            for (int i = 0; i < puzzles.Length; i++) {
                puzzles [i].transform.position = new Vector3 (i % 5 * 2.5f - 5, i / 5 * 2.5f - 10, 0);
			}
			LimitFrame50.gameObject.SetActive(false);
			LimitFrame65.gameObject.SetActive(false);
        }
		BonusFrame.position = puzzles [98].transform.position;
		// Centered vertically between stages 108 and 113. With 65 or more wins they sit on rows 21
		// and 22 (y 42.5 and 45), which gives y 43.75.
		ExtremeFrame.position = new Vector3 (puzzles [108].transform.position.x, (puzzles [108].transform.position.y + puzzles [113].transform.position.y) / 2, 0);
	}

	void Update () {
		// Scrolling is frozen while the parent is scaled below 1, a preview is open or the limit
		// dialog shows.
		if(transform.parent.transform.localScale.x < 1.0f || isPreviewing || LimitDialog.gameObject.activeInHierarchy) {
            PrevPosition = Input.mousePosition;
            return;
        }

        if (Input.touchCount > 0)
            if (Input.GetTouch (0).phase == TouchPhase.Moved) {
                // A touch drag sets the speed to the finger's vertical pixel movement in the last
                // frame; mouse drags never set it.
                Speed = Input.GetTouch (0).deltaPosition.y;
            }

        if (Input.touchCount > 0)
			if (Input.GetTouch(0).phase == TouchPhase.Stationary) {
				Speed = 0;
			}

		// Once released, a map past MaxY or MinY eases back by 5 times the overshoot per second,
		// and any fling speed is dropped. For example, 2 units over at 0.02 s per frame moves 0.2.
		if (Input.touchCount == 0 && !Input.GetMouseButton (0)) {
			if (transform.position.y > MaxY) {
				transform.Translate (Vector2.up * Time.smoothDeltaTime * 5.0f * (MaxY - transform.position.y));
				Speed = 0;
			}
			if (transform.position.y < MinY) {
				transform.Translate (Vector2.up * Time.smoothDeltaTime * 5.0f * (MinY - transform.position.y));
				Speed = 0;
			}
		}

		// Speed decays by 0.1 per frame toward zero and is clamped so it never changes sign; a
		// speed of 3 stops after 30 frames.
		if (Speed < 0) {
			Speed += 0.1f;
			if (Speed > 0) {
				Speed = 0;
			}
		}
		if (Speed > 0) {
			Speed -= 0.1f;
			if (Speed < 0) {
				Speed = 0;
			}
		}

		transform.Translate (Vector2.up * Speed * Time.smoothDeltaTime);
	}

	void OnEnable() {
		transform.localPosition = new Vector2 (0, 6);
		// Refreshes unlocks and colors each time the map is shown, then restores the saved scroll
		// height from "MapPosition".
		ResetPuzzleStatus ();
        transform.position = new Vector2 (0, PlayerPrefs.GetFloat ("MapPosition"));
    }

    void OnGUI() {
    }
}

/*
 * Loads a 7×7 puzzle stage from a text resource, builds its frame and piece objects, and keeps
 * per-status link groups, move counts and completion state while pieces are linked.
 * LoadPuzzleStage runs the setup steps in a fixed order: map, clear, positions, frames, pieces,
 * blind mode, and then a first undo snapshot. During play, SetLinked grows a status's group and
 * Results, Win compares Results with ObjectCounts, and SwitchTurn hands activity between the
 * groups for statuses 5 and 6. SaveStatus and Undo share the BackButton's StatusList, in which the
 * last snapshot is taken to be the current state.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainPuzzle : MonoBehaviour {
	public GameObject prefabs;
	private GameObject[,] PuzzleObjects;

	public Sprite FrameSprite;
	public GameObject[,] Frames;

	/// <summary>
	/// Indexed [column, row] as read by LoadMap. A negative value means no frame, 0 means an empty
	/// frame, and a positive value is the status of a piece.
	/// </summary>
	public int[,] Map;
	public Vector2[,] FramePosition;

	/// <summary>
	/// For each status, the pieces linked into that status's group, indexed by status value
	/// (0..12). The lead piece is not in the list, which is why Results adds one.
	/// </summary>
	public List<GameObject>[] LinkedPuzzle;
	/// <summary>
	/// Grid index of each status's lead piece, used by SwitchTurn and ClickOnLeadObject to find it
	/// among PuzzleObjects.
	/// </summary>
	public Vector2[] LeadObject;
	/// <summary>
	/// How many map cells hold each status, counted once per load in ClearOldPuzzle.
	/// </summary>
	private int[] ObjectCounts;
	/// <summary>
	/// Per status, the linked count plus one for the lead, or 0 when nothing is linked. Win sums it
	/// against ObjectCounts.
	/// </summary>
	private int[] Results;

	private int Turn = 0;
	/// <summary>
	/// The first four distinct statuses between 1 and 6, taken in row-major scan order by
	/// InitialPuzzleObject; 0 means unused.
	/// </summary>
	public int MultiStatus01 = 0;
	public int MultiStatus02 = 0;
	public int MultiStatus03 = 0;
	public int MultiStatus04 = 0;

	public Transform Stage;
	public string StageNumber;
	public Transform MoveCount;
	public int CurrentMove = 0;
	/// <summary>
	/// A value of 0 means no best is recorded for this stage, and Win treats it that way.
	/// </summary>
	public int BestMove = 0;
	public int PerfectMove = 0;

	public Transform Dialog;
	public string Hint;
	public string Compliment;

	public bool isBlindMode = false;
	private BackButton UndoButton;

	public Sprite[] Number;
	private GameObject[,] Nobj;

	void Awake() {
		
	}

	/// <summary>
	/// this.StageNumber must be set before LoadMap, because LoadMap reads the field for the
	/// BestMove key and Tutorial checks it. LoadMap must also run before ClearOldPuzzle and
	/// InitFramePosition, which read Map.
	/// </summary>
	public void LoadPuzzleStage(string StageNumber){
		AD_Controller AD = Object.FindObjectOfType<AD_Controller>();
		
		if(AD != null){
			AD.showBanner();

			// Keeps an ad counter in PlayerPrefs. Loads whose counter reaches 5 reset it to 0 and
			// call loadFullAD; the others call showFullAD.
			int count = PlayerPrefs.GetInt("counts");
			count += 1;
			if(count >= 5){
				count = 0;
				AD.loadFullAD();
			}
			else{
				AD.showFullAD();
			}

			PlayerPrefs.SetInt("counts", count);
			PlayerPrefs.Save();
		}

		Stage.gameObject.SetActive (true);
		Stage.GetComponent<StageLable> ().Reset(StageNumber);
		Stage.GetComponent<StageLable> ().isActive = true;
		this.StageNumber = StageNumber;
		PlayerPrefs.SetString ("CurrentStage", StageNumber);
		PlayerPrefs.SetInt ("StageCount", PlayerPrefs.GetInt("StageCount") + 1);
		PlayerPrefs.Save ();
		UndoButton = GameObject.Find ("BackButton").GetComponent<BackButton> ();
		UndoButton.Init ();

		this.transform.localScale = Vector3.one;
		LoadMap(StageNumber);
		ClearOldPuzzle ();
		InitFramePosition ();
		InitialPuzzleFrames ();
		InitialPuzzleObject ();
		SetBlindMode (PlayerPrefs.GetInt ("BlindMode") > 0);
		// Pushes the starting state as the first undo snapshot, so Undo has a baseline to return
		// to.
		SaveStatus ();
	}

	/// <summary>
	/// Finds the lowest and highest first-index values (columns) that hold any frame, and picks the
	/// grid's x offset from the parity of that span.
	/// </summary>
	private void InitFramePosition(){
		int i = 0;
		int j = 0;
		int TopCounter = 0;
		int BottomCounter = 0;
		// If no cell is ≥ 0, j reaches 7 and TopCounter stays 0.
		while (j < 7) {
			if(Map[j,i] >= 0){
				TopCounter = j;
				break;
			}
			i++;
			if (i > 6) {
				i = 0;
				j++;
			}
		}
		j = 6;
		i = 0;
		// The loop stops before checking j = 0, so a map whose frames all lie in column 0 leaves
		// BottomCounter at 0.
		while (j > 0) {
			if(Map[j,i] >= 0){
				BottomCounter = j;
				break;
			}

			i++;
			if (i > 6) {
				i = 0;
				j--;
			}
		}

		FramePosition = new Vector2[7, 7];
		for (int ii = 0; ii < 7; ii++) {
			for (int jj = 0; jj < 7; jj++) {
				// An even span keeps column 3 at x = 0. An odd span shifts the grid one unit
				// right: for columns 1..4, -6 would give x from -4 to 0, but -5 gives -3 to 3,
				// which is centred.
				if ((BottomCounter - TopCounter) % 2 == 0) {
						FramePosition [jj, ii] = new Vector2 (-6 + jj * 2, 6 - ii * 2);
				}
				else {
					FramePosition [jj, ii] = new Vector2 (-5 + jj * 2, 6 - ii * 2);
				}
			}
		}
	}

	private void LoadMap(string Stage){
		string FilePath = "TextAsset/" + Stage;
		TextAsset MapText = Resources.Load<TextAsset> (FilePath);
		string[] Lines = MapText.text.Split ('\n');
		Map = new int[7, 7];
		for (int ii = 0; ii < 7; ii++) {
			for (int jj = 0; jj < 7; jj++) {
				Map [jj, ii] = int.Parse (Lines [ii].Split (' ') [jj]);
			}
		}
		if (Lines.Length >= 9) {
			Hint = Lines [8];
		}
		else {
			Hint = string.Empty;
		}
		if (Lines.Length >= 10) {
			Compliment = Lines [9];
		}
		else {
			Compliment = string.Empty;
		}
		CurrentMove = 0;
		// The key uses the StageNumber field, not the Stage parameter, which holds the same value
		// only because LoadPuzzleStage sets the field first.
		BestMove = PlayerPrefs.GetInt ("BestMove" + StageNumber);
		PerfectMove = int.Parse (Lines [7]);
		MoveCount.GetComponent<MoveCount> ().SetMoveCount (CurrentMove, BestMove, PerfectMove);
		// Hints shorter than two characters hide the dialog entirely.
		if (Hint.Length < 2) {
			Dialog.gameObject.SetActive (false);
		}
		else {
			Dialog.gameObject.SetActive (true);
			// The divisions are integer divisions done before conversion to float. For example, a
			// length of 45 gives 45/5 = 9 by 1, and a length of 70 gives 70/8 = 8 by 2.
			float Width = Hint.Length < 30 ? (Hint.Length / 4) : (Hint.Length / 5);
			Width = (Hint.Length < 60) ? Width : (Hint.Length / 8);
			float Height = Hint.Length < 60 ? 1 : 2;
			Dialog.GetComponent<Dialog> ().SetFrame (Hint, new Vector2(Width, Height));
			Tutorial ();
		}

	}

	/// <summary>
	/// Applies only to stage "01": replaces the hint with a step message for moves 0–3 and keeps
	/// the current hint for any other move count. LoadMap and Undo both call it, so the text
	/// follows the restored move count.
	/// </summary>
	public void Tutorial(){
		if (StageNumber == "01") {
			switch (CurrentMove) {
				case 0:
					Hint = "THIS IS WHERE IT ALL STARTED. PICK A BLUE SQUARE AND DROP IT NEAR ONE OF THE OTHERS";
					break;
				case 1:
					Hint = "GREAT! THE OTHER 2 SQUARES CAN'T BE MOVED ANYMORE. PICK THE LINKED SQUARES AND DROP THEM NEAR A THIRD SQUARE TO LINK IT UP.";
					break;
				case 2:
					Hint = "AWESONE! NOW LINK THE LAST SQUARE IN THE SAME WAY TO COMPLETE THE PUZZLE!";
					break;
				case 3:
					Hint = "WELL DONE! YOU GOT IT! TAP THE BUTTON BELOW TO CONTINUED.";
					break;
				default:
					break;
			}

			Dialog.gameObject.SetActive (true);
			float Width = Hint.Length < 30 ? (Hint.Length / 4) : (Hint.Length / 5);
			Width = (Hint.Length < 60) ? Width : (Hint.Length / 8);
			float Height = Hint.Length < 60 ? 1 : 2;
			Dialog.GetComponent<Dialog> ().SetFrame (Hint, new Vector2(Width, Height));
		}
	}

	void Update() {
		for (int ii = 0; ii < 7; ii++) {
			for (int jj = 0; jj < 7; jj++) {
				if (Map [jj, ii] >= 0) {
				}
			}
		}
	}

	/// <summary>
	/// Frames.Length / 7 is 49 / 7 = 7, so both loops cover the full grid. Each cell with Map ≥ 0
	/// gets a gray frame sprite with a small circle collider, placed at FramePosition.
	/// </summary>
	private void InitialPuzzleFrames() {
		GameObject FrameContainer = new GameObject ();
		FrameContainer.name = "Frames";
		FrameContainer.transform.parent = this.transform;
		Frames = new GameObject[7,7];
		Nobj = new GameObject[7, 7];
		for (int i = 0; i < Frames.Length/7; i++) {
			for (int j = 0; j < Frames.Length/7; j++) {
				if(Map [j, i] >= 0){
					Frames [j, i] = new GameObject ();
					Frames [j, i].name = j + "," + i;
					Frames [j, i].transform.parent = FrameContainer.transform;
					Frames [j, i].AddComponent<CircleCollider2D> ();
					Frames [j, i].GetComponent<CircleCollider2D> ().radius = 0.2f;
					Frames [j, i].AddComponent<SpriteRenderer> ();
					Frames [j, i].GetComponent<SpriteRenderer> ().sprite = FrameSprite;
					Frames [j, i].GetComponent<SpriteRenderer> ().color = Color.gray;
					Frames [j, i].transform.position = FramePosition[j, i];

					// A child sprite holder is created at twice the frame's scale. No sprite is
					// assigned here.
					Nobj[j,i] = new GameObject();
					Nobj[j,i].AddComponent<SpriteRenderer>();
					Nobj[j,i].transform.parent = Frames[j,i].transform;
					Nobj[j,i].transform.localPosition = Vector3.zero;
					Nobj[j,i].transform.localScale = Vector3.one * 2f;
				}
			}
		}
	}

	/// <summary>
	/// Removes the containers from any earlier load by name, so reloads don't stack objects. Unity
	/// defers Destroy to the end of the frame.
	/// </summary>
	private void ClearOldPuzzle(){
		Transform[] allChildren = this.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < allChildren.Length; i++) {
			if (allChildren [i].gameObject.name.Equals ("Frames") || allChildren[i].gameObject.name.Equals("Puzzles")) {
				GameObject.Destroy (allChildren[i].gameObject);
			}
		}

		// Thirteen slots allow status values 0 to 12. A map value above 12 makes the ObjectCounts
		// increment throw.
		LinkedPuzzle = new List<GameObject>[13];
		for (int i = 0; i < LinkedPuzzle.Length; i++) {
			LinkedPuzzle [i] = new List<GameObject> ();
		}

		LeadObject = new Vector2[13];
		Results = new int[13];
		ObjectCounts = new int[13];
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (Map [j, i] > 0) {
					ObjectCounts [Map [j, i]]++;
				}
			}
		}
	}

	private void InitialPuzzleObject() {
		GameObject Container = new GameObject ();
		Container.name = "Puzzles";
		Container.transform.parent = this.transform;
		PuzzleObjects = new GameObject[7,7];
		MultiStatus01 = 0; MultiStatus02 = 0; MultiStatus03 = 0; MultiStatus04 = 0;
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				// Each later slot takes a status only if it differs from the slots already filled.
				// Statuses 0 and 7 or above are never recorded.
				if (Map [j, i] > 0 && Map [j, i] < 7 && MultiStatus01 == 0) {
					MultiStatus01 = Map [j, i];
				}
				if (Map [j, i] > 0 && Map [j, i] < 7 && MultiStatus01 != Map [j, i] && MultiStatus02 == 0) {
					MultiStatus02 = Map [j, i];
				}
				if (Map [j, i] > 0 && Map [j, i] < 7 && MultiStatus01 != Map [j, i] && MultiStatus02 != Map [j, i] && MultiStatus03 == 0) {
					MultiStatus03 = Map [j, i];
				}
				if (Map [j, i] > 0 && Map [j, i] < 7 && MultiStatus01 != Map [j, i] && MultiStatus02 != Map [j, i] && MultiStatus03 != Map [j, i] && MultiStatus04 == 0) {
					MultiStatus04 = Map [j, i];
				}
			}
		}
		for (int i = 0; i < PuzzleObjects.Length/7; i++) {
			for (int j = 0; j < PuzzleObjects.Length/7; j++) {
				if (Map [j, i] > 0) {
					// Only cells with Map > 0 get a piece; frames with 0 stay empty. Init receives
					// the status and the piece's own [column, row].
					PuzzleObjects [j, i] = GameObject.Instantiate (prefabs);
					PuzzleObjects [j, i].SetActive (true);
					PuzzleObjects [j, i].GetComponent<Collider2D> ().enabled = true;
					PuzzleObjects [j, i].name = "[" + j + "," + i + "]";
					PuzzleObjects [j, i].transform.parent = Container.transform;
					PuzzleObjects [j, i].transform.position = FramePosition [j, i];

					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Init (Map [j, i], j, i);
				}
			}
		}
	}

	/// <summary>
	/// Sets isActive on every unlinked piece that has this status, skipping the piece whose
	/// OriginsIndex equals index. It requires both the map value and the component's Status to
	/// match.
	/// </summary>
	public void SetPuzzleActive(int Status, Vector2 index, bool isActive){
			for (int i = 0; i < 7; i++) {
				for (int j = 0; j < 7; j++) {
					if (Map [j, i] == Status) {
						if (PuzzleObjects [j, i] != null && PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isLinked == false 
							&& PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex != index && PuzzleObjects [j, i].GetComponent<PuzzleObject>().Status == Status) {
							PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isActive = isActive;
						}	
					}
				}
			}
	}

	/// <summary>
	/// Links the inactive, unlinked piece at index into Status's group. The piece is added to
	/// LinkedPuzzle even when isLink is false.
	/// </summary>
	public void SetLinked(bool isLink, Vector2 index, int Status) {
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (PuzzleObjects [j, i] != null && PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex == index && PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isActive == false && PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isLinked == false) {
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isActive = isLink;
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isLinked = isLink;
					LinkedPuzzle [Status].Add (PuzzleObjects [j, i]);
					// Plus one counts the lead piece: a lead with two linked pieces gives Results
					// = 3.
					Results [Status] = LinkedPuzzle [Status].Count + 1;
					SoundManager.PlayConnectSound ();
					// A status-7 piece is re-initialised with the linking group's status, so it
					// takes on that group's identity.
					if (PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Status == 7) {
						PuzzleObjects[j,i].GetComponent<PuzzleObject>().Init(Status, (int)index.x, (int)index.y);
					}
				}	
			}
		}
	}

	/// <summary>
	/// The puzzle is complete when the summed Results equal the summed ObjectCounts. For example,
	/// two statuses with 3 pieces each need lead plus 2 linked pieces in both groups, giving 3 + 3
	/// = 6.
	/// </summary>
	public void Win() {
		int ResultCount = 0;
		int ObjectCount = 0;

		bool isCompleted = false;
		for (int i = 0; i < Results.Length; i++) {
			ResultCount += Results [i];
		}

		for (int i = 0; i < ObjectCounts.Length; i++) {
			ObjectCount += ObjectCounts [i];
		}

		if (ResultCount == ObjectCount) {
			Stage.GetComponent<StageLable> ().isActive = false;
			isCompleted = true;
			SoundManager.PlayCompletedSound ();
		}

		if (isCompleted == true) {
			// && binds tighter than ||, so a best is recorded when it beats a nonzero best, when
			// no best exists yet, or whenever the perfect count is reached.
			if (CurrentMove < BestMove && BestMove != 0 || (BestMove == 0 || CurrentMove == PerfectMove)) {
				BestMove = CurrentMove;
				MoveCount.GetComponent<MoveCount> ().SetBestMove (BestMove);
				PlayerPrefs.SetInt ("BestMove" + StageNumber, BestMove);
				PlayerPrefs.Save ();

				// The PlayerPrefs key named by the stage number holds a progress level. A recorded
				// best raises it to at least 2, and a perfect solve raises it to 3.
				if (PlayerPrefs.GetInt (StageNumber) < 2) {
					PlayerPrefs.SetInt (StageNumber, 2);
				}
				PlayerPrefs.Save ();
			}

			if (CurrentMove == PerfectMove) {
				MoveCount.GetComponent<MoveCount> ().isPerfect = true;
				PlayerPrefs.SetInt ("PerfectMove" + StageNumber, 1);
				PlayerPrefs.Save ();

				if (PlayerPrefs.GetInt (StageNumber) < 3) {
					PlayerPrefs.SetInt (StageNumber, 3);
				}
				PlayerPrefs.Save ();
			}

			if (Compliment.Length < 2) {
				Dialog.gameObject.SetActive (false);
			}
			else {
				Dialog.gameObject.SetActive (true);
				float Width = Compliment.Length < 30 ? (Compliment.Length / 4) : (Compliment.Length / 5);
				Width = (Compliment.Length < 60) ? Width : (Compliment.Length / 8);
				// Compliments of 20 characters or fewer get a wider box. For a 16-character
				// compliment, 16/4 = 4 is replaced by 16/2 = 8.
				Width = Compliment.Length > 20 ? Width : (Compliment.Length / 2);
				float Height = Compliment.Length < 60 ? 1 : 2;
				Dialog.GetComponent<Dialog> ().SetFrame (Compliment, new Vector2 (Width, Height));
			}

			CheckAchievement ();
		}
	}

	/// <summary>
	/// Scores 3 for each stage with progress above 1, plus 5 more for progress above 2, so a
	/// perfect stage is worth 8.
	/// </summary>
	public void CheckAchievement(){
		int SolveNo = 0;
		int MasterSolveNo = 0;
		int Score = 0;
		for (int i = 0; i < PuzzleMap.PuzzleNo.Length; i++) {
			if (PlayerPrefs.GetInt (PuzzleMap.PuzzleNo [i]) > 1) {
				SolveNo += 1;
				Score += 3;
			}
			if (PlayerPrefs.GetInt (PuzzleMap.PuzzleNo [i]) > 2) {
				MasterSolveNo += 1;
				Score += 5;
			}
		}

		Social.ReportScore(Score , "YOUR_LEADERBOARD_ID", (bool success) => {
		});

		// Solve achievements fire at every multiple of 20 solved stages. Master achievements fire
		// at multiples of 25 or at exactly 120.
		if (SolveNo > 0 && (SolveNo % 20 == 0)) {
			Achievements.SolvePuzzle (SolveNo);
		}

		if ((MasterSolveNo > 0 && MasterSolveNo % 25 == 0) || MasterSolveNo == 120) {
			Achievements.MasterPuzzle (MasterSolveNo);
		}

		if (StageNumber == "77" && CurrentMove == 15) {
			Achievements.Solve77 ();
		}
	}

	/// <summary>
	/// Finds the piece at index and treats status 5 and 6 as partners: status 5 pairs with 6, and
	/// any other status pairs with 5. The first pass deactivates the mover's group; the second
	/// activates the partner's lead and group.
	/// </summary>
	public void SwitchTurn(Vector2 index){
		int MultiStatus = 0;
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (PuzzleObjects [j, i] != null && PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex == index) {
					int PuzzleStatus = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Status;
					if (PuzzleStatus == 5){
						MultiStatus = 6;
					}
					else{
						MultiStatus = 5;
					}

					// The mover's group is deactivated only while neither group is complete, so a
					// finished side keeps control.
					if (Results [PuzzleStatus] != ObjectCounts [PuzzleStatus] && Results [MultiStatus] != ObjectCounts [MultiStatus]) {
						PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isActive = false;
						foreach (GameObject Obj in LinkedPuzzle[PuzzleStatus]) {
							Obj.GetComponent<PuzzleObject> ().isActive = false;
							Obj.GetComponent<PuzzleObject> ().isTurn = false;
						}
					}
					// break leaves only the inner loop; the outer loop keeps scanning the
					// remaining rows.
					break;
				}
			}
		}

		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (PuzzleObjects [j, i] != null && PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex == LeadObject [MultiStatus]) {
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isActive = true;
					foreach (GameObject Obj in LinkedPuzzle[MultiStatus]) {
						Obj.GetComponent<PuzzleObject> ().isActive = true;
						Obj.GetComponent<PuzzleObject> ().isTurn = true;
					}
					break;
				}
			}
		}
			
	}

	/// <summary>
	/// Drives the lead piece of Status as if it were clicked. On press, it stores the lead's offset
	/// from distance before OnMouseDown. On release, it calls OnMouseUp first and then clears the
	/// offset.
	/// </summary>
	public void ClickOnLeadObject(Vector2 distance, int Status, bool isClick){
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (PuzzleObjects [j, i] != null && PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex == LeadObject [Status]) {
					if (isClick == true) {
						PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Distances = new Vector2 (PuzzleObjects [j, i].transform.position.x - distance.x, 
							PuzzleObjects [j, i].transform.position.y - distance.y);
						PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OnMouseDown ();
					} else {
						PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OnMouseUp ();
						PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Distances = Vector2.zero;
					}
				}
			}
		}
	}

	/// <summary>
	/// Needs PuzzleObjects built, which is why LoadPuzzleStage calls it after InitialPuzzleObject.
	/// </summary>
	public void SetBlindMode (bool Blind){
		isBlindMode = Blind;
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (PuzzleObjects [j, i] != null) {
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Blind.gameObject.SetActive(isBlindMode);
				}
			}
		}
	}

	/// <summary>
	/// StatusList ends with the current state, so the state to return to is entry Count-2. With
	/// only the starting snapshot there is nothing to undo.
	/// </summary>
	public void Undo(){
		if (UndoButton.StatusList.Count < 2) {
			return;
		}

		int ListCount = UndoButton.StatusList.Count; 
		CurrentMove = UndoButton.StatusList [ListCount - 2].currentMove;
		MoveCount.GetComponent<MoveCount> ().SetCurrentMove (CurrentMove);
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				Map [j, i] = UndoButton.StatusList [ListCount - 2].Map [j, i];
				if (PuzzleObjects [j, i] != null) {
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsPos = UndoButton.StatusList [ListCount - 2].Position [j, i];
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex = UndoButton.StatusList [ListCount - 2].Index [j, i];
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isActive = UndoButton.StatusList [ListCount - 2].isActive [j, i];
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isLinked = UndoButton.StatusList [ListCount - 2].isLink [j, i];
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isTurn = UndoButton.StatusList [ListCount - 2].isTurn [j, i];
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Links[0].gameObject.SetActive(UndoButton.StatusList [ListCount - 2].UpLink [j, i]);
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Links[1].gameObject.SetActive(UndoButton.StatusList [ListCount - 2].DownLink [j, i]);
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Links[2].gameObject.SetActive(UndoButton.StatusList [ListCount - 2].LeftLink [j, i]);
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Links[3].gameObject.SetActive(UndoButton.StatusList [ListCount - 2].RightLink [j, i]);
					PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Status = UndoButton.StatusList [ListCount - 2].PuzzleType [j, i];
					// Status is restored before this check, so a piece that was status 7 in the
					// snapshot is re-initialised as 7 at its restored index.
					if (PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Status == 7) {
						PuzzleObjects[j,i].GetComponent<PuzzleObject> ().Init (7, (int)PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex.x, (int)PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex.y);
					}
				}
			}
		}

		for (int i = 0; i < LeadObject.Length; i++) {
			LeadObject [i] = UndoButton.StatusList [ListCount - 2].LeadObject [i];
		}

		// Drops pieces that the restored state marks as unlinked. After each removal the scan
		// restarts from 0 so no element is skipped.
		for (int i = 0; i < LinkedPuzzle.Length; i++) {
			int j = 0;
			while (j < LinkedPuzzle[i].Count){
				if(LinkedPuzzle[i][j].GetComponent<PuzzleObject>().isLinked == false){
					LinkedPuzzle[i].Remove(LinkedPuzzle[i][j]);
					j = 0;
				}
				else{
					j++;
				}
			}
		}

		// Rebuilds Results with the same rule as SetLinked: linked count plus one for the lead, or
		// 0 for an empty group.
		for (int i = 0; i < LinkedPuzzle.Length; i++) {
			if (LinkedPuzzle [i].Count > 0) {
				Results [i] = LinkedPuzzle[i].Count + 1;
			}
			else{
				Results[i] = 0;
			}
			
		}
		// The newest snapshot is dropped only after the restore, so entry Count-2 becomes the last
		// one and stands for the current state.
		UndoButton.RemoveStatus ();
		Tutorial ();
	}

	/// <summary>
	/// Builds fresh per-cell arrays from each piece's state. Cells without a piece keep default
	/// values, and Undo ignores them because their PuzzleObjects entry is null.
	/// </summary>
	public void SaveStatus(){
		Vector2[,] Pos = new Vector2[7, 7];
		Vector2[,] Index = new Vector2[7, 7];
		bool[,] isActive = new bool[7, 7];
		bool[,] isLink = new bool[7, 7];
		bool[,] isTurn = new bool[7, 7];
		bool[,] isUpLink = new bool[7, 7];
		bool[,] isDownLink = new bool[7, 7];
		bool[,] isLeftLink = new bool[7, 7];
		bool[,] isRightLink = new bool[7, 7];
		int[,] PuzzleType = new int[7, 7];
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 7; j++) {
				if (PuzzleObjects [j, i] != null) {
					Pos [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsPos;
					Index [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().OriginsIndex;
					isActive [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isActive;
					isLink [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isLinked;
					isTurn [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().isTurn;
					PuzzleType [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Status;
					isUpLink [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Links[0].gameObject.activeInHierarchy;
					isDownLink [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Links[1].gameObject.activeInHierarchy;
					isLeftLink [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Links[2].gameObject.activeInHierarchy;
					isRightLink [j, i] = PuzzleObjects [j, i].GetComponent<PuzzleObject> ().Links[3].gameObject.activeInHierarchy;
				}
			}
		}
		UndoButton.AddNewStatus (Map, Pos, Index, isActive, isLink, isTurn, isUpLink, isDownLink, isLeftLink, isRightLink, LeadObject, CurrentMove, PuzzleType);
	}
}

/*
 * Runs a bonus stage in which several 7×7 dot boards are combined into one result grid.
 * LoadPuzzleStage reads the boards from a text resource and computes the result grid. It then
 * builds the full-size boards 15 units apart with their dots, plus a scaled-down strip of every
 * board and the result, with plus and equals signs between them. SetPuzzleActive, SetLinked and
 * ClickOnLeadObject change dot state on one board, and SwitchMap slides the boards sideways.
 * SaveStatus and Undo pass per-board snapshots through the back button component. Win succeeds
 * only when no result cell exceeds 3, after which Update slides and fades the mini boards.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusPuzzle : MonoBehaviour {

	public GameObject singledot;
	public GameObject multidot;

	/// <summary>
	/// Per-board 7×7 dots, indexed [board][column, row]. An entry stays null wherever the board's
	/// map value is 0 or below, and every loop over it checks for null first.
	/// </summary>
	GameObject[][,] PuzzleObjects;
	/// <summary>
	/// Holds PuzzleNo + 1 grids: one per board plus the result grid at index PuzzleNo. Entries are
	/// dot copies with their BonusObject removed.
	/// </summary>
	GameObject[][,] MiniObjects;
	GameObject[,] MiniResultObjects;
	public Sprite FrameSprite;
	public Sprite MiniSprite;

	public Color SingleColor;
	public Color MultiColor;

	public GameObject[][,] Frames;

	public Transform Stage;

	public int PuzzleNo;

	public int CurrentMap;
	/// <summary>
	/// PuzzleNo + 1 grids indexed [column, row]. Negative values mark cells outside the board, 0 an
	/// empty frame and positive values a dot. The last grid holds the result that SetResult derives
	/// from the others.
	/// </summary>
	public int[][ , ] Maps;
	public int[ , ] MapResult;

	/// <summary>
	/// World position of each frame cell per board, kept in step with the frame objects by
	/// SwitchMap.
	/// </summary>
	public Vector2[][,] FramePosition;

	/// <summary>
	/// ClearOldPuzzle creates four lists, and SetLinked indexes them by a dot Status, so Status
	/// must stay within 0..3.
	/// </summary>
	public List<GameObject>[] LinkedPuzzle;		// 一组，组内的任意一个移动，组内的所有都移动。

	/// <summary>
	/// Also sized four by ClearOldPuzzle. ClickOnLeadObject reads it by Status, and Undo restores
	/// only the entry at CurrentMap + 1.
	/// </summary>
	public Vector2[] LeadObject;				// 每一个组的Lead元素。

	public GameObject[] Frame;					// 格子容器，用作数组的第一层。

	public GameObject[] Puzzle;					// 点容器，用作数组的第一层。
	

	/// <summary>
	/// Containers for the mini dots and mini frames of each of the PuzzleNo + 1 grids; Update moves
	/// and fades all but the last.
	/// </summary>
	GameObject[] minipuzzles;

	GameObject[] miniframe;

	public string StageNumber;

	public Transform BonusBackButton;

	/// <summary>
	/// Holds the snapshots that SaveStatus adds and Undo reads. LoadPuzzleStage sets it, so both
	/// need a loaded stage.
	/// </summary>
	BonusBackButton UndoButton;

	public Transform Plus01;
	public Transform Plus02;
	public Transform Equal;

	public Transform TextHint;

	/// <summary>
	/// Set by Win and cleared by LoadPuzzleStage; while true, Update animates the mini boards every
	/// frame.
	/// </summary>
	bool isWin = false;

	/// <summary>
	/// 加载数独
	/// </summary>
	/// <param name="StageNumber">Stage number.</param>
	public void LoadPuzzleStage(string StageNumber)
	{
		Stage.gameObject.SetActive (true);
		Stage.GetComponent<StageLable> ().Reset (StageNumber);
		Stage.GetComponent<StageLable> ().isActive = true;
		this.StageNumber = StageNumber;
		PlayerPrefs.SetString("CurrentStage", StageNumber);

		// Counts every stage load in player prefs; the Save below writes this and CurrentStage
		// together.
		PlayerPrefs.SetInt ("StageCount", PlayerPrefs.GetInt ("StageCount") + 1);
		PlayerPrefs.Save ();
		CurrentMap = 0;
		transform.localScale = Vector3.one;
		// LoadMap must come first: it sets PuzzleNo and Maps, which every later step sizes its
		// arrays from.
		LoadMap(StageNumber);
		// Runs before the builders, because the new containers carry the same name prefixes and
		// would be destroyed too if built first.
		ClearOldPuzzle();
		InitFramePosition();
		InitialPuzzleFrames();
		InitialPuzzleObject();
		InitialMiniPuzzle();
		// Must be fetched and initialised before the SaveStatus calls below, which add to it.
		UndoButton = BonusBackButton.GetComponent<BonusBackButton> ();
		UndoButton.Init (PuzzleNo);

		SwitchBonusPuzzle.Reset ();
		SetBlindMode (PlayerPrefs.GetInt ("BlindMode") > 0);
		// Records each board's starting state as its first snapshot, so the first move on a board
		// gives Undo the two entries it needs.
		for (int i = 0; i < PuzzleNo; i++) {
			SaveStatus (i);
		}
		TextHint.gameObject.SetActive (StageNumber == "B1");
		isWin = false;
	}

	/// <summary>
	/// Lays out the full-size boards: cell [j, i] of board k sits at x = -6 + 2j + 15k (or -5 + …),
	/// y = 6 - 2i, so cells are 2 units apart and boards 15 units apart. For example, cell [3, 3]
	/// of board 1 lands at (15, 0) for an even row span. Only Maps[0] decides the row span, and it
	/// applies to every board.
	/// </summary>
	void InitFramePosition()
	{
		int x = 0, y = 0;

		// If Maps[0] has no cell of 0 or more, both scans run out and top and bottom stay 0.
		int top = 0, bottom = 0;
		// Scans rows from the top for the first one holding any cell of 0 or more; top holds that
		// row.
		while(y <= 6) // 根据地图判断有多长。
		{
			if(Maps[0][y, x] >= 0)
			{
				top = y;
				break;
			}
			x ++;
			if(x > 6)
			{
				x = 0;
				y ++;
			}
		}

		y = 6;
		x = 0;
		// Scans rows from the bottom for the last one holding such a cell; row 0 is never checked,
		// so bottom stays 0 if only row 0 has cells.
		while(y > 0) // 获取offeset。
		{
			if(Maps[0][y, x] >= 0)
			{
				bottom = y;
				break;
			}
			x ++;
			if(x > 6)
			{
				x = 0;
				y --;
			}
		}

		// Rebuilt on every load, so shifts that SwitchMap applied to the previous stage are
		// discarded.
		this.FramePosition = new Vector2[PuzzleNo] [,];
		for(int k = 0; k < PuzzleNo; k ++)
		{
			this.FramePosition[k] = new Vector2[7, 7];
			for(int i = 0; i < 7; i ++)
			{
				for(int j = 0; j < 7; j ++)
				{
					// An odd row span shifts every column one unit right, e.g. top = 1, bottom = 4
					// gives a span of 3 and x = -5 + 2j in place of -6 + 2j.
					if((bottom-top)%2 == 0)
						this.FramePosition[k] [j,i] = new Vector2(-6 + j * 2 + k * 15, 6 - i * 2);
					else
						this.FramePosition[k] [j,i] = new Vector2(-5 + j * 2 + k * 15, 6 - i * 2);
				}
			}
		}
	}

	/// <summary>
	/// Splits the text asset on '/' into one block per board, each block on '\n' into rows and each
	/// row on ' ' into seven integers; PuzzleNo becomes the block count. A missing resource, a
	/// short row or a non-numeric token throws here, before the old stage is cleared.
	/// </summary>
	void LoadMap(string Stage)
	{
		string[] MapString = Resources.Load<TextAsset>("TextAsset/" + Stage).text.Split(new char[]{'/'});
		PuzzleNo = MapString.Length;

		MapResult = new int[7, 7];

		// One extra grid, at index PuzzleNo, receives the result.
		this.Maps = new int[PuzzleNo + 1][ , ];

		for(int k = 0; k < PuzzleNo + 1; k ++)
		{
			this.Maps[k] = new int[7,7];
		}

		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0 ; j < 7; j ++)
			{
				for(int k = 0; k < PuzzleNo; k ++)
				{
					// Token j of line i lands in [j, i], so the first index is the column.
					Maps[k] [j, i] = int.Parse(MapString[k].Split(new char[]{'\n'})[i].Split(new char[]{' '})[j]);		
				}
			}
		}

		SetResult ();
	}

	/// <summary>
	/// Creates one container per board and, for every cell of 0 or more, a gray frame sprite with a
	/// small trigger collider at its FramePosition. Negative cells get no frame, and their Frames
	/// entry stays null, which SwitchMap checks.
	/// </summary>
	void InitialPuzzleFrames()
	{
		Frame = new GameObject[PuzzleNo];
		for(int i = 0; i < PuzzleNo; i ++)
		{
			Frame[i] = new GameObject();
			// Container names begin with "Frame", which ClearOldPuzzle matches when the next stage
			// loads.
			Frame[i].name = "Frame0" + i;
			Frame[i].transform.parent = transform;
		}

		this.Frames = new GameObject[PuzzleNo][,];

		for(int k = 0; k < PuzzleNo; k ++)
		{
			this.Frames[k] = new GameObject[7, 7];

			for(int i = 0; i < 7; i ++)
			{
				for(int j = 0; j < 7; j ++)
				{
					if(Maps[k][j, i] >= 0) 
					{
						this.Frames[k][j, i] = new GameObject();

						this.Frames[k][j, i].name = j + "," + i;
						this.Frames[k][j, i].transform.parent = Frame[k].transform;
						this.Frames[k][j, i].AddComponent<CircleCollider2D>();
						this.Frames[k][j, i].GetComponent<CircleCollider2D>().radius = 0.2f;
						this.Frames[k][j, i].GetComponent<CircleCollider2D>().isTrigger = true;
						this.Frames[k][j, i].AddComponent<SpriteRenderer>();
						this.Frames[k][j, i].GetComponent<SpriteRenderer>().sprite = this.FrameSprite;
						this.Frames[k][j, i].GetComponent<SpriteRenderer>().color = Color.gray;
						this.Frames[k][j, i].transform.position = FramePosition[k][j, i];
					}
				}
			}
		}
	}

	/// <summary>
	/// 清理物品。
	/// </summary>
	void ClearOldPuzzle()
	{
		// Removes every child whose name contains Frame, Puzzles or Mini, which covers the
		// containers all four builders create; their children go with them. Unity's Destroy takes
		// effect only at the end of the frame.
		Transform[] AllTransforms = this.GetComponentsInChildren<Transform> ();
		for(int i = 0; i < AllTransforms.Length; i ++)
		{
			if(AllTransforms[i].gameObject.name.Contains("Frame") || AllTransforms[i].gameObject.name.Contains("Puzzles") || AllTransforms[i].gameObject.name.Contains("Mini"))
				Destroy(AllTransforms[i].gameObject);
		}
			
		// Link groups and lead positions are reset to four empty slots for the new stage.
		LinkedPuzzle = new List<GameObject>[4];
		for(int j = 0; j < LinkedPuzzle.Length; j++)
			LinkedPuzzle[j] = new List<GameObject>();

		LeadObject = new Vector2[4];
	}

	/// <summary>
	/// 加载物品
	/// </summary>
	void InitialPuzzleObject()
	{
		// Builds the interactive dots. Every cell with a value above 0 gets a singledot copy under
		// its board's Puzzles container, placed on its frame, and its BonusObject receives the
		// cell value, column, row and board number k. Cells of 0 or less leave the PuzzleObjects
		// entry null.
		GameObject[] PuzzleTemp = new GameObject[PuzzleNo];
		for(int i = 0; i < PuzzleNo; i ++)
		{
			PuzzleTemp[i] = new GameObject();
			PuzzleTemp[i].transform.parent = transform;
			PuzzleTemp[i].name = "Puzzles0" + i;
		}

		PuzzleObjects = new GameObject[PuzzleNo][,];

		for(int k = 0; k < PuzzleNo; k ++)
			PuzzleObjects[k] = new GameObject[7,7];

		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				for(int k = 0; k < PuzzleNo; k ++)
				{
					if(Maps[k][j, i] > 0)
					{
						PuzzleObjects[k] [j, i] = Instantiate(singledot);
						PuzzleObjects[k] [j, i].SetActive (true); 
						PuzzleObjects[k] [j, i].GetComponent<Collider2D>().enabled = true;
						PuzzleObjects[k] [j, i].name = "[" + j + "," + i + "]";
						PuzzleObjects[k] [j, i].transform.parent = PuzzleTemp[k].transform;
						PuzzleObjects[k] [j, i].transform.position = FramePosition[k] [j, i];
						PuzzleObjects[k] [j, i].GetComponent<BonusObject>().Init(Maps[k][j, i], j, i);
						PuzzleObjects[k] [j, i].GetComponent<BonusObject>().index = k;
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the scaled-down strip along y = 13 for all boards and the result grid: cells 0.5
	/// apart at 0.3 scale, grids 4 units apart. It starts at x = -7.5 for three or more boards, or
	/// at -5 for two. For example, with two boards, cell [0, 0] of the result grid (k = 2) sits at
	/// (3, 13).
	/// </summary>
	void InitialMiniPuzzle()
	{
		int n = PuzzleNo + 1;

		minipuzzles = new GameObject[n];
		miniframe = new GameObject[n];
		for(int i = 0; i < n; i ++)
		{
			minipuzzles[i] = new GameObject();
			minipuzzles[i].name = "MiniPuzzles0" + i;
			minipuzzles[i].transform.parent = transform;
			miniframe[i] = new GameObject();
			miniframe[i].name = "MiniFrames0" + i;
			miniframe[i].transform.parent = transform;
		}

		MiniObjects = new GameObject[n][,];
		GameObject[][,] FrameObjects = new GameObject[n][,];
		for(int k = 0; k < n; k ++)
		{
			MiniObjects[k] = new GameObject[7,7];
			FrameObjects[k] = new GameObject[7, 7];
		}

		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				for(int k = 0; k < n; k ++)
				{
					if(Maps[k][j, i] >= 0)
					{
						FrameObjects[k][j, i] = new GameObject();
						FrameObjects[k][j, i].name = "MiniFrames [" + j + "," + i + "]";
						FrameObjects[k][j, i].transform.parent = miniframe[k].transform;
						FrameObjects[k][j, i].AddComponent<SpriteRenderer>();
						FrameObjects[k][j, i].GetComponent<SpriteRenderer>().sprite = FrameSprite;
						FrameObjects[k][j, i].GetComponent<SpriteRenderer>().color = Color.gray;
						FrameObjects[k][j, i].transform.localScale = Vector3.one * 0.3f;
						if(PuzzleNo > 2)
							FrameObjects[k][j, i].transform.position = new Vector2(-7.5f + j* 0.5f + k * 4, 13f - i * 0.5f);
						else
							FrameObjects[k][j, i].transform.position = new Vector2(-5f + j* 0.5f + k * 4, 13f - i * 0.5f);
					}
					if(Maps[k][j, i] > 0)
					{
						// Values above 3 use the multi dot; the BonusObject is removed so the copy
						// stays a plain sprite.
						MiniObjects[k] [j, i] = Maps[k][j,i] > 3 ? Instantiate (multidot) : Instantiate (singledot);
						Destroy(MiniObjects[k][j, i].GetComponent<BonusObject>());
						MiniObjects[k] [j, i].gameObject.SetActive (true); 
						MiniObjects[k] [j, i].name = "[" + j + "," + i + "]";
						MiniObjects[k] [j, i].transform.parent = minipuzzles[k].transform;
						MiniObjects[k] [j, i].GetComponent<SpriteRenderer>().color = SingleColor;
						MiniObjects[k] [j, i].transform.localScale = Vector3.one * 0.3f;
						if(PuzzleNo > 2)
							MiniObjects[k] [j, i].transform.position = new Vector2(-7.5f + j* 0.5f + k * 4, 13f - i * 0.5f);
						else 
							MiniObjects[k] [j, i].transform.position = new Vector2(-5f + j* 0.5f + k * 4, 13f - i * 0.5f);
					}
				}
			}
		}

		// Signs sit halfway between the centre frames [3, 3] of neighbouring grids, so each grid
		// used here needs Maps[k][3, 3] of 0 or more, or the lookup hits null. With two boards,
		// Plus01 is hidden. Centres at x = -3.5 and 0.5 put Plus02 at -1.5, and with the result at
		// 4.5, Equal lands at 2.5.
		if(PuzzleNo == 2)
		{
			float x = 0f, y = 0f;
			
			Plus01.gameObject.SetActive(false);
			
			Plus02.gameObject.SetActive(true);
			x = FrameObjects[0][3, 3].transform.position.x / 2 + FrameObjects[1][3, 3].transform.position.x / 2;
			y = FrameObjects[0][3, 3].transform.position.y;
			Plus02.position = new Vector2(x, y); 
			
			Equal.gameObject.SetActive(true);
			x = FrameObjects[1][3, 3].transform.position.x / 2 + FrameObjects[2][3, 3].transform.position.x / 2;
			y = FrameObjects[0][3, 3].transform.position.y;
			Equal.position = new Vector2(x, y); 
		}
		else
		{
			// Laid out for three boards: Equal sits between grid 2 and grid 3, which is the result
			// grid when PuzzleNo is 3.
			float x = 0f, y = 0f;
			
			Plus01.gameObject.SetActive(true);
			x = FrameObjects[0][3, 3].transform.position.x / 2 + FrameObjects[1][3, 3].transform.position.x / 2;
			y = FrameObjects[0][3, 3].transform.position.y;
			Plus01.position = new Vector2(x, y); 
			
			Plus02.gameObject.SetActive(true);
			x = FrameObjects[1][3, 3].transform.position.x / 2 + FrameObjects[2][3, 3].transform.position.x / 2;
			y = FrameObjects[0][3, 3].transform.position.y;
			Plus02.position = new Vector2(x, y); 
			
			Equal.gameObject.SetActive(true);
			x = FrameObjects[2][3, 3].transform.position.x / 2 + FrameObjects[3][3, 3].transform.position.x / 2;
			y = FrameObjects[0][3, 3].transform.position.y;
			Equal.position = new Vector2(x, y); 
		}
	}

	/// <summary>
	/// On board type, sets isActive on every unlinked dot whose map value and current Status both
	/// equal Status, except dots whose OriginsIndex equals index. Linked dots keep their flag.
	/// </summary>
	public void SetPuzzleActive(int Status, Vector2 index, bool isActive, int type)
	{
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				if(Maps[type][j,i] == Status && PuzzleObjects[type] [j,i] != null && !PuzzleObjects[type][j,i].GetComponent<BonusObject>().isLinked)
				{
					if(PuzzleObjects[type][j,i].GetComponent<BonusObject>().OriginsIndex != index)
					{
						if(PuzzleObjects[type][j,i].GetComponent<BonusObject>().Status == Status)
						{
							PuzzleObjects[type][j,i].GetComponent<BonusObject>().isActive = isActive;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// On board type, links every dot whose OriginsIndex equals index and that is neither active
	/// nor linked. Both flags take isLink, the dot is appended to LinkedPuzzle[Status], and a
	/// connect sound plays once per dot, so three matching dots play it three times.
	/// </summary>
	public void SetLinked(bool isLink, Vector2 index, int Status, int type)
	{
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				if(PuzzleObjects[type][j,i] != null && PuzzleObjects[type][j,i].GetComponent<BonusObject>().OriginsIndex == index && !PuzzleObjects[type][j,i].GetComponent<BonusObject>().isActive &&!PuzzleObjects[type][j,i].GetComponent<BonusObject>().isLinked)
				{
					PuzzleObjects[type][j,i].GetComponent<BonusObject>().isActive = isLink;
					PuzzleObjects[type][j,i].GetComponent<BonusObject>().isLinked = isLink;
					LinkedPuzzle[Status].Add(PuzzleObjects[type][j,i]);
					SoundManager.PlayConnectSound();
				}
			}
		}
	}

	/// <summary>
	/// Forwards a press or release to every dot on board index whose OriginsIndex equals the lead
	/// position stored for Status. On press it first stores the dot's offset from distance, e.g. a
	/// dot at (4, 2) with distance (1, 1) gives Distances (3, 1). On release it calls OnMouseUp
	/// before zeroing the offset.
	/// </summary>
	public void ClickOnLeadObject(Vector2 distance, int Status, bool isClick, int index)
	{
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				if(PuzzleObjects[index][j, i] != null && PuzzleObjects[index][j,i].GetComponent<BonusObject>().OriginsIndex == LeadObject[Status])
				{
					if(isClick)
					{
						PuzzleObjects[index][j,i].GetComponent<BonusObject>().Distances = new Vector2(PuzzleObjects[index][j,i].transform.position.x - distance.x, PuzzleObjects[index][j,i].transform.position.y - distance.y);
						PuzzleObjects[index][j,i].GetComponent<BonusObject>().OnMouseDown();
					}
					else
					{
						PuzzleObjects[index][j,i].GetComponent<BonusObject>().OnMouseUp();
						PuzzleObjects[index][j,i].GetComponent<BonusObject>().Distances = Vector2.zero;
					}
				}
			}
		}
	}

	/// <summary>
	/// Slides the view by Next boards. Every frame position, and the OriginsPos of every unlinked
	/// dot, moves 15 × Next units left, matching the 15-unit board spacing, so Next = 1 brings
	/// board CurrentMap + 1 to x offset 0. Linked dots keep their OriginsPos, and dot transforms
	/// are not moved here.
	/// </summary>
	public void SwitchMap(int Next)
	{
		for(int i =0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				for(int k = 0; k < PuzzleNo; k ++)
				{
					if(Frames[k][j, i] != null)
					{
						// FramePosition is changed in place, so repeated calls add up until the
						// next load rebuilds it.
						FramePosition[k][j, i] = new Vector2(FramePosition[k][j,i].x - 15 * Next, FramePosition[k][j,i].y);	
						Frames[k][j, i].transform.position = FramePosition[k][j,i];
					}
						
					if(PuzzleObjects[k][j, i] != null)
					{
						Vector2 originPos = PuzzleObjects[k][j, i].GetComponent<BonusObject>().OriginsPos;
						if(!PuzzleObjects[k][j, i].GetComponent<BonusObject>().isLinked)
						{
							PuzzleObjects[k][j, i].GetComponent<BonusObject>().OriginsPos = new Vector2(originPos.x - 15 * Next, originPos.y);
						}
					}
				}
			}
		}

		CurrentMap += Next;
	}

	/// <summary>
	/// Checks the result grid first: any cell above 3 returns without effect. Otherwise the stage's
	/// saved value becomes 3, which CheckAchievement counts as completed, and isWin starts the
	/// Update animation.
	/// </summary>
	public void Win()
	{
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				if(Maps[PuzzleNo][j, i] > 3)
				{
					return;
				}
			}
		}

		PlayerPrefs.SetInt(StageNumber, 3);
		PlayerPrefs.Save ();
		Stage.GetComponent<StageLable> ().isActive = false;

		SoundManager.PlayCompletedSound ();

		Plus01.gameObject.SetActive (false);
		Plus02.gameObject.SetActive (false);
		Equal.gameObject.SetActive (false);

		isWin = true;

		CheckAchievement ();
	}

	/// <summary>
	/// Reads saved values for the whole stage list in PuzzleMap.PuzzleNo, so bonus stages finished
	/// in earlier sessions count too.
	/// </summary>
	public void CheckAchievement()
	{
		int number = 0;
		for (int i = 0; i < PuzzleMap.PuzzleNo.Length; i ++) {
			// Counts the bonus stages with a saved value above 1; the achievement needs all 9.
			if(PuzzleMap.PuzzleNo[i].Contains("B") && PlayerPrefs.GetInt(PuzzleMap.PuzzleNo[i]) > 1)
				number ++;
		}
		if(number == 9)
			Achievements.Bonus ();
	}

	/// <summary>
	/// Rebuilds the result grid, with board 0 counting double and each other board once. For
	/// example, values 1, 2 and 0 on three boards give 2 + 2 + 0 = 4, which Win rejects and the
	/// mini strip shows as a multi dot. A cell that is negative on every board sums below 0 and
	/// gets no mini dot.
	/// </summary>
	public void SetResult()
	{
		for(int i =0; i < 7; i ++)
		{
			for(int j = 0;  j < 7; j ++)
			{
				Maps[PuzzleNo] [j, i] = Maps[0][j,i] * 2;
				for(int k = 1; k < PuzzleNo; k ++)
				{
					Maps[PuzzleNo] [j, i] += Maps[k][j, i];
				}
			}
		}
	}

	/// <summary>
	/// 重置右上方小图标。
	/// </summary>
	public void ResetMiniMap()
	{
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				// 将原来的去掉，根据新的结果替代。
				for(int k = 0; k < PuzzleNo; k ++) 
				{
					if(Maps[k][j, i] == 0 && MiniObjects[k][j, i] != null)
					{
						Destroy(MiniObjects[k][j, i]);
					}
					if(Maps[k][j, i] > 0 && MiniObjects[k][j, i] == null)
					{
						MiniObjects[k] [j, i] = Instantiate(singledot);
						Destroy(MiniObjects[k][j, i].GetComponent<BonusObject>());
						MiniObjects[k] [j, i].gameObject.SetActive (true); 
						MiniObjects[k] [j, i].transform.parent = minipuzzles[k].transform;
						MiniObjects[k] [j, i].name = "[" + j + "," + i + "]";
						MiniObjects[k] [j, i].GetComponent<SpriteRenderer>().color = SingleColor;
						MiniObjects[k] [j, i].transform.localScale = Vector3.one * 0.3f;
						if(PuzzleNo > 2)
							MiniObjects[k] [j, i].transform.position = new Vector2(-7.5f + j* 0.5f + k * 4, 13f - i * 0.5f);
						else
							MiniObjects[k] [j, i].transform.position = new Vector2(-5f + j* 0.5f + k * 4, 13f - i * 0.5f);
					}
				}

				if(MiniObjects[PuzzleNo][j, i] != null)
				{
					Destroy(MiniObjects[PuzzleNo][j, i]);
				}

				if(Maps[PuzzleNo][j, i] > 0)
				{
					// Placed in the result grid's slot, PuzzleNo × 4 units along the strip.
					MiniObjects[PuzzleNo] [j, i] = Maps[PuzzleNo][j,i] > 3 ? Instantiate (multidot) : Instantiate (singledot);
					Destroy(MiniObjects[PuzzleNo][j, i].GetComponent<BonusObject>());
					MiniObjects[PuzzleNo] [j, i].gameObject.SetActive (true); 
					MiniObjects[PuzzleNo] [j, i].transform.parent = minipuzzles[PuzzleNo].transform;
					MiniObjects[PuzzleNo] [j, i].name = "[" + j + "," + i + "]";
					MiniObjects[PuzzleNo] [j, i].GetComponent<SpriteRenderer>().color = SingleColor;
					MiniObjects[PuzzleNo] [j, i].transform.localScale = Vector3.one * 0.3f;
					if(PuzzleNo > 2)
						MiniObjects[PuzzleNo] [j, i].transform.position = new Vector2(-7.5f + j* 0.5f + PuzzleNo * 4, 13f - i * 0.5f);
					else
						MiniObjects[PuzzleNo] [j, i].transform.position = new Vector2(-5f + j* 0.5f + PuzzleNo * 4, 13f - i * 0.5f);
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides the Blind child of every dot on every board; LoadPuzzleStage applies the
	/// saved BlindMode setting once the dots exist.
	/// </summary>
	public void SetBlindMode(bool Blind)
	{
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				for(int k = 0; k < PuzzleNo; k ++) 
				{
					if(PuzzleObjects[k][j, i] != null)
					{
						PuzzleObjects[k][j, i].GetComponent<BonusObject>().Blind.gameObject.SetActive(Blind);
					}
				}
			}
		}
	}

	/// <summary>
	/// Steps the current board back one snapshot: with snapshots s0, s1, s2 (m = 3) it restores s1,
	/// the one before the latest. With fewer than two snapshots, only the starting state is stored,
	/// so nothing happens.
	/// </summary>
	public void Undo()
	{
		if(UndoButton.StatusList[CurrentMap].Count < 2)
			return;
		int m = UndoButton.StatusList[CurrentMap].Count;
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				// Map values are restored for every cell, while dot state is restored only where a
				// dot exists.
				Maps[CurrentMap][j, i] = UndoButton.StatusList[CurrentMap][m - 2].Map[j, i];
				if(PuzzleObjects[CurrentMap][j, i] != null)
				{
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().OriginsPos = UndoButton.StatusList[CurrentMap][m - 2].Position[j, i];
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().OriginsIndex = UndoButton.StatusList[CurrentMap][m - 2].Index[j, i];
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().isActive = UndoButton.StatusList[CurrentMap][m - 2].isActive[j, i];
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().isLinked = UndoButton.StatusList[CurrentMap][m - 2].isLink[j, i];
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().isTurn = UndoButton.StatusList[CurrentMap][m - 2].isTurn[j, i];
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Links[0].gameObject.SetActive(UndoButton.StatusList[CurrentMap][m - 2].UpLink[j, i]);
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Links[1].gameObject.SetActive(UndoButton.StatusList[CurrentMap][m - 2].DownLink[j, i]);
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Links[2].gameObject.SetActive(UndoButton.StatusList[CurrentMap][m - 2].LeftLink[j, i]);
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Links[3].gameObject.SetActive(UndoButton.StatusList[CurrentMap][m - 2].RightLink[j, i]);
					PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Status = UndoButton.StatusList[CurrentMap][m - 2].PuzzleType[j, i];
				}
			}
		}

		// Only the lead entry at CurrentMap + 1 is restored from the snapshot.
		LeadObject[CurrentMap + 1] = UndoButton.StatusList[CurrentMap][m - 2].LeadObject[CurrentMap + 1];

		// Drops every dot the restore left unlinked from its group. After each removal the scan
		// restarts at 0, because the list has shifted.
		for(int i =0 ; i < LinkedPuzzle.Length; i ++)
		{
			int j = 0;
			while(j < LinkedPuzzle[i].Count)
			{
				if(!LinkedPuzzle[i][j].GetComponent<BonusObject>().isLinked)
				{
					LinkedPuzzle[i].Remove(LinkedPuzzle[i][j]);
					j = 0;
				}
				else
				{
					j ++;
				}
			}
		}

		// Called after all the reads above, which index the list by the old count m.
		UndoButton.RemoveStatus (CurrentMap);

		// The result grid and mini strip are derived from Maps, so both are refreshed after the
		// board's map changes.
		SetResult ();
		ResetMiniMap ();
	}

	/// <summary>
	/// Copies the current board's map, dot state and link indicators into a new snapshot, with
	/// positions as they stand. Undo later restores these same fields.
	/// </summary>
	public void SaveStatus()
	{
		Vector2[ , ] pos 	= new Vector2[7, 7];
		Vector2[ , ] index = new Vector2[7, 7];
		bool[,] active 	= new bool[7, 7];
		bool[,] linked 	= new bool[7, 7];
		bool[,] turn 	= new bool[7, 7];

		bool[,] uplink = new bool[7, 7];
		bool[,] downlink = new bool[7, 7];
		bool[,] leftlink = new bool[7, 7];
		bool[,] rightlink = new bool[7, 7];

		int[,] PuzzleType = new int[7, 7];

		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				// Cells without a dot keep default values: zero vectors, false flags and type 0.
				if(PuzzleObjects[CurrentMap][j, i] != null)
				{
					pos[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().OriginsPos;
					index[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().OriginsIndex;
					active[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().isActive;
					linked[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().isLinked;
					turn[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().isTurn;
					PuzzleType[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Status;

					uplink[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Links[0].gameObject.activeInHierarchy;
					downlink[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Links[1].gameObject.activeInHierarchy;
					leftlink[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Links[2].gameObject.activeInHierarchy;
					rightlink[j, i] = PuzzleObjects[CurrentMap][j, i].GetComponent<BonusObject>().Links[3].gameObject.activeInHierarchy;
				}
			}
		}

		// Maps[CurrentMap] and LeadObject are passed as array references; this method makes no
		// copy of them.
		UndoButton.AddNewStatus(Maps[CurrentMap], pos, index, active, linked, turn, uplink, downlink, leftlink, rightlink, LeadObject, 0, PuzzleType, CurrentMap);
	}

	/// <summary>
	/// Snapshots board index with every OriginsPos moved 15 × index units left, to where SwitchMap
	/// puts it once CurrentMap reaches index; e.g. a dot of board 2 at x = 31 is stored at x = 1.
	/// LoadPuzzleStage uses this while all boards still sit at their load positions.
	/// </summary>
	public void SaveStatus(int index)
	{
		Vector2[ , ] pos 	= new Vector2[7, 7];
		Vector2[ , ] Pindex = new Vector2[7, 7];
		bool[,] active 	= new bool[7, 7];
		bool[,] linked 	= new bool[7, 7];
		bool[,] turn 	= new bool[7, 7];
		
		bool[,] uplink = new bool[7, 7];
		bool[,] downlink = new bool[7, 7];
		bool[,] leftlink = new bool[7, 7];
		bool[,] rightlink = new bool[7, 7];
		
		int[,] PuzzleType = new int[7, 7];
		
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < 7; j ++)
			{
				if(PuzzleObjects[index][j, i] != null)
				{
					Vector2 originPos = PuzzleObjects[index][j, i].GetComponent<BonusObject>().OriginsPos;
					pos[j, i] = new Vector2(originPos.x - 15 * index, originPos.y);
					Pindex[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().OriginsIndex;
					active[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().isActive;
					linked[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().isLinked;
					turn[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().isTurn;
					PuzzleType[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().Status;
					
					uplink[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().Links[0].gameObject.activeInHierarchy;
					downlink[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().Links[1].gameObject.activeInHierarchy;
					leftlink[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().Links[2].gameObject.activeInHierarchy;
					rightlink[j, i] = PuzzleObjects[index][j, i].GetComponent<BonusObject>().Links[3].gameObject.activeInHierarchy;
				}
			}
		}
		
		UndoButton.AddNewStatus(Maps[index], pos, Pindex, active, linked, turn, uplink, downlink, leftlink, rightlink, LeadObject, 0, PuzzleType, index);
	}

	/// <summary>
	/// After a win, each board's mini frames and dots slide right at 2 × (PuzzleNo - k) units per
	/// second. Board k starts 4 × (PuzzleNo - k) units left of the result grid, so all boards line
	/// up over it after 2 seconds; e.g. board 0 of three moves 12 units at 6 per second. The result
	/// grid itself is not moved.
	/// </summary>
	void Update()
	{
		if(isWin)
		{
			for(int k = 0; k < PuzzleNo; k ++)
			{
				miniframe[k].transform.Translate(Vector2.right * Time.deltaTime * (PuzzleNo - k) * 2);
				Transform[] trans = miniframe[k].GetComponentsInChildren<Transform>();
				foreach(Transform tran in trans)
				{
					if(tran.GetComponent<SpriteRenderer>())
					{
						// Each sprite loses 0.01 alpha per frame, so the fade time depends on
						// frame rate; the check stops the decrements once alpha reaches 0 or
						// below.
						if(tran.GetComponent<SpriteRenderer>().color.a > 0f)
						{
							Color color = tran.GetComponent<SpriteRenderer>().color;
							tran.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, color.a - 0.01f);
						}
					}
				}
				minipuzzles[k].transform.Translate(Vector2.right * Time.deltaTime * (PuzzleNo - k) * 2);
				Transform[] trans1 = minipuzzles[k].GetComponentsInChildren<Transform>();
				foreach(Transform tran in trans1)
				{
					if(tran.GetComponent<SpriteRenderer>())
					{
						if(tran.GetComponent<SpriteRenderer>().color.a > 0f)
						{
							Color color = tran.GetComponent<SpriteRenderer>().color;
							tran.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, color.a - 0.01f);
						}
					}
				}
			}
		}
	}
}

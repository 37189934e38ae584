/*
 * Drives one tile on a 7×7 board whose state lives in the MainPuzzle found two levels up the
 * hierarchy. Init colors the tile's sprites from Status: values below 7 are movable tiles, and 7
 * or more show MainPuzzle's MultiStatus colors and start inactive. While pressed, the tile follows
 * the pointer and drags every object in MainPuzzle.LinkedPuzzle[Status] by the same delta; when
 * released it eases back to OriginsPos. OnMouseDown clears the group's cells in Map. OnMouseUp
 * looks for an overlapped free frame cell next to a same-Status or 7 cell, moves the group there
 * with LinkObject and records the move, or restores Map.
 */
using UnityEngine;
using LitJson;

public class PuzzleObject : MonoBehaviour {

    /// <summary>
    /// Indexed by Status; only tiles with Status below 7 read it.
    /// </summary>
    public Color[]    PuzzleColor;
    /// <summary>
    /// Indexed by Status for the Core sprite, and by MainPuzzle's MultiStatus values for tiles with
    /// Status 7 or more.
    /// </summary>
    public Color[]    PuzzleSubColor;
    public Sprite[]   BlindModeSprite;
    /// <summary>
    /// Four link sprites in the neighbour order used by OnMouseUp: index 0 faces row y-1, 1 faces
    /// y+1, 2 faces column x-1, 3 faces x+1.
    /// </summary>
    public Transform[] Links;
    public Transform  Blind;
    /// <summary>
    /// World position the tile rests at and eases back to when released; LinkObject and OnMouseDown
    /// rewrite it.
    /// </summary>
    public Vector2    OriginsPos;
    /// <summary>
    /// Board cell as (column, row), used directly as Map[x, y]; offsets between the group's members
    /// are taken from these values.
    /// </summary>
    public Vector2    OriginsIndex;
    /// <summary>
    /// Added to every pointer and return position before the tile is moved.
    /// </summary>
    public Vector2    Distances;
    /// <summary>
    /// Set only between OnMouseDown and OnMouseUp of a draggable tile; while true, TouchInput
    /// follows the pointer instead of easing home.
    /// </summary>
    public bool       isPressed;
    public bool       isActive;
    /// <summary>
    /// Linked tiles ignore pointer movement, and a click on them goes to ClickOnLeadObject instead
    /// of starting a drag.
    /// </summary>
    public bool       isLinked;
    public bool       isTurn;
    public int        Status;

    MainPuzzle mainpuzzle;

    /// <summary>
    /// Expects PuzzleColor, PuzzleSubColor and BlindModeSprite to have an entry at index status,
    /// and four entries in Links.
    /// </summary>
    public void Init(int status,int posX,int posY)
    {

        // MainPuzzle is taken from the grandparent, so the tile must sit two levels below it.
        mainpuzzle = transform.parent.transform.parent.GetComponent<MainPuzzle>();
        Status = status;
        OriginsPos.x = transform.position.x;
        OriginsPos.y = transform.position.y;
        OriginsIndex.x = posX;
        OriginsIndex.y = posY;
        // Inactive children are skipped here by default, so sprites already switched off are not
        // recolored.
        Transform[] childrens = GetComponentsInChildren<Transform>();

        for (int i=0; i < childrens.Length; i++) {

            if (status<7)
            {

                // The links are switched on so their Border children can be found and colored, and
                // are switched off again further down.
                for (int j = 0; j < 4; j++)
                {
                    Links[j].gameObject.SetActive(true);
                    var child = Links[j].GetComponentsInChildren<Transform>();
                    foreach (var childItem in child)
                    {
                        if (childItem.gameObject.name.Contains("Border"))
                        {
                            childItem.GetComponent<SpriteRenderer>().color = PuzzleColor[status];
                        }

                    }
                }

                // The tile's own sprite, Inner and every Border share the main color; the exact
                // name "Core" gets the sub color below.
                if (childrens[i].gameObject.name == gameObject.name || childrens[i].gameObject.name == "Inner" || childrens[i].gameObject.name.Contains("Border"))
                {
                    childrens[i].GetComponent<SpriteRenderer>().color = PuzzleColor[status];
                }

                if (childrens[i].gameObject.name == "Core")
                {
                    childrens[i].GetComponent<SpriteRenderer>().color = PuzzleSubColor[status];
                }

                if (childrens[i].gameObject.name.Contains("Core"))
                {
                    childrens[i].GetComponent<SpriteRenderer>().enabled = true;
                }

                // The Blind sprite is chosen per status and shown only while MainPuzzle is in
                // blind mode.
                if (childrens[i].gameObject.name == "Blind")
                {
                    childrens[i].GetComponent<SpriteRenderer>().sprite = BlindModeSprite[status];
                    childrens[i].gameObject.SetActive(mainpuzzle.isBlindMode);
                }

                for (int j = 0; j < 4; j++)
                {
                    Links[j].gameObject.SetActive(false);
                }
                if (childrens[i].gameObject.name.Contains("MultiDot"))
                {
                    childrens[i].GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            else
            {
                // Tiles with Status 7 or more show up to four dots instead of a core, each colored
                // from a MultiStatus value.
                if (childrens[i].gameObject.name.Contains("Core"))
                {
                    childrens[i].GetComponent<SpriteRenderer>().enabled = false;
                }
                if (childrens[i].gameObject.name.Contains("MultiDot01") || childrens[i].gameObject.name == gameObject.name)
                {
                    // The tile's own sprite shares MultiDot01's color, and Inner shares
                    // MultiDot02's.
                    childrens[i].GetComponent<SpriteRenderer>().color = PuzzleSubColor[mainpuzzle.MultiStatus01];
                    childrens[i].gameObject.SetActive(true);
                    childrens[i].GetComponent<SpriteRenderer>().enabled = true;
                    
                }
                if (childrens[i].gameObject.name.Contains("MultiDot02") || childrens[i].gameObject.name.Contains("Inner"))
                {
                    childrens[i].GetComponent<SpriteRenderer>().color = PuzzleSubColor[mainpuzzle.MultiStatus02];
                    childrens[i].gameObject.SetActive(true);
                    childrens[i].GetComponent<SpriteRenderer>().enabled = true;

                }
                if (childrens[i].gameObject.name.Contains("MultiDot03"))
                {
                    // A MultiStatus of 0 hides its dot, so dots 03 and 04 are shown only when a
                    // value is set.
                    if (mainpuzzle.MultiStatus03 == 0)
                    {
                        childrens[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        childrens[i].GetComponent<SpriteRenderer>().color = PuzzleSubColor[mainpuzzle.MultiStatus03];
                        childrens[i].gameObject.SetActive(true);
                        childrens[i].GetComponent<SpriteRenderer>().enabled = true;
                    }

                }
                if (childrens[i].gameObject.name.Contains("MultiDot04"))
                {
                    if (mainpuzzle.MultiStatus04 == 0)
                    {
                        childrens[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        childrens[i].GetComponent<SpriteRenderer>().color = PuzzleSubColor[mainpuzzle.MultiStatus04];
                        childrens[i].gameObject.SetActive(true);
                        childrens[i].GetComponent<SpriteRenderer>().enabled = true;
                    }
                }

                for (int j = 0; j < 4; j++)
                {
                    Links[j].gameObject.SetActive(false);
                }
                // Inactive tiles cannot be dragged, because OnMouseDown requires isActive.
                isActive = false;
            }


        }
    }

    void Update()
    {
        // Only unlinked tiles move by themselves; linked ones are shifted by their group's leader.
        if (!isLinked)
        {
            TouchInput();
        }

        Transparency();
    }

    /// <summary>
    /// The touch branch handles only frames where touch 0 is Stationary or Moved, so Began and
    /// Ended frames leave the tile where it is. With no touch, the mouse position is used.
    /// </summary>
    void TouchInput()
    {
        if(isPressed) {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                {
                    // Passing the negated camera z as depth lands the point on the z = 0 plane
                    // when the camera sits on negative z.
                    Vector3 newPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -Camera.main.transform.position.z));
                    newPos = new Vector3(newPos.x + Distances.x, newPos.y + Distances.y);

                    // dir is the old position minus the new one, so subtracting it from each group
                    // member moves that member by the same step as the tile and keeps the group's
                    // shape.
                    Vector3 dir = transform.position - newPos;
                    transform.position = newPos;

                    foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
                    {
                        objItem.transform.position -= dir;
                    }
                }
            }
            else
            {
                Vector3 newPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
                newPos = new Vector3(newPos.x + Distances.x, newPos.y + Distances.y);

                Vector3 dir = transform.position - newPos;
                transform.position = newPos;

                foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
                {
                    objItem.transform.position -= dir;
                }
            }
        }
        else
        {
            // The step grows with the remaining distance, so the tile slows as it nears
            // OriginsPos: at distance 2 and a frame time of 0.016 the step is 0.016 × 20 × 2 =
            // 0.64. This runs every frame while not pressed, even after the tile has arrived.
            var returnPOS = Vector3.MoveTowards(transform.position, OriginsPos, Time.smoothDeltaTime * (20 * Vector2.Distance(transform.position,OriginsPos)));
            returnPOS = new Vector3(returnPOS.x + Distances.x, returnPOS.y + Distances.y);

            Vector3 dir = transform.position - returnPOS;
            transform.position = returnPOS;

            foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
            {
                objItem.transform.position -= dir;
            }

        }
    }

    void Transparency()
    {

        // A linked or active tile whose turn it is fades in by 0.02 alpha per frame until alpha
        // reaches 1; from 0.5 that takes 25 frames. The return keeps the fade-out branch from
        // running.
        if (isLinked || isActive)
        {
            if (isTurn && Status < 7)
            {
                Transform[] childrens = GetComponentsInChildren<Transform>();

                for (int i = 0; i < childrens.Length; i++)
                {
                    if (childrens[i].GetComponent<SpriteRenderer>() != null)
                    {
                        if (childrens[i].GetComponent<SpriteRenderer>().color.a < 1f)
                        {
                            var newColor = childrens[i].GetComponent<SpriteRenderer>().color;
                            childrens[i].GetComponent<SpriteRenderer>().color = new Color(newColor.r, newColor.g, newColor.b, newColor.a + 0.02f);
                        }
                    }
                }
                return;
            }
        }
        // Inactive tiles with Status below 7 fade out by 0.02 per frame until alpha is 0.5 or
        // less. An active tile whose turn it isn't matches neither branch and keeps its alpha.
        if (!isActive && Status < 7)
        {
            Transform[] childrens = GetComponentsInChildren<Transform>();

            for (int i = 0; i < childrens.Length; i++)
            {
                if (childrens[i].GetComponent<SpriteRenderer>() != null)
                {
                    if (childrens[i].GetComponent<SpriteRenderer>().color.a > 0.5f)
                    {
                        var newColor = childrens[i].GetComponent<SpriteRenderer>().color;
                        childrens[i].GetComponent<SpriteRenderer>().color = new Color(newColor.r, newColor.g, newColor.b, newColor.a - 0.02f);
                    }
                }
            }
        }
    }

    public void OnMouseDown()
    {
        // Only an active, unlinked, movable tile on its turn starts a drag.
        if (isActive && !isLinked && isTurn && Status < 7)
        {
            isPressed = true;
            // The press position becomes the return point if the drop fails.
            OriginsPos.x = transform.position.x;
            OriginsPos.y = transform.position.y;

            mainpuzzle.SetPuzzleActive(Status, OriginsIndex, false);
            // The tile's cell and its group's cells are cleared so the drop search in OnMouseUp
            // treats the group's own cells as free.
            mainpuzzle.Map[(int)OriginsIndex.x, (int)OriginsIndex.y] = 0;

            Transform[] childrens = GetComponentsInChildren<Transform>();

            for(int i=0; i< childrens.Length; i++)
            {
                if(childrens[i].GetComponent<SpriteRenderer>() != null)
                {
                    // Lifts the dragged group 10 sorting steps above other sprites; OnMouseUp
                    // subtracts the same amount.
                    childrens[i].GetComponent<SpriteRenderer>().sortingOrder += 10;
                }
            }

            foreach(var objItem in mainpuzzle.LinkedPuzzle[Status])
            {
                mainpuzzle.Map[(int)objItem.GetComponent<PuzzleObject>().OriginsIndex.x, (int)objItem.GetComponent<PuzzleObject>().OriginsIndex.y] = 0;
                Transform[] childrenLinkeds = objItem.GetComponentsInChildren<Transform>();

                for (int i = 0; i < childrenLinkeds.Length; i++)
                {
                    if (childrenLinkeds[i].GetComponent<SpriteRenderer>() != null)
                    {
                        childrenLinkeds[i].GetComponent<SpriteRenderer>().sortingOrder += 10;
                    }
                }
            }
        }
        else
        {
            // A linked tile on its turn passes the press to ClickOnLeadObject with true, and
            // OnMouseUp passes its release with false.
            if(isLinked && isTurn)
            {
                mainpuzzle.ClickOnLeadObject(OriginsPos, Status, true);
            }
        }

    }

    public void OnMouseUp()
    {
        if (isActive && !isLinked && isTurn && Status < 7 )
        {
            isPressed = false;

            // SetPuzzleActive(true) is called only for a tile that has no linked group.
            if (mainpuzzle.LinkedPuzzle[Status].Count == 0)
            {
                mainpuzzle.SetPuzzleActive(Status, OriginsIndex, true);
            }

            foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
            {
                Transform[] childrenLinkeds = objItem.GetComponentsInChildren<Transform>();

                for (int i = 0; i < childrenLinkeds.Length; i++)
                {
                    if (childrenLinkeds[i].GetComponent<SpriteRenderer>() != null)
                    {
                        childrenLinkeds[i].GetComponent<SpriteRenderer>().sortingOrder -= 10;
                    }
                }
            }

            Transform[] childrens = GetComponentsInChildren<Transform>();

            for (int i = 0; i < childrens.Length; i++)
            {
                if (childrens[i].GetComponent<SpriteRenderer>() != null)
                {
                    childrens[i].GetComponent<SpriteRenderer>().sortingOrder -= 10;
                }
            }

            Vector2 Point = OriginsPos;

            // Rows i and columns j are scanned in order, and FramePosition and Map are both
            // indexed [column, row].
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    Point = mainpuzzle.FramePosition[j, i];

                    // The first overlapped free cell decides the outcome if any group member would
                    // land off the board or on an occupied cell. In that case Map is restored and
                    // the method returns without trying other cells.
                    if (Intersect(Point) && mainpuzzle.Map[j, i] == 0)
                    {
                        foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
                        {
                            // Members keep their offset from the leader: dropping the leader on
                            // (3, 2) with a member at offset (1, 0) needs (4, 2) to be on the
                            // board and free.
                            var offset = objItem.GetComponent<PuzzleObject>().OriginsIndex - OriginsIndex;
                            if(j + offset.x <0 || j + offset.x >= 7 || i + offset.y < 0 || i + offset.y >= 7 || mainpuzzle.Map[(int)(j + offset.x), (int)(i + offset.y)] != 0)
                            {
                                mainpuzzle.Map[(int)OriginsIndex.x, (int)OriginsIndex.y] = Status;
                                foreach (var linkedItem in mainpuzzle.LinkedPuzzle[Status])
                                {
                                    mainpuzzle.Map[(int)linkedItem.GetComponent<PuzzleObject>().OriginsIndex.x, (int)linkedItem.GetComponent<PuzzleObject>().OriginsIndex.y] = Status;
                                }
                                return;
                            }
                        }

                        // Each in-board neighbour holding this Status or 7 turns on the link on
                        // that side, moves the group to the cell and reports the neighbour to
                        // SetLinked. If no neighbour matches, the scan goes on to later cells.
                        bool isConnected = false;
                        Vector2[] points =
                        {
                            new Vector2(j, i-1),
                            new Vector2(j, i+1),
                            new Vector2(j-1, i),
                            new Vector2(j+1, i)
                        };

                        for (int z = 0; z < 4; z++)
                        {
                            if (points[z].x >= 0 && points[z].x < 7 && points[z].y >= 0 && points[z].y < 7) {
                                if (mainpuzzle.Map[(int)points[z].x, (int)points[z].y] == Status || mainpuzzle.Map[(int)points[z].x, (int)points[z].y] == 7)
                                {
                                    Links[z].gameObject.SetActive(true);
                                    // LinkObject gets (column, row) and can run once for each
                                    // matching neighbour.
                                    LinkObject(j, i);
                                    mainpuzzle.SetLinked(true, new Vector2((int)points[z].x, (int)points[z].y), Status);
                                    isConnected = true;
                                }
                            }
                        }

                        // Checks the neighbours of each member's target cell the same way. The
                        // offset stays valid after LinkObject, since the leader and members were
                        // moved together.
                        for (int x = 0; x < mainpuzzle.LinkedPuzzle[Status].Count; x++)
                        {
                            var offset = mainpuzzle.LinkedPuzzle[Status][x].GetComponent<PuzzleObject>().OriginsIndex - OriginsIndex;
                            Vector2[] points2 =
                           {
                                new Vector2(j+offset.x, i-1+offset.y),
                                new Vector2(j+offset.x, i+1+offset.y),
                                new Vector2(j-1+offset.x, i+offset.y),
                                new Vector2(j+1+offset.x, i+offset.y)
                            };
                            

                            for (int z = 0; z < 4; z++)
                            {
                                if (points2[z].x >= 0 && points2[z].x < 7 && points2[z].y >= 0 && points2[z].y < 7)
                                {
                                    if (mainpuzzle.Map[(int)points2[z].x, (int)points2[z].y] == Status || mainpuzzle.Map[(int)points2[z].x, (int)points2[z].y] == 7)
                                    {
                                        mainpuzzle.LinkedPuzzle[Status][x].GetComponent<PuzzleObject>().Links[z].gameObject.SetActive(true);
                                        LinkObject(j, i);
                                        mainpuzzle.SetLinked(true, new Vector2((int)points2[z].x, (int)points2[z].y), Status);
                                        isConnected = true;
                                    }
                                }
                            }
                        }
                        

                        if (isConnected) {

                            // Statuses 5 and 6 also call SwitchTurn with the leader's new cell.
                            if(Status == 5 || Status == 6)
                            {
                                mainpuzzle.SwitchTurn(OriginsIndex);
                            }

                            // A successful link counts a move, refreshes the move display, saves,
                            // and then calls Win.
                            mainpuzzle.CurrentMove+=1;
                            mainpuzzle.Tutorial();
                            mainpuzzle.MoveCount.GetComponent<MoveCount>().SetCurrentMove(mainpuzzle.CurrentMove);
                            mainpuzzle.SaveStatus();
                            mainpuzzle.Win();
                            return;
                        }
                    }
                }
            }

            // No valid drop was found: the group's old cells are marked again, and TouchInput
            // eases the tile back to OriginsPos.
            mainpuzzle.Map[(int)OriginsIndex.x, (int)OriginsIndex.y] = Status;
            foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
            {
                mainpuzzle.Map[(int)objItem.GetComponent<PuzzleObject>().OriginsIndex.x, (int)objItem.GetComponent<PuzzleObject>().OriginsIndex.y] = Status;
            }

        }
        else
        {
            if (isLinked && isTurn)
            {
                mainpuzzle.ClickOnLeadObject(OriginsPos, Status, false);
            }
        }
    }
    
    /// <summary>
    /// i is the column and j the row of the target cell, the reverse of the caller's loop names.
    /// Call only after the target and every member's shifted cell are checked to be on the board.
    /// </summary>
    void LinkObject(int i,int j)
    {

        // World position of the target frame cell, which becomes the leader's new resting point.
        var newPos = mainpuzzle.FramePosition[i, j];
        // Every old cell is cleared before any new one is written, so a piece moving into a cell
        // that another piece of the group leaves stays marked.
        foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
        {
            mainpuzzle.Map[(int)objItem.GetComponent<PuzzleObject>().OriginsIndex.x, (int)objItem.GetComponent<PuzzleObject>().OriginsIndex.y] = 0;
        }
        mainpuzzle.Map[(int)OriginsIndex.x, (int)OriginsIndex.y] = 0;
        foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
        {
            var offset = objItem.GetComponent<PuzzleObject>().OriginsIndex - OriginsIndex;
            objItem.GetComponent<PuzzleObject>().OriginsIndex = new Vector2(i + offset.x, j + offset.y);
            mainpuzzle.Map[(int)objItem.GetComponent<PuzzleObject>().OriginsIndex.x, (int)objItem.GetComponent<PuzzleObject>().OriginsIndex.y] = Status;
        }
        // LeadObject holds the leader's new cell, where ClickOnLeadObject and SwitchTurn look for it.
        mainpuzzle.LeadObject[Status] = new Vector2(i, j);
        mainpuzzle.Map[i, j] = Status;

        OriginsPos = newPos;
        // Every member is shifted by the leader's jump to the frame: a leader at (1.2, 3.1)
        // snapping to (1, 3) gives dir (0.2, 0.1), and each member moves by (-0.2, -0.1). Each
        // member's OriginsPos is set to its shifted position so it rests there.
        Vector3 dir = transform.position - new Vector3(newPos.x, newPos.y, 0);
        foreach (var objItem in mainpuzzle.LinkedPuzzle[Status])
        {
            objItem.transform.position -= dir;
            objItem.GetComponent<PuzzleObject>().OriginsPos = new Vector2(objItem.transform.position.x, objItem.transform.position.y);
        }
        // Assigning the Vector2 sets z to 0.
        transform.position = OriginsPos;
        OriginsIndex = new Vector2(i, j);


        mainpuzzle.SetPuzzleActive(Status, OriginsIndex, false);

    }

    /// <summary>
    /// Returns true when Point lies within half the renderer's world bounds of the tile's centre on
    /// both axes. For example, with the centre at x = 2 and width 1, x = 2.4 passes because 2 + 0.5
    /// ≥ 2.4.
    /// </summary>
    bool Intersect(Vector2 Point)
    {
        if (((transform.position.x-(transform.GetComponent<Renderer>().bounds.size.x/2f) <= Point.x && transform.position.x >= Point.x) 
            || (transform.position.x + (transform.GetComponent<Renderer>().bounds.size.x / 2f) >= Point.x && transform.position.x <= Point.x)) &&
           ((transform.position.y - (transform.GetComponent<Renderer>().bounds.size.y / 2f) <= Point.y && transform.position.y >= Point.y)
            || (transform.position.y + (transform.GetComponent<Renderer>().bounds.size.y / 2f) >= Point.y && transform.position.y <= Point.y)))
        {
            return true;
        }

        return false;
    }

}

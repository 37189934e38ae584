/*
 * Drives one draggable piece of a 7 by 7 grid puzzle whose state lives in the BonusPuzzle two
 * levels up. Each frame an unlinked piece either follows the touch or mouse while pressed or eases
 * back to OriginsPos, and the rest of its group in LinkedPuzzle[Status] moves by the same delta;
 * sprite alpha fades up or down from the flags. Pressing clears the group's cells in Maps[index]
 * and raises its sorting order. Release lowers the order again and looks for a free frame cell
 * with a matching neighbour: a hit snaps the group there via LinkObject and runs the puzzle's
 * save, result, minimap and win calls, a miss rewrites the cleared cells. Linked pieces pass
 * presses to ClickOnLeadObject instead.
 */
using LitJson;
using UnityEngine;

public class BonusObject : MonoBehaviour
{
    /// <summary>
    /// Connector children, indexed like the neighbour arrays in OnMouseUp: 0 is (x, y-1), 1 is (x,
    /// y+1), 2 is (x-1, y), 3 is (x+1, y). The array needs four entries or a matching neighbour
    /// indexes past its end.
    /// </summary>
    public Transform[] Links;

    public Transform Blind;
    /// <summary>
    /// World point the piece eases back to when not pressed; reset on press and on snap.
    /// </summary>
    public Vector2 OriginsPos;
    /// <summary>
    /// Grid cell as (column, row) into Maps[index] and FramePosition[index], cast to int on every
    /// use.
    /// </summary>
    public Vector2 OriginsIndex;
    /// <summary>
    /// Offset added to every pointer and return position before the piece is moved.
    /// </summary>
    public Vector2 Distances;
    /// <summary>
    /// Set on press and cleared on release; this class only reads isActive, isLinked and isTurn.
    /// </summary>
    public bool isPressed = false;
    public bool isActive = false;
    public bool isLinked = false;
    public bool isTurn = false;

    /// <summary>
    /// Value written into Maps cells for this piece's group and the key into LinkedPuzzle and
    /// LeadObject; 0 in a cell means empty.
    /// </summary>
    public int Status;
    BonusPuzzle bonuspuzzle;
    /// <summary>
    /// Selects which map and frame grid of the puzzle this piece belongs to.
    /// </summary>
    public int index;

    public void Init(int status, int posX, int posY)
    {
        // Init must run before the first Update or press, since every other method reads
        // bonuspuzzle.
        bonuspuzzle = transform.parent.transform.parent.GetComponent<BonusPuzzle>();
        Status = status;
        OriginsPos = transform.position;
        OriginsIndex = new Vector2(posX, posY);

        for (int i = 0; i < Links.Length; i++)
        {
            Links[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // A linked piece no longer moves by itself but keeps fading.
        if (!isLinked)
        {
            TouchInput();
        }
        Transparency();
    }

    void TouchInput()
    {
        if (isPressed)
        {
            // Touch takes priority; with no touch the mouse position is used every frame while
            // pressed.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    // Depth of minus the camera's z puts the point on the z = 0 plane for a camera
                    // on the negative z axis facing along +z.
                    Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -Camera.main.transform.position.z));
                    pos = new Vector3(pos.x + Distances.x, pos.y + Distances.y);
                    // Dis is old minus new, so subtracting it moves each group member by the same
                    // step. Example: the piece goes from (2, 0) to (3, 1), Dis is (-1, -1), and a
                    // member at (5, 0) goes to (6, 1).
                    Vector3 Dis = transform.position - pos;

                    transform.position = pos;
                    foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
                    {
                        obj.transform.position -= Dis;
                    }
                }
            }
            else
            {
                Vector3 screenPoint = Input.mousePosition;
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, -Camera.main.transform.position.z));
                pos = new Vector3(pos.x + Distances.x, pos.y + Distances.y);
                Vector3 Dis = transform.position - pos;

                transform.position = pos;
                foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
                {
                    obj.transform.position -= Dis;
                }
            }
        }
        else
        {
            // The step grows with the remaining gap, so the return eases out and MoveTowards caps
            // it at the target. Example: gap 1 and a frame time of 0.02 give a step of 0.4.
            Vector3 pos = Vector3.MoveTowards(transform.position, OriginsPos, Time.smoothDeltaTime * 20 * Vector2.Distance(transform.position, OriginsPos));
            pos = new Vector3(pos.x + Distances.x, pos.y + Distances.y);
            Vector3 Dis = transform.position - pos;

            transform.position = pos;
            foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
            {
                // The test does not depend on obj, so the whole group follows only when this piece
                // is the group's lead cell, or none of it does.
                if (bonuspuzzle.LeadObject[Status] == OriginsIndex)
                {
                    obj.transform.position -= Dis;
                }
            }
        }
    }

    void Transparency()
    {
        // Alpha rises by 0.02 per frame until it reaches 1, for example 25 frames from 0.5, so the
        // speed depends on frame rate. GetComponentsInChildren includes this object's own
        // transform.
        if ((isLinked || isActive) && isTurn)
        {
            Transform[] sprites = this.GetComponentsInChildren<Transform>();
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].GetComponent<SpriteRenderer>() != null)
                {
                    if (sprites[i].GetComponent<SpriteRenderer>().color.a < 1)
                    {
                        Color color = sprites[i].GetComponent<SpriteRenderer>().color;
                        sprites[i].GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, color.a + 0.02f);
                    }
                }
            }
        }
        else if (!isActive)
        {
            Transform[] sprites = this.GetComponentsInChildren<Transform>();
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].GetComponent<SpriteRenderer>() != null)
                {
                    if (sprites[i].GetComponent<SpriteRenderer>().color.a > 0.5f)
                    {
                        Color color = sprites[i].GetComponent<SpriteRenderer>().color;
                        sprites[i].GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, color.a - 0.02f);
                    }
                }
            }
        }
    }



    public void OnMouseDown()
    {
        if (isActive && !isLinked && isTurn)
        {
            isPressed = true;
            // An unmatched drop eases the piece back to the point where it was picked up.
            OriginsPos = new Vector2(transform.position.x, transform.position.y);
            bonuspuzzle.SetPuzzleActive(Status, OriginsIndex, false, index);
            // Clearing the piece's cells and its group's cells lets them count as empty during the
            // drop search, so a group can shift onto cells it covered before.
            bonuspuzzle.Maps[index][(int)OriginsIndex.x, (int)OriginsIndex.y] = 0;

            Transform[] sprites = this.GetComponentsInChildren<Transform>();
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].GetComponent<SpriteRenderer>() != null)
                {
                    SpriteRenderer sp = sprites[i].GetComponent<SpriteRenderer>();
                    // The group draws above other pieces while dragged; OnMouseUp subtracts the
                    // same 10 from the same renderers, so the two must stay paired.
                    sp.sortingOrder = sp.sortingOrder + 10;
                }
            }

            foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
            {
                bonuspuzzle.Maps[index][(int)obj.GetComponent<BonusObject>().OriginsIndex.x, (int)obj.GetComponent<BonusObject>().OriginsIndex.y] = 0;

                Transform[] spriteLinks = obj.GetComponentsInChildren<Transform>();
                for (int i = 0; i < spriteLinks.Length; i++)
                {
                    if (spriteLinks[i].GetComponent<SpriteRenderer>() != null)
                    {
                        SpriteRenderer sp = spriteLinks[i].GetComponent<SpriteRenderer>();
                        sp.sortingOrder = sp.sortingOrder + 10;
                    }
                }
            }
        }
        else if (isLinked && isTurn)
        {
            // true marks a press here; the release passes false.
            bonuspuzzle.ClickOnLeadObject(OriginsPos, Status, true, index);
        }
    }

    public void OnMouseUp()
    {
        if (isActive && !isLinked && isTurn)
        {
            isPressed = false;
            if (bonuspuzzle.LinkedPuzzle[Status].Count == 0)
            {
                bonuspuzzle.SetPuzzleActive(Status, OriginsIndex, true, index);
            }

            foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
            {
                Transform[] spriteLinks = obj.GetComponentsInChildren<Transform>();
                for (int i = 0; i < spriteLinks.Length; i++)
                {
                    if (spriteLinks[i].GetComponent<SpriteRenderer>() != null)
                    {
                        SpriteRenderer sp = spriteLinks[i].GetComponent<SpriteRenderer>();
                        sp.sortingOrder = sp.sortingOrder - 10;
                    }
                }
            }

            Transform[] sprites = this.GetComponentsInChildren<Transform>();
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].GetComponent<SpriteRenderer>() != null)
                {
                    SpriteRenderer sp = sprites[i].GetComponent<SpriteRenderer>();
                    sp.sortingOrder = sp.sortingOrder - 10;
                }
            }

            // Rows i run outside, columns j inside. The first empty cell under the piece that
            // fails the offset test ends the whole drop, while a cell that fits but links nothing
            // lets the search go on.
            Vector2 Point = OriginsPos;
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    Point = bonuspuzzle.FramePosition[index][j, i];
                    if (Intersect(Point) && bonuspuzzle.Maps[index][j, i] == 0)
                    {
                        foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
                        {
                            Vector3 offset = obj.GetComponent<BonusObject>().OriginsIndex - OriginsIndex;
                            // Every linked piece must land in the grid at its same offset on an
                            // empty cell; one bad cell rejects the whole drop. For example, an
                            // offset of (1, 0) with j = 6 gives column 7 and the drop is refused.
                            // The cleared cells get Status back before the drop ends.
                            if (j + offset.x < 0 || j + offset.x >= 7 || i + offset.y < 0 || i + offset.y >= 7 || bonuspuzzle.Maps[index][(int)(j + offset.x), (int)(i + offset.y)] != 0)
                            {
                                bonuspuzzle.Maps[index][(int)OriginsIndex.x, (int)OriginsIndex.y] = Status;
                                foreach (GameObject linked in bonuspuzzle.LinkedPuzzle[Status])
                                {
                                    bonuspuzzle.Maps[index][(int)linked.GetComponent<BonusObject>().OriginsIndex.x, (int)linked.GetComponent<BonusObject>().OriginsIndex.y] = Status;
                                }
                                return;
                            }
                        }

                        bool Linked = false;
                        // Neighbours of the candidate cell, in the same order as Links. A cell
                        // holding Status or 7 counts as a match, and every match lights its
                        // connector.
                        Vector2[] Points = new Vector2[] { new Vector2(j, i - 1), new Vector2(j, i + 1), new Vector2(j - 1, i), new Vector2(j + 1, i) };
                        for (int k = 0; k < 4; k++)
                        {
                            if (Points[k].x >= 0 && Points[k].x < 7 && Points[k].y >= 0 && Points[k].y < 7)
                            {
                                if (bonuspuzzle.Maps[index][(int)Points[k].x, (int)Points[k].y] == Status || bonuspuzzle.Maps[index][(int)Points[k].x, (int)Points[k].y] == 7)
                                {
                                    Links[k].gameObject.SetActive(true);
                                    // LinkObject takes column then row, although its parameters
                                    // are named i and j.
                                    LinkObject(j, i);
                                    bonuspuzzle.SetLinked(true, new Vector2((int)Points[k].x, (int)Points[k].y), Status, index);
                                    Linked = true;
                                }
                            }
                        }

                        // The same neighbour test runs for each group member at its offset from
                        // the candidate cell, lighting that member's connector but still snapping
                        // the group by this piece's cell.
                        for (int l = 0; l < bonuspuzzle.LinkedPuzzle[Status].Count; l++)
                        {
                            Vector3 offset = bonuspuzzle.LinkedPuzzle[Status][l].GetComponent<BonusObject>().OriginsIndex - OriginsIndex;
                            Vector2[] OPoints = new Vector2[] { new Vector2(j + offset.x, i - 1 + offset.y), new Vector2(j + offset.x, i + 1 + offset.y), new Vector2(j - 1 + offset.x, i + offset.y), new Vector2(j + 1 + offset.x, i + offset.y) };
                            for (int k = 0; k < 4; k++)
                            {
                                if (OPoints[k].x >= 0 && OPoints[k].x < 7 && OPoints[k].y >= 0 && OPoints[k].y < 7)
                                {
                                    if (bonuspuzzle.Maps[index][(int)OPoints[k].x, (int)OPoints[k].y] == Status || bonuspuzzle.Maps[index][(int)OPoints[k].x, (int)OPoints[k].y] == 7)
                                    {
                                        bonuspuzzle.LinkedPuzzle[Status][l].GetComponent<BonusObject>().Links[k].gameObject.SetActive(true);
                                        LinkObject(j, i);
                                        bonuspuzzle.SetLinked(true, new Vector2((int)OPoints[k].x, (int)OPoints[k].y), Status, index);
                                        Linked = true;
                                    }
                                }
                            }
                        }

                        // These four calls run once per drop, however many neighbours matched.
                        if (Linked)
                        {
                            bonuspuzzle.SaveStatus();
                            bonuspuzzle.SetResult();
                            bonuspuzzle.ResetMiniMap();
                            bonuspuzzle.Win();
                            return;
                        }
                    }
                }
            }

            // No cell accepted the drop, so the cleared cells are written back; the piece then
            // eases back to OriginsPos.
            bonuspuzzle.Maps[index][(int)OriginsIndex.x, (int)OriginsIndex.y] = Status;
            foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
            {
                bonuspuzzle.Maps[index][(int)obj.GetComponent<BonusObject>().OriginsIndex.x, (int)obj.GetComponent<BonusObject>().OriginsIndex.y] = Status;
            }
        }
        else if (isLinked && isTurn)
        {
            bonuspuzzle.ClickOnLeadObject(OriginsPos, Status, false, index);
        }
    }

    /// <summary>
    /// Moves the group so this piece sits on column i, row j, keeping each member's grid offset and
    /// rewriting both Maps and world positions.
    /// </summary>
    void LinkObject(int i, int j)
    {
        Vector2 Origins = bonuspuzzle.FramePosition[index][i, j];

        // Every old cell is cleared before any new one is written, so a piece moving into a cell
        // another member just left ends up marked.
        foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
        {
            bonuspuzzle.Maps[index][(int)obj.GetComponent<BonusObject>().OriginsIndex.x, (int)obj.GetComponent<BonusObject>().OriginsIndex.y] = 0;
        }
        bonuspuzzle.Maps[index][(int)OriginsIndex.x, (int)OriginsIndex.y] = 0;
        foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
        {
            // Offsets use the old OriginsIndex, which is replaced only at the end of the method,
            // so every member keeps the same anchor.
            Vector3 offset = obj.GetComponent<BonusObject>().OriginsIndex - OriginsIndex;
            obj.GetComponent<BonusObject>().OriginsIndex = new Vector2(i + offset.x, j + offset.y);
            bonuspuzzle.Maps[index][(int)obj.GetComponent<BonusObject>().OriginsIndex.x, (int)obj.GetComponent<BonusObject>().OriginsIndex.y] = Status;
        }

        // LeadObject records this piece's index after the move.
        bonuspuzzle.LeadObject[Status] = new Vector2(i, j);
        bonuspuzzle.Maps[index][i, j] = Status;
        OriginsPos = Origins;

        // Moving every member by this piece's distance from the cell's frame point snaps the group
        // with one shared world step.
        Vector3 CenterDis = transform.position - new Vector3(Origins.x, Origins.y, 0);

        foreach (GameObject obj in bonuspuzzle.LinkedPuzzle[Status])
        {
            obj.transform.position -= CenterDis;
            // The new position becomes the member's return point, so the member does not ease back
            // to its old spot.
            obj.GetComponent<BonusObject>().OriginsPos = new Vector2(obj.transform.position.x, obj.transform.position.y);
        }
        transform.position = OriginsPos;

        OriginsIndex = new Vector2(i, j);
        // The puzzle is told about the piece's new cell only after OriginsIndex is updated.
        bonuspuzzle.SetPuzzleActive(Status, OriginsIndex, false, index);
    }

    /// <summary>
    /// True when Point is within half the renderer's bounds size of the transform position on both
    /// axes, edges included. Example: a 1 by 1 piece at (0, 0) covers points from -0.5 to 0.5; the
    /// test measures from the transform position, not the bounds centre.
    /// </summary>
    bool Intersect(Vector2 Point)
    {
        if ((transform.position.x - transform.GetComponent<Renderer>().bounds.size.x / 2 <= Point.x && transform.position.x >= Point.x) ||
                    (transform.position.x + transform.GetComponent<Renderer>().bounds.size.x / 2 >= Point.x && transform.position.x <= Point.x))
        {
            if ((transform.position.y - transform.GetComponent<Renderer>().bounds.size.y / 2 <= Point.y && transform.position.y >= Point.y) ||
                (transform.position.y + transform.GetComponent<Renderer>().bounds.size.y / 2 >= Point.y && transform.position.y <= Point.y))
            {
                return true;
            }
        }

        return false;
    }
}

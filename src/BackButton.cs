/*
 * Keeps an undo history of puzzle board snapshots and asks the parent MainPuzzle to undo when
 * clicked. AddNewStatus copies every grid into a new LastStatus appended to StatusList, and
 * RemoveStatus drops the newest one. Init must run first, or StatusList is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackButton : MonoBehaviour
{
    public List<LastStatus> StatusList;

    public void Init()
    {
        StatusList = new List<LastStatus>();
    }

	public void AddNewStatus(int[,] map, Vector2[,] pos, Vector2[,] Index, bool[,] isActive, bool[,] isLinked, bool[,] isTurn, bool[,] up, bool[,] down, bool[,] left, bool[,] right, Vector2[] LeadObject, int current, int[,] PuzzleType)
    {
        LastStatus lastStatus = new LastStatus();

        // Only the 7 by 7 area is copied, so each source grid needs at least that size. Values go
        // into arrays owned by the snapshot, so later edits to the live board leave it unchanged.
        for (int j = 0; j < 7; j++)
        {
            for (int i = 0; i < 7; i++)
            {
                lastStatus.Map[i, j] = map[i, j];
                lastStatus.isActive[i, j] = isActive[i, j];
                lastStatus.isLink[i, j] = isLinked[i, j];
                lastStatus.isTurn[i, j] = isTurn[i, j];
                lastStatus.Position[i, j] = pos[i, j];
                lastStatus.Index[i, j] = Index[i, j];
                lastStatus.UpLink[i, j] = up[i, j];
                lastStatus.DownLink[i, j] = down[i, j];
                lastStatus.LeftLink[i, j] = left[i, j];
                lastStatus.RightLink[i, j] = right[i, j];
                lastStatus.PuzzleType[i, j] = PuzzleType[i, j];
            }
        }

        // LeadObject may be shorter than 13 entries but not longer, or this copy throws.
        for (int i = 0; i < LeadObject.Length; i++)
        {
            lastStatus.LeadObject[i] = LeadObject[i];
        }

        lastStatus.currentMove = current;

        StatusList.Add(lastStatus);
    }

    public void RemoveStatus()
    {
        // Each snapshot is a distinct instance matched by reference, so this removes the last
        // entry. On an empty list the index is -1 and the call throws.
        StatusList.Remove(StatusList[StatusList.Count - 1]);
    }

    void OnMouseDown()
    {
        // Needs a collider on this object and a MainPuzzle on its parent.
        transform.parent.GetComponent<MainPuzzle>().Undo();
    }

    public class LastStatus
    {
        public int[,] Map;
        public Vector2[,] Position;
        public Vector2[,] Index;
        public bool[,] isActive;
        public bool[,] isLink;
        public bool[,] isTurn;
        public bool[,] LeftLink;
        public bool[,] RightLink;
        public bool[,] UpLink;
        public bool[,] DownLink;
        public Vector2[] LeadObject;
        public int[,] PuzzleType;
        public int currentMove;

        public LastStatus()
        {
            Map = new int[7, 7];
            isLink = new bool[7, 7];
            isActive = new bool[7, 7];
            isTurn = new bool[7, 7];
            Position = new Vector2[7, 7];
            Index = new Vector2[7,7];
            LeadObject = new Vector2[13];
            LeftLink = new bool[7, 7];
            RightLink = new bool[7, 7];
            UpLink = new bool[7, 7];
            DownLink = new bool[7, 7];
            PuzzleType = new int[7, 7];
        }
    }
}

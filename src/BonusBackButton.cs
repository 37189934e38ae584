/*
 * Keeps a separate undo history of board snapshots for each of several bonus puzzles, chosen by
 * index, and asks the parent BonusPuzzle to undo when clicked. Init(length) must run before the
 * other methods and creates one empty list per index. AddNewStatus and RemoveStatus then push onto
 * or pop from the list at that index.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusBackButton : MonoBehaviour
{
    public List<LastStatus>[] StatusList;

    public void Init(int length)
    {
        StatusList = new List<LastStatus>[length];

        // Each slot gets its own list, so histories never mix. Index must be from 0 to length
        // minus 1.
        for (int z = 0; z < length; z++)
        {
            StatusList[z] = new List<LastStatus>();
        }
    }

    public void AddNewStatus(int[,] map, Vector2[,] pos, Vector2[,] Index, bool[,] isActive, bool[,] isLinked, bool[,] isTurn, bool[,] up, bool[,] down, bool[,] left, bool[,] right, Vector2[] LeadObject, int current, int[,] PuzzleType, int index)
    {
        LastStatus lastStatus = new LastStatus();

        // As in BackButton, the grids need at least 7 by 7 cells and LeadObject at most 13
        // entries, and the snapshot owns its copied arrays.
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

        for (int i = 0; i < LeadObject.Length; i++)
        {
            lastStatus.LeadObject[i] = LeadObject[i];
        }

        lastStatus.currentMove = current;

        StatusList[index].Add(lastStatus);
    }

    public void RemoveStatus(int index)
    {
        // Removes the newest snapshot for that index. An empty history throws, because the
        // position becomes -1.
        StatusList[index].Remove(StatusList[index][StatusList[index].Count - 1]);
    }

    void OnMouseDown()
    {
        // Needs a collider on this object and a BonusPuzzle on its parent.
        transform.parent.GetComponent<BonusPuzzle>().Undo();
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
            Index = new Vector2[7, 7];
            LeadObject = new Vector2[13];
            LeftLink = new bool[7, 7];
            RightLink = new bool[7, 7];
            UpLink = new bool[7, 7];
            DownLink = new bool[7, 7];
            PuzzleType = new int[7, 7];
        }
    }
}

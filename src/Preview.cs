/*
 * Builds a 7 by 7 grid of sprite cells under this object and colours it as a preview of a stage's
 * map. Awake creates the cells and shows stage "01". DisplayPuzzle either blanks the grid and
 * shows Unknown for a locked stage, or loads the map text and colours each cell by its value.
 */
using UnityEngine;
using LitJson;

public class Preview : MonoBehaviour {

    public Transform Unknown;
    public Sprite Sprite;
    public Color[] PreviewColors;

    public GameObject[,] PreviewPuzzle;
    /// <summary>
    /// Indexed [Column, Row], matching PreviewPuzzle.
    /// </summary>
    public int[,] Map;

    void Awake() { 
        Initialize();
        DisplayPuzzle("01", true);
    }

    void Initialize() {
        PreviewPuzzle = new GameObject[7, 7];

        for (int Row = 0; Row < 7; Row++)
        {
            for (int Column = 0; Column < 7; Column++)
            {

                PreviewPuzzle[Column, Row] = new GameObject();
                PreviewPuzzle[Column, Row].name = "[" + Column + "," + Row + "]";
                PreviewPuzzle[Column, Row].transform.parent = this.transform;
                // Cells are 0.2 apart: [0,0] sits at (-0.6, 0.8) and [6,6] at (0.6, -0.4).
                PreviewPuzzle[Column, Row].transform.localPosition = new Vector2(-6 + (Column * 2), 8 - (Row * 2)) * 0.1f;
                PreviewPuzzle[Column, Row].AddComponent<SpriteRenderer>();
                PreviewPuzzle[Column, Row].GetComponent<SpriteRenderer>().sortingLayerName = "PuzzleFrame";
                PreviewPuzzle[Column, Row].GetComponent<SpriteRenderer>().sortingOrder = 11;
                PreviewPuzzle[Column, Row].GetComponent<SpriteRenderer>().sprite = Sprite;
                // The initial colours use Column + 1, so PreviewColors needs at least eight
                // entries.
                PreviewPuzzle[Column, Row].GetComponent<SpriteRenderer>().color = PreviewColors[Column + 1];
            }
        }
    }

    public void LoadMap(string Stage)
    {
        // The text must hold seven lines of seven space-separated integers; int.Parse throws on a
        // short or non-numeric row.
        string[] loadMap = Resources.Load<TextAsset>("TextAsset/" + Stage).text.Split('\n');
        if (Stage.Contains("B"))
        {
            // Bonus stages keep only the text before the first '/' as their map.
            loadMap = Resources.Load<TextAsset>("TextAsset/" + Stage).text.Split('/');
            loadMap = loadMap[0].Split('\n');
        }
        Map = new int[7, 7];
        for (int Row = 0; Row < 7; Row++)
        {
            for (int Column = 0; Column < 7; Column++)
            {
                Map[Column, Row] = int.Parse(loadMap[Row].Split(' ')[Column]);
            }
        }
    }

    public void DisplayPuzzle(string Stage, bool isUnlocked)
    {
        if (!isUnlocked)
        {
            for (int Row = 0; Row < 7; Row++)
            {
                for (int Column = 0; Column < 7; Column++)
                {
                    PreviewPuzzle[Column, Row].GetComponent<SpriteRenderer>().sprite = null;
                }
            }
            Unknown.gameObject.SetActive(true);
            return;
        }
        LoadMap(Stage);
        Unknown.gameObject.SetActive(false);
        for (int Row = 0; Row < 7; Row++)
        {
            for (int Column = 0; Column < 7; Column++)
            {
                // A value of zero or more indexes PreviewColors; a negative value leaves the cell
                // empty.
                if (Map[Column, Row] >= 0)
                {
                    PreviewPuzzle[Column, Row].GetComponent<SpriteRenderer>().sprite = Sprite;
                    PreviewPuzzle[Column, Row].GetComponent<SpriteRenderer>().color = PreviewColors[Map[Column, Row]];
                }
                else
                {
                    PreviewPuzzle[Column, Row].GetComponent<SpriteRenderer>().sprite = null;
                }
            }
        }
    }
}

/*
 * Draws text from sprites: each character becomes a child object whose SpriteRenderer gets the
 * sprite named after it from Resources "Fonts/<FontImage name>". DisplayText first clears earlier
 * letters, then measures each space-separated word and wraps rows at spaces when the next word
 * would pass the given length. Finally it places letters row by row, either left-aligned or
 * centred. Awake follows the same path with the inspector values when DisplayOnLoad is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class FontSprites : MonoBehaviour {

    public string Text;              //Saisie du texte à afficher
    private Sprite[] TextFont;
    public Texture2D FontImage;     //Lettres utilisées
    public Vector2 TextPosition;    //Position du texte
    public Color32 TextColor;
    /// <summary>
    /// Maximum row width, compared with renderer bounds widths when wrapping and centring.
    /// </summary>
    public float TextLength = 100;  //Longueurs du texte
    /// <summary>
    /// Gap after each letter, multiplied by Scale; rows are spaced by five such gaps.
    /// </summary>
    public float Space = .1f;
    public float Scale = 1;
    public bool isUpperCase;
    public bool isLowerCase;
    public bool DisplayOnLoad = true;
    public bool isCenterAlignment;
    private float transparent = 0;

    // Use this for initialization
    void Awake () {

        //Loading all elements

        TextFont = Resources.LoadAll<Sprite>("Fonts/" + FontImage.name);

        if (DisplayOnLoad)
        {
            DisplayText(Text, TextPosition.x, TextPosition.y, TextLength);
        }
    }

    public void DrawText(string Text)
    {
        DisplayText(Text, TextPosition.x, TextPosition.y, TextLength);
    }

    public void DisplayText(string text, float StartX, float StartY, float Length)
    {
        /* Loading the font folder */

        TextFont = Resources.LoadAll<Sprite>("Fonts/" + FontImage.name);

        // Calculate bounds
        if (isUpperCase)
            text = text.ToUpper();
        else if (isLowerCase)
            text = text.ToLower();

        float x = 0;
        float y = 0;

        Transform[] ChildrenTexts = GetComponentsInChildren<Transform>();

        for (int k = 0; k < ChildrenTexts.Length; k++) //Destroy all existing letter sprites before the new text comes up
        {
            // GetComponentsInChildren also returns this object's own Transform, and the name check
            // keeps it; a child that happens to share this object's name is kept as well.
            if (ChildrenTexts[k].gameObject.name.Equals(this.name) == false)
                Object.Destroy(ChildrenTexts[k].gameObject);
        }

        char[] textChar = text.ToCharArray();
        GameObject[] charSprites = new GameObject[textChar.Length];

        for (int i = 0; i < charSprites.Length; i++)
        {
            charSprites[i] = new GameObject();
            charSprites[i].transform.parent = this.transform;
            charSprites[i].transform.localScale = Vector3.one * Scale;
            charSprites[i].name = textChar[i].ToString();
            charSprites[i].AddComponent<SpriteRenderer>();

            // Sprites are matched by name, so when several match, the last one wins, and a
            // character with no matching sprite keeps a renderer with no sprite.
            foreach (Sprite letter in TextFont)
            {
                if (letter.name == textChar[i].ToString())
                {
                    charSprites[i].GetComponent<SpriteRenderer>().sprite = letter;
                }
            }

            charSprites[i].GetComponent<SpriteRenderer>().color = TextColor;
            charSprites[i].GetComponent<SpriteRenderer>().sortingLayerName = "UIText";
        }

        // Split gives one entry more than the number of spaces, which matches wordNumber going up
        // once per space; two spaces in a row give an empty word.
        float[] words = new float[text.Split(' ').Length];
        int wordNumber = 0;
        for (int i = 0; i < charSprites.Length; i++)
        {
            if (textChar[i] != ' ')
                words[wordNumber] += (charSprites[i].GetComponent<Renderer>().bounds.size.x + Space * Scale);
            else
            {
                wordNumber++;
            }
        }

        for (int i = 0; i < words.Length; i++)
        {
            // Removes the trailing gap: with Space .1, Scale 1 and two letters 0.5 wide, the word
            // is 0.6 + 0.6 - 0.1 = 1.1.
            words[i] -= Space * Scale;
        }

        float tempRowSize = 0; //[EN] Det the length of the first row | [FR] Détermine la longeur de la première ligne
        wordNumber = 0;
        List<float> rowSize = new List<float>();
        List<string> rowStrings = new List<string>();
        string rowWord = string.Empty;

        bool rowStart = true;
        for (int i = 0; i < charSprites.Length; i++)
        {
            // The first letter of a row adds no leading gap.
            if (rowStart == true)
            {
                tempRowSize += charSprites[i].GetComponent<Renderer>().bounds.size.x;
                rowStart = false;
            }
            else
            {
                tempRowSize += (charSprites[i].GetComponent<Renderer>().bounds.size.x + Space * Scale);
            }

            rowWord += charSprites[i].name;

            if (charSprites[i].name == " ") //Si le caractère est un espace
            {
                wordNumber++;

                // wordNumber now points at the word after this space; when that word would not
                // fit, the row is closed with the space still at its end.
                if (tempRowSize + words[wordNumber] > Length)
                {

                    rowSize.Add(tempRowSize);
                    rowStrings.Add(rowWord);

                    rowWord = string.Empty;

                    tempRowSize = 0;
                    rowStart = true;
                }
            }
        }

        // The last row is never closed inside the loop, so there is always one more row than there
        // are breaks.
        rowSize.Add(tempRowSize);                  //[EN] Add the size of the row to the list //[FR] Ajoute la taille de la ligne à la liste
        rowStrings.Add(rowWord);

        float[] centers = new float[rowSize.Count];
        for (int i = 0; i < centers.Length; i++)
        {
            // Half the free width: Length 100 and a row 60 wide give an offset of 20.
            centers[i] = (Length - rowSize[i]) / 2;
        }

        if (isCenterAlignment)
            x = (StartX + (centers[0]));
        else
            x = StartX;

        y = StartY;
        int rowCount = 0;
        int Match = 0;
        
        for (int i = 0; i < charSprites.Length; i++)
        {
            // Rows are split again by character count, so rowStrings must hold every character
            // in order, spaces included.
            if (rowStrings[rowCount].Length == Match)
            {
                rowCount++;
                Match = 0;
                
                if (isCenterAlignment)
                    x = (StartX + centers[rowCount]);
                else
                    x = StartX;

                // Moves down by this letter's height plus five scaled gaps.
                y -= charSprites[i].GetComponent<Renderer>().bounds.size.y + Space * Scale * 5;
            }

            // Adding half the width before and half after places each letter at its centre;
            // subtracting half the height puts the row's top at y.
            x += charSprites[i].GetComponent<Renderer>().bounds.size.x / 2;
            charSprites[i].transform.position = new Vector3(x, y - charSprites[i].GetComponent<Renderer>().bounds.size.y / 2, 0);
            x += charSprites[i].GetComponent<Renderer>().bounds.size.x / 2 + Space * Scale;
            Match++;
        }
    }
}

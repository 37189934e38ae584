/*
 * Shows three move counts as pairs of digit sprites and animates a sign for a perfect result.
 * SetMoveCount resets the row positions, hides the sign and clears isPerfect, then fills the
 * current, best and perfect slots. Each setter picks from Numbers the sprite whose name equals a
 * digit character. Update acts only while isPerfect is true: it slides the best and perfect rows
 * to one height, grows the sign, then sends it along a curve set by Speed.
 */
using UnityEngine;

public class MoveCount : MonoBehaviour {
    public string CurrentMoveCount;
    public Transform CurrentMove01;
    public Transform CurrentMove02;
    public string BestMoveCount;
    public Transform BestMove01;
    public Transform BestMove02;
    public string PerfectMoveCount;
    public Transform PerfectMove01;
    public Transform PerfectMove02;
    public Transform PerfectSign;
    /// <summary>
    /// Each digit sprite must be named by its character, such as "7"; SetBestMove also reads index
    /// 10 directly.
    /// </summary>
    public Sprite[] Numbers;
    public bool isPerfect;
    private float Speed;

    public void SetMoveCount(int current, int best, int perfect)
    {
        BestMove01.parent.localPosition = new Vector2(0, 13.5f);
        PerfectMove01.parent.localPosition = new Vector2(0, 12.5f);
        PerfectSign.localScale = Vector3.zero;
        isPerfect = false;
        // Starting at -2, the sign first moves down and then rises as Update raises Speed towards
        // 2.
        Speed = -2;
        SetCurrentMove(current);
        SetBestMove(best);
        SetPerfectMove(perfect);
    }

    /// <summary>
    /// Only the first two characters are used, so 100 or more shows two digits. One digit goes in
    /// the second slot with the first cleared: 7 shows blank then "7", while 23 shows "2" then "3".
    /// </summary>
    public void SetCurrentMove(int current)
    {
        CurrentMoveCount = current.ToString();
        char[] Digits = CurrentMoveCount.ToCharArray();
        foreach (Sprite num in Numbers)
        {
            
            if (Digits.Length == 1)
            {             
                if (num.name == Digits[0].ToString())
                {
                    CurrentMove01.GetComponent<SpriteRenderer>().sprite = null;
                    CurrentMove02.GetComponent<SpriteRenderer>().sprite = num;
                }
            }
            else
            {
                if (num.name == Digits[0].ToString())
                {
                    CurrentMove01.GetComponent<SpriteRenderer>().sprite = num;
                }
                if (num.name == Digits[1].ToString())
                {
                    CurrentMove02.GetComponent<SpriteRenderer>().sprite = num;
                }
            }
        } 
    }

    public void SetBestMove(int best)
    {
        // Zero shows the sprite at index 10 in the first slot instead of a digit.
        if (best == 0) {
            BestMove01.GetComponent<SpriteRenderer>().sprite = Numbers[10];
            BestMove02.GetComponent<SpriteRenderer>().sprite = null;
            return;
        }
        BestMoveCount = best.ToString();
        char[] Digits = BestMoveCount.ToCharArray();
        foreach (Sprite num in Numbers)
        {

            // Here a single digit fills the first slot and clears the second.
            if (Digits.Length == 1)
            {
                if (num.name == Digits[0].ToString())
                {
                    BestMove01.GetComponent<SpriteRenderer>().sprite = num;
                    BestMove02.GetComponent<SpriteRenderer>().sprite = null;
                }
            }
            else
            {
                if (num.name == Digits[0].ToString())
                {
                    BestMove01.GetComponent<SpriteRenderer>().sprite = num;
                }
                if (num.name == Digits[1].ToString())
                {
                    BestMove02.GetComponent<SpriteRenderer>().sprite = num;
                }
            }
        } 
    }

    public void SetPerfectMove(int perfect)
    {
        PerfectMoveCount = perfect.ToString();
        char[] Digits = PerfectMoveCount.ToCharArray();
        foreach (Sprite num in Numbers)
        {

            if (Digits.Length == 1)
            {
                if (num.name == Digits[0].ToString())
                {
                    PerfectMove01.GetComponent<SpriteRenderer>().sprite = num;
                    PerfectMove02.GetComponent<SpriteRenderer>().sprite = null;
                    // With one digit the sign sits above the first slot at world height 13.
                    PerfectSign.transform.position = new Vector2(PerfectMove01.transform.position.x, 13);
                }
            }
            else
            {
                if (num.name == Digits[0].ToString())
                {
                    PerfectMove01.GetComponent<SpriteRenderer>().sprite = num;
                }
                if (num.name == Digits[1].ToString())
                {
                    PerfectMove02.GetComponent<SpriteRenderer>().sprite = num;
                }
                // With two digits the sign is centred between both slots; each loop pass gives the
                // same point.
                PerfectSign.transform.position = new Vector2(PerfectMove01.transform.position.x/2 + PerfectMove02.transform.position.x/2, 13);
            }
        } 
    }

    void Update()
    {
        if (isPerfect) {
            if (PerfectSign.localScale.x < 1.5f)
            {
                // The rows start 0.5 above and 0.5 below 13, and MoveTowards moves each at most
                // one unit per second, so both land exactly on 13 after about half a second;
                // checking one row is enough.
                if (BestMove01.parent.localPosition.y != 13)
                {
                    BestMove01.parent.localPosition = Vector2.MoveTowards(BestMove01.parent.localPosition,
                            new Vector2(0, 13), Time.deltaTime);
                    PerfectMove01.parent.localPosition = Vector2.MoveTowards(PerfectMove01.parent.localPosition,
                        new Vector2(0, 13), Time.deltaTime);
                }
                else
                {
                    PerfectSign.gameObject.SetActive(true);
                    // Growing by 0.02 per frame from the zero scale set in SetMoveCount, the sign
                    // reaches 1.5 after about 75 frames.
                    PerfectSign.localScale += Vector3.one * 0.02f;
                }
            }
            else {
                
                PerfectSign.Translate(Vector2.up * Time.deltaTime * Speed);
                // The sideways rate falls as Speed rises, 1.5 at -2, 1 at 0 and 0.5 at 2, so the
                // sign drifts right while turning from falling to rising.
                PerfectSign.Translate(Vector2.right * Time.deltaTime * (1 - Speed / 4));
                

                // At 0.2 per frame Speed climbs from -2 to about 2 in roughly 20 frames, then
                // holds.
                if(Speed < 2)
                {
                    Speed += 0.2f;
                }
            }
        }
    }
}

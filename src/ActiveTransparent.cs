/*
 * Fades every SpriteRenderer on this object and its active children in from fully transparent,
 * each time the object is enabled.
 */
using UnityEngine;

public class ActiveTransparent : MonoBehaviour
{
    bool isEnable = false;

    void Update ()
    {
        if (isEnable == true)
        {
            Transform[] childs = GetComponentsInChildren<Transform>();

            for (int i = 0; i < childs.Length; i++)
            {
                if (childs[i].GetComponent<SpriteRenderer>() != null)
                {
                    // Alpha rises by 0.02 per frame until it is no longer below 1, so a fade from
                    // 0 takes about 50 frames and depends on frame rate, not elapsed time.
                    if (childs[i].GetComponent<SpriteRenderer>().color.a < 1)
                    {
                        Color tempColor = childs[i].GetComponent<SpriteRenderer>().color;

                        childs[i].GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, tempColor.a + 0.02f);
                    }
                }
            }
        }
    }

    void OnDisable()
    {
        isEnable = false;
    }

    void OnEnable ()
    {
        // On enable, alpha is reset to 0 while RGB is kept, then the flag is set so Update starts
        // raising it.
        Transform[] childs = GetComponentsInChildren<Transform>();

        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i].GetComponent<SpriteRenderer>() != null)
            {
                Color tempColor = childs[i].GetComponent<SpriteRenderer>().color;

                childs[i].GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0);
            }

        }

        isEnable = true;
    }
}

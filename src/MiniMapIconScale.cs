/*
 * Shrinks the icon to 30% of its scale at start; Ascale and Sscale switch the x scale between 10
 * or 20 and 50 or 100, using factors 5 and 0.2.
 */
using UnityEngine;

public class MiniMapIconScale : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.localScale *= 0.3f;
    }
    void Ascale() {
        if (transform.localScale.x == 20||transform.localScale.x == 10) {
            transform.localScale *= 5f;
        }
    }
    void Sscale()
    {
        if (transform.localScale.x == 100 || transform.localScale.x == 50)
        {
            transform.localScale *= 0.2f;
        }
    }
}

using UnityEngine;
using LitJson;
public class CarNbCtr : MonoBehaviour
{
    public TextMesh[] noText;
    // Start is called before the first frame update
    void Start()
    {
        // The integer Range excludes the max, giving 10000..99998. Every text shows the same
        // number.
        int p = Random.Range(10000, 99999);
        for (int i = 0; i < noText.Length; i++)
        {
            noText[i].text =  p.ToString();
        }
        
    }
}

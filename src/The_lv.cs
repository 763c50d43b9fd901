using UnityEngine;
using UnityEngine.UI;
public class The_lv : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Needs a Text on this object. It shows the version on Start.
        this.GetComponent<Text>().text = "当前版本" + GameTempDate.GM_version;
    }
}

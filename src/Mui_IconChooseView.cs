/*
 * Fills the icon picker with company or player sprites and highlights the stored choice. On each
 * enable it reads MainUICtr.Instance.cIconType: 1 selects CmpImg and the company prompt, and any
 * other value selects PeopleImg and the player prompt. ResetIcon fits the children of Content to
 * the sprite array, and ChangeChoose tints the frame at the given index. Other scripts reach the
 * picker through Instance, which is set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mui_IconChooseView : MonoBehaviour
{
    public static Mui_IconChooseView Instance;
    public Text infotext;
    public Transform Content;
    Sprite[] timgs;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }
    private void OnEnable()
    {
        if (MainUICtr.Instance.cIconType == 1)
        {
            ResetIcon(MainUICtr.Instance.CmpImg);
            infotext.text = "选择公司头像";
        }
        else
        {
            ResetIcon(MainUICtr.Instance.PeopleImg);
            infotext.text =  "选择玩家头像";
        }
        // twoIconsImgs holds one stored choice per icon type, so cIconType 1 reads index 0 and
        // cIconType 2 reads index 1.
        ChangeChoose(MainUICtr.Instance.twoIconsImgs[MainUICtr.Instance.cIconType - 1]);
    }
    void ResetIcon(Sprite[] imgs)
    {
        Content.GetChild(0).GetChild(0).GetComponent<Image>().sprite = imgs[0];
        for (int i = 1; i < imgs.Length; i++)
        {
           
            if (Content.childCount>i)
            {
                Content.GetChild(i).GetChild(0).GetComponent<Image>().sprite = imgs[i];
            }
            else {
                // Child 0 is the template. Each clone copies its layout and then gets its own
                // sprite.
                Transform iconitem = GameObject.Instantiate<Transform>(Content.GetChild(0));
                iconitem.parent = Content;
                iconitem.name = "Icon_" + i.ToString();
                iconitem.transform.localScale = Vector3.one;
                iconitem.GetChild(0).GetComponent<Image>().sprite = imgs[i];
            }
            Content.GetChild(i).gameObject.SetActive(true);
        }
        // Children beyond the sprite count are hidden, not destroyed, so a later call with more
        // sprites reuses them. For example, 8 children and 5 sprites hide children 5 to 7.
        for (int i = imgs.Length; i < Content.childCount; i++)
        {
            Content.GetChild(i).gameObject.SetActive(false);
        }
    }
    public void ChangeChoose(int _tnum)
    { 
        for (int i = 0; i < Content.childCount; i++)
        {
          
            // The tint goes on each child's own Image, which is the frame. The icon sprite sits on
            // that child's first child.
            if (i == _tnum)
            {
                Content.GetChild(i).GetComponent<Image>().color = Color.yellow;
            }
            else {
                Content.GetChild(i).GetComponent<Image>().color = Color.black;
            }
               
        }
    }
}

/*
 * Shows the car's three condition percentages as scrollbar fills and text labels. It also shows a
 * full-repair button that displays either the item count or a fallback child. Clicking the button
 * restores all three values to 100. It spends one repair item if there is one, otherwise it does
 * so after a rewarded video. It then refreshes the UI and tells Game_Manager.
 */
using UnityEngine;
using UnityEngine.UI;
public class startInfoUpdate : MonoBehaviour
{
    public static startInfoUpdate Instance;
    public Transform realinfobtn;

    public Transform cartinfo;
    private float[] initAtts = new float[3];

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        UpdateBtn();
        for (int i = 0; i < 3; i++)
        {
            initAtts[i] = GameTempDate.tInfopercentage[i];
        }
    }
    void UpdateBtn()
    {
        UpdateBtn2();
        for (int i = 0; i < 3; i++)
        {
            // Percentages from 0 to 100 map to a scrollbar size from 0 to 1. For example, 75 gives
            // 0.75.
            cartinfo.GetChild(i).GetChild(1).GetComponent<Scrollbar>().size = GameTempDate.tInfopercentage[i] * 0.01f;
            cartinfo.GetChild(i).GetChild(2).GetComponent<Text>().text = GameTempDate.tInfopercentage[i] + "%";
        }
    }

    public void UpdateBtn2()
    {
        // Both children are hidden first and then exactly one is shown. Child 0 shows the item
        // count when at least one item is owned; otherwise child 1 is shown.
        realinfobtn.transform.GetChild(0).gameObject.SetActive(false);
        realinfobtn.transform.GetChild(1).gameObject.SetActive(false);
        if (GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FULLREPAIR] > 0)
        {
            realinfobtn.transform.GetChild(0).gameObject.SetActive(true);
            realinfobtn.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FULLREPAIR];
        }
        else
        {
            realinfobtn.transform.GetChild(1).gameObject.SetActive(true);
        }
    }


    public void click()
    {
        var isMax = isMaxState();
        Debug.Log("isMax:"+isMax);
        // When all three values are already 100, a toast is shown and no item or video is used.
        if (isMax)
        {
            GameTempDate.ShowToast("车辆状态完好，无需使用该物品");
            return;
        }
        
        if (GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FULLREPAIR]>0)
        {
            // The count is decremented before UpdateBtn, so the button shows the new count.
            GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FULLREPAIR]--;
            UpdateBtn();
            resetInfo();
        }
        else
        {
            // With no items, the reset runs only inside the callback given to showVideoAd.
            TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.JRYXId, () =>
            {
                resetInfo();
            });
        }
    }

    bool isMaxState()
    {
        for (int i = 0; i < 3; i++)
        {
            // The comparison is exact, so any value other than 100 counts as damaged.
            if (GameTempDate.tInfopercentage[i] !=100)
            {
                return false;
            }
        }
        return true;
    }

    public void resetInfo()
    {
        for (int i = 0; i < 3; i++)
        {
            GameTempDate.tInfopercentage[i] = 100;
        }
        UpdateBtn();
        // Runs after the stored values and the UI have been reset.
        Game_Manager.Instance.ResetTinfo();
        GameTempDate.ShowToast("车辆状态已完全恢复");
    }
}

/*
 * Shows how many of each prop the player owns and sells props for diamonds. ResetPanel writes each
 * count into its row; it runs on enable and on every UpdateCoin event, and that listener is added
 * in Start and removed in OnDestroy. ClickBottom decodes the pressed button's name, charges the
 * price, adds the props and broadcasts UpdateCoin so other views refresh too.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PorpPanelCtr : MonoBehaviour
{
    public Transform porppanel;
  
	private void Start()
	{
        EventCtrl.Instance.AddListener(EventCtrlType.UpdateCoin, ResetPanel);
    }
	private void OnEnable()
	{
        ResetPanel();   
    }
	void ResetPanel() {
        for (int i = 0; i < porppanel.childCount; i++)
        {
            // Row order must match prop order: child i shows porpsNum[i] in the text at its child
            // path 1/1.
            porppanel.GetChild(i).GetChild(1).GetChild(1).GetComponent<Text>().text = GameTempDate.porpsNum[i].ToString();
        }
    }
    public void ClickBottom() {
        Transform currenttrans = EventSystem.current.currentSelectedGameObject.transform;
        // The button name holds a kind and an id separated by an underscore; for example, porp_2
        // buys prop 2.
        string objectname = currenttrans.name.Split('_')[0];
        int porpnumid, coinnum, buyNum;
        switch (objectname)
        {
            
            case "porp":
                porpnumid = int.Parse(currenttrans.name.Split('_')[1]);
                coinnum = 10;
                buyNum = 2;
                // A full repair costs 20 diamonds for one; every other prop costs 10 for two.
                if (porpnumid == (int)GameTempDate.GameInfo.Porp.FULLREPAIR)
                {
                    coinnum = 20;
                    buyNum = 1;
                }
                if (GameTempDate.diamond >= coinnum)
                {
                    GameTempDate.diamond -= coinnum;
                    GameTempDate.porpsNum[porpnumid] += buyNum;
                    EventCtrl.Instance.DispatchEvent(EventCtrlType.UpdateCoin);
                    ResetPanel();
                }
                else {
                    // With too few diamonds, the get-coins panel opens with argument 1 instead.
                    GetCoins.Instance.ShowGetPanel(1);
                }
                // The event is reported whether or not the purchase went through, with the id
                // shifted to start at 1.
                GameTempDate.UmengEvent("sj_buy_porp"+ (porpnumid+1));
                break;
        }
        
    }
	private void OnDestroy()
	{
        EventCtrl.Instance.PopListener(EventCtrlType.UpdateCoin, ResetPanel);
    }
}

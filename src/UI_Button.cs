/*
 * Central click handler for in-game UI buttons. ClickBottom reads the name of the currently
 * selected GameObject and takes the text before the first underscore as the action key. It then
 * dispatches to dashboard toggles, minimap zoom, pause and exit, ad-rewarded retries, gear changes
 * and gear bar presets. Some keys carry a numeric index after the underscore. Most actions
 * delegate to Game_Manager.Instance and its Player_CarData; the reset button keeps local state,
 * being hidden and then shown again by a coroutine after ten seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Button : MonoBehaviour
{
    /// <summary>
    /// Local position the minimap camera returns to whenever ResetMcameraPos runs.
    /// </summary>
    Vector3 sMcpos=new Vector3(0,200,0);

    public void ClickBottom()
    {
        // Relies on the clicked button being the EventSystem's current selection. A name such as
        // Dashboard_2 picks the case and, for some cases, an index.
        Transform tt = EventSystem.current.currentSelectedGameObject.transform;
        switch (tt.name.Split('_')[0])
        {
            case "Dashboard":
                //仪表盘代码
                if (Game_Manager.Instance.GameState == 2 || Game_Manager.Instance.GameState == (int)GameTempDate.GameState.PeoRedeath)
                    break;
                // Example: Dashboard_2 gives index 2. The code plays door sounds for that index
                // and checks it before moving passengers.
                int curIndex= int.Parse(tt.name.Split('_')[1]);
                Debug.Log(curIndex);
                // Index 0 is never locked. Other indices are locked for 2 seconds through
                // AniisPlaying, so a second tap during the animation is ignored.
                if (curIndex != 0 && Game_Manager.Instance.Player_CarData.AniisPlaying[curIndex])//动画播放中
                    break;
                if (curIndex == 0)
                {
                    // The wiper colour comes from the state before the toggle: on turns it white,
                    // off turns it green.
                    if (Game_Manager.Instance.Player_CarData.car_check[curIndex])
                        PlayerCtr.Instance.wiper.color=Color.white;
                    else PlayerCtr.Instance.wiper.color = Color.green;
                }
                else
                {
                    Game_Manager.Instance.Player_CarData.AniisPlaying[curIndex] = true;
                    StartCoroutine(Tool.DelayFuc(() => {
                        Game_Manager.Instance.Player_CarData.AniisPlaying[curIndex] = false;
                    },2f));
                }
                // car_check holds the current open or on state. The icon colour, animation and
                // sound follow the old value, and the flag is flipped afterwards.
                if (Game_Manager.Instance.Player_CarData.car_check[curIndex])//反转开关
                {
                    tt.GetChild(0).GetComponent<Image>().color=Color.white;
                    PlayerCtr.Instance.car_anis[curIndex].Play("close");
                    if (curIndex == 2) Game_Manager.Instance.PlaySound(2);//开关车门音效
                    
                }
                else
                {
                    tt.GetChild(0).GetComponent<Image>().color = Color.green;
                    PlayerCtr.Instance.car_anis[curIndex].Play("open");
                    if (curIndex == 2) Game_Manager.Instance.PlaySound(1);//开关车门音效
                }
                Game_Manager.Instance.Player_CarData.car_check[curIndex] = !Game_Manager.Instance.Player_CarData.car_check[curIndex];
                // After the flip, an open door (index 2) moves passengers into the car while
                // Playing. In PeoDeath it switches to PeoRedeath and moves them out instead.
                if (Game_Manager.Instance.GameState ==(int) GameTempDate.GameState.Playing && Game_Manager.Instance.Player_CarData.car_check[2])
                {
                    Game_Manager.Instance.PeoPleToCar();
                }
                else if (Game_Manager.Instance.GameState == (int)GameTempDate.GameState.PeoDeath && Game_Manager.Instance.Player_CarData.car_check[2])
                {
                    Game_Manager.Instance.GameState = (int)GameTempDate.GameState.PeoRedeath;
                    Game_Manager.Instance.PeoPleOutCar();
                }
                break;
            case "miniMap":
                Game_Manager.Instance.Player_CarData.BigMiniMap.SetActive(true);//开启探索地图界面
                ResetMcameraPos();
                Game_Manager.Instance.Player_CarData.miniMap_carPOS.localScale = Vector3.one * 5;//改变当前所在位置箭头的大小
                // The full map uses orthographic size 800 with the car marker scaled 5x.
                Game_Manager.Instance.Player_CarData.MiniMapCamera.orthographicSize = 800;
                ResetMcameraPos();
                break;
            case "ExitminiMap":
                ResetMcameraPos();
                // Exiting restores size 30 and the normal marker, except that states above 2 use
                // size 200 with the 5x marker.
                Game_Manager.Instance.Player_CarData.MiniMapCamera.orthographicSize = 30;
                Game_Manager.Instance.Player_CarData.miniMap_carPOS.localScale = Vector3.one;
                if (Game_Manager.Instance.GameState >2)
                {
                    Game_Manager.Instance.Player_CarData.MiniMapCamera.orthographicSize = 200;
                    Game_Manager.Instance.Player_CarData.miniMap_carPOS.localScale = Vector3.one*5;
                }
                Game_Manager.Instance.Player_CarData.BigMiniMap.SetActive(false);//关闭探索地图界面
                break;
            case "miniMapplus":
                addscalemap();
                break;
            case "miniMapsub":
                suscalemap();
                break;

            case "resetPos":

                ResetMcameraPos();
                break;
            case "RePosition":
                // The button is stored so ButtomSet can re-enable it; it stays hidden and cannot
                // be pressed for ten seconds.
                resetBtn = tt.gameObject;
                Game_Manager.Instance.ResetCarPosition();//重置车辆位置！
                resetBtn.SetActive(false);
                // Started by name, so the coroutine method must stay named ButtomSet.
                StartCoroutine("ButtomSet");
                break;
            case "changePlay":
                // Advances the control type by one; SetMobileController applies the new value.
                GameTempDate.playCtrtype++;
                Game_Manager.Instance.SetMobileController();
                break;

            case "skipAni":
                //跳过动画开启
                Game_Manager.Instance.peopleMoveSpeed = 5;
                break;
            case "CControl":
                //CControl开关
                tt.parent.GetChild(1).gameObject.SetActive(!tt.parent.GetChild(1).gameObject.activeSelf);
                Game_Manager.Instance.SetCControlSpeed(0);
                Game_Manager.Instance.Player_CarData.activeCControl = tt.parent.GetChild(1).gameObject.activeSelf;
                if (Game_Manager.Instance.Player_CarData.activeCControl)//激活改变颜色！
                    tt.GetChild(1).GetComponent<Image>().color = Color.green;
                else tt.GetChild(1).GetComponent<Image>().color = Color.white;
                break;
            case "upCseppd":
                // Raises the speed by 5 per press; DownCseppd lowers it by 5.
                Game_Manager.Instance.SetCControlSpeed(5);
                break;
            case "DownCseppd":
                Game_Manager.Instance.SetCControlSpeed(-5);
                break;
            case "SetEngine":
                //接收者设置引擎值
                if (Game_Manager.Instance.GameState == ((int)GameTempDate.GameState.Playing) && Game_Manager.Instance.GameState != 2 && Game_Manager.Instance.GameState != (int)GameTempDate.GameState.PeoRedeath)
                    break;    
                Game_Manager.Instance.SetEngineState(!Game_Manager.Instance.Player_CarData.engineState);
                break;
            case "ReCargiveUp":
                //重新开始放弃，不看视频，弹出弹窗,放弃按钮（第一个弹窗）
                Game_Manager.Instance.GameOver(false);
                break;
            case "giveUp":
                //放弃
                Game_Manager.Instance.TpopUp.pType = 99;
                Game_Manager.Instance.CarREover();
                break;
            case "skipDiamond":
                //扣除钻石
                if (GameTempDate.money >= GameTempDate.waitTypeNum)
                {
                    GameTempDate.addMoney(-GameTempDate.waitTypeNum);
                    GameTempDate.reCarByAD = false;
                    Game_Manager.Instance.CarREover();
                }
                else GetCoins.Instance.ShowGetPanel(0);
                break;
            // ReCarDiamond falls through to PeopleskipDiamond, so both call usePorp.
            case "ReCarDiamond":
                //重新开始极速接人的道具使用钻石
            case "PeopleskipDiamond":
                Game_Manager.Instance.usePorp();
                break;

            case "skipByAD":
            case "ReCarByAD":
            case "PeopleskipByAD":
                // People and car are hidden before the ad; the reward below runs only when the ad
                // reports success.
                Game_Manager.Instance.InitCarPeople(true);//隐藏人和车
                TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.OthrerId, () => {
                    GameTempDate.reCarByAD = true;
                    Game_Manager.Instance.CarREover();
                    Game_Manager.Instance.UmengTc();

                    // The bonus item depends on the popup type in TpopUp.pType. Other types give
                    // no bonus, but porpsNum is still saved.
                    switch (Game_Manager.Instance.TpopUp.pType)
                    {
                        case (int)GameTempDate.POP_TYPE.RESCUE_FAILURE:
                            GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.HIGHSPEEDGAS]++;
                            GameTempDate.ShowToast("额外获得: 油霸x1");
                            break;
                        case (int)GameTempDate.POP_TYPE.INSURANCE:
                            GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.REDBULL]++;
                            GameTempDate.ShowToast("额外获得: 红牛x1" );
                            break;
                        case (int)GameTempDate.POP_TYPE.MAINTENANCE:
                            GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FIXBOX]++;
                            GameTempDate.ShowToast("额外获得: 修理箱x1" );
                            break;
                        case (int)GameTempDate.POP_TYPE.PROP:
                            GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.SENDCOUPON]++;
                            GameTempDate.ShowToast("额外获得: 快速上车券x1");
                            break;
                    }
                    // Persists the prop counts after any increment.
                    GameDataManager.SetIntArray("porpsNum", GameTempDate.porpsNum);

                });
                break;
            case "PeopleskipByClose":
                Game_Manager.Instance.HidePop_Up();
                break;
            case "popBtn":
                // Popup buttons carry the panel index after the underscore; for example popBtn_3
                // passes 3.
                Game_Manager.Instance.ShowPopADpanel(int.Parse(tt.name.Split('_')[1]));
                break;
            case "dmoneybtn":
                TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.JSId, () =>
                {
                    // Doubles the end reward. If endMoney is 0, a flat 500 is added instead: 120
                    // gives 240, and 0 gives 500.
                    GameTempDate.addMoney(GameTempDate.endMoney*2);
                    if (GameTempDate.endMoney == 0)
                        GameTempDate.addMoney(500);
                    Game_Manager.Instance.ReturnToMainScene();
                });
                break;
            case "ctnGame":
                GameTempDate.addMoney(GameTempDate.endMoney);
                Game_Manager.Instance.ReturnToMainScene();
                break;
            case "mainScene":
                Game_Manager.Instance.ReturnToMainScene();
                break;
            case "Pause":
                Game_Manager.Instance.PauseGame(true);
                break;
            case "exitpause":
                Game_Manager.Instance.PauseGame(false);
                break;
            case "ExitGame":
                // All data is saved before the application quits.
                GameTempDate.SaveAllDate();
                Application.Quit();
                break;
            case "ReGame":
                break;
            case "horn":
                Game_Manager.Instance.PlaySound(0);
                break;

            case "GearChange":
                // Semi-automatic gear mode is forced before each change. A visible child 1 means
                // forward, so the tap switches to gear -1 and swaps the icons; otherwise it
                // switches to gear 0.
                RCC_SceneManager.Instance.activePlayerVehicle.semiAutomaticGear = true;
                if (tt.GetChild(1).gameObject.activeSelf)
                {
                    RCC_SceneManager.Instance.activePlayerVehicle.StartCoroutine("ChangeGear", -1);
                    tt.GetChild(1).gameObject.SetActive(false);
                    tt.GetChild(2).gameObject.SetActive(true);
                    GameTempDate.isforward = false;

                }
                else
                {
                    RCC_SceneManager.Instance.activePlayerVehicle.StartCoroutine("ChangeGear", 0);
                    tt.GetChild(1).gameObject.SetActive(true);
                    tt.GetChild(2).gameObject.SetActive(false);
                    GameTempDate.isforward = true;
                }
                // NGear is cleared after either change.
                RCC_SceneManager.Instance.activePlayerVehicle.NGear = false;
                break;
            case "pop1giveup":
                Game_Manager.Instance.ShowPop_UpPanelCheckCtn(false);
                break;
            case "pop1true":
                Game_Manager.Instance.ShowPop_UpPanelCheckCtn(true);
                break;
            case "ctngame":
                Game_Manager.Instance.ResetTinfo();
                // Starts the level: resets task info, plays the start announcement and logs two
                // Umeng events, one of them including the scene index.
                Game_Manager.Instance.BobaoSound((int)GameTempDate.BoType.GameStrt,10);
                GameTempDate.UmengEvent("sj_starPlay" + GameTempDate.SceneIndex.ToString());
                GameTempDate.UmengEvent("sj_StartGame");
                break;
            case "RightBack":
                //切换状态
                tt.GetChild(0).gameObject.SetActive(!tt.GetChild(0).gameObject.activeSelf);
                break;
            case "D":
                // D, R and P set the gear bar to 0, 1 and 0.5.
                Game_Manager.Instance.gearBar.value = 0f;
                break;
            case "R":
                Game_Manager.Instance.gearBar.value = 1;
                break;
            case "P":
                Game_Manager.Instance.gearBar.value = 0.5f;
                break;
        }
    }
    void ResetMcameraPos()
    {
        Game_Manager.Instance.Player_CarData.MiniMapCamera.gameObject.transform.localPosition = sMcpos;
    }
    public void addscalemap()
    {
        Game_Manager.Instance.CameraSacle(true);
    }
    public void outscalemap()
    {
        Game_Manager.Instance.Player_CarData.miniMapState = 0;
    }
    public void suscalemap()
    {
        Game_Manager.Instance.CameraSacle(false);
    }
    public void SpringJoint()
    {
    }

    GameObject resetBtn;
    int tx=0;

    /// <summary>
    /// Waits ten seconds, then shows again the button that the RePosition case stored in resetBtn.
    /// </summary>
    IEnumerator ButtomSet()//重置车辆位置按钮重置确认！
    {
        yield return new WaitForSeconds(10);
        resetBtn.SetActive(true);
    }
}

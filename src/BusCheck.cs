/*
 * Reacts to the player car's triggers and collisions. Each trigger is matched first by the part of
 * its name before the first space, then by its full name, and the matching rule reports faults,
 * counts parking markers, works doors or pauses the car for a service panel. On enter, start and
 * end markers are renamed with a trailing 1 so each counts once and OnTriggerExit can undo the
 * count; four at once stop the car and move Game_Manager.GameState on. Some triggers record a
 * transform that a later trigger is checked against.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* 该工具用于车辆碰撞检测
*/
public class BusCheck : MonoBehaviour
{
    Rigidbody rig;
    //开始位置检测计数
    int cspos;
    //是否红灯
    bool isRedLight;
    //结束位置检测计数
    int ebdpeopelpos;
    //红灯前方司机位置
    Transform nxFbody;
    /// <summary>
    /// Set by a RedA trigger; a later RedB or redcheck whose parent is this transform counts as a
    /// red-light fault.
    /// </summary>
    Transform redFbody;
    //开门次数
    int doorts;
    // Start is called before the first frame update
    void Start()
    {
        rig = transform.GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider other)
    {
       
        //红灯检测
        switch (other.name.Split(' ')[0])
        {
            // Names are cut at the first space, so a copy named like 'RedA (2)' still matches; a
            // name without spaces is compared whole.
            case "RedA":
                redFbody = other.transform;
                break;
            case "RedB":
            case "redcheck":
                // The checker's parent is hidden first, so it fires at most once whether or not a
                // fault is counted.
                other.transform.parent.gameObject.SetActive(false);
                // Blocks further red-light faults until CloseRedLightCheck clears the flag after 10
                // seconds.
                if (isRedLight)
                {
                    return;
                }
                // A fault needs this checker's parent to be the RedA trigger entered last, meaning
                // the car passed RedA and then this checker.
                if (redFbody == other.transform.parent)
                {
                    isRedLight = true;
                    StartCoroutine(CloseRedLightCheck());
                    Game_Manager.Instance.ShowPop_UpHint(12);
                    Game_Manager.Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 5);
                }
                break;
            //减速带违规
            case "F_zuo":
                other.gameObject.SetActive(false);
                Game_Manager.Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 0);
                break;
            //超速
            case "F_you":
                other.gameObject.SetActive(false);
                Game_Manager.Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 1);
                break;
            case "F_nixing":
                // Stores the first child of the F_nixing trigger; only a C trigger that is that
                // same child later gives hint 13.
                nxFbody = other.transform.GetChild(0);
                break;
            case "C":
                other.transform.parent.gameObject.SetActive(false);

                if (nxFbody==other.transform)
                {
                    Game_Manager.Instance.ShowPop_UpHint(13);
                    Game_Manager.Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 6);
                }
                break;

        }

        // Runs for every trigger after the first switch, comparing full names; a return here ends
        // the method.
        switch (other.name)
        {
            //开始检测点检测
            case "StopCheckPoint":

                if (Game_Manager.Instance.GameState != 0)
                {
                    return;
                }
                // Renaming marks the marker as counted, so touching it again adds nothing, and
                // OnTriggerExit finds it by the new name.
                other.name = "StopCheckPoint1";
                cspos++;
                // When cspos reaches 4, with four markers overlapped together, the car is stopped
                // and play starts.
                if (cspos >= 4)
                {
                    Game_Manager.Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 2);
                    rig.velocity = Vector3.zero;
                    // Zero velocity plus kinematic pins the car; DelayFuc turns physics back on
                    // after 1 second.
                    rig.isKinematic = true;

                    Game_Manager.Instance.SetEngineState(false);
                    StartCoroutine(Tool.DelayFuc(() => {
                        rig.isKinematic = false;
                    }, 1));
                    RCC_CarControllerV3.carInstance.speed = 0;
                    Game_Manager.Instance.ShowPlayHint(2);
                    Game_Manager.Instance.ShowPop_UpHint(6);
                    Game_Manager.Instance.GameState = (int)GameTempDate.GameState.Playing;
                // Passengers board only when car_check[2] and car_check[3] are both true.
                if (Game_Manager.Instance.Player_CarData.car_check[2]&& Game_Manager.Instance.Player_CarData.car_check[3])
                {
                        Game_Manager.Instance.PeoPleToCar();
                    }
                }
                break;
            //结束检测点检测
            case "EndCheckPoint":
                if (Game_Manager.Instance.GameState != 3)
                {
                    return;
                }
                other.name = "EndCheckPoint1";
                //结束检测语音 GameTempDate.SceneIndex - 1
                if (other.transform.parent.GetChild(1).gameObject.activeSelf)
                {
                    Game_Manager.Instance.BobaoSound((int)GameTempDate.BoType.EndBobao, GameTempDate.SceneIndex - 1);
                }
                other.transform.parent.GetChild(1).gameObject.SetActive(false);
                ebdpeopelpos++;
                Debug.Log(cspos);
                // Four end markers overlapped together stop the car the same way and set GameState
                // to PeoDeath.
                if (ebdpeopelpos >= 4)
                {
                    rig.velocity = Vector3.zero;
                    rig.isKinematic = true;
                    Game_Manager.Instance.SetEngineState(false);
                    StartCoroutine(Tool.DelayFuc(() => {
                        rig.isKinematic = false;
                    }, 1));
                    RCC_CarControllerV3.carInstance.speed = 0;
                    Game_Manager.Instance.ShowPlayHint(2);
                    Game_Manager.Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 3);
                    Game_Manager.Instance.ShowPop_UpHint(6);
                    Game_Manager.Instance.GameState = (int)GameTempDate.GameState.PeoDeath;
                    Debug.Log("抵达终点车位"+ Game_Manager.Instance.GameState);
                    if (Game_Manager.Instance.GameState == (int)GameTempDate.GameState.PeoDeath&& Game_Manager.Instance.Player_CarData.car_check[2] && Game_Manager.Instance.Player_CarData.car_check[3])
                    {
                        // With both car checks true the state becomes PeoRedeath and passengers
                        // leave the car.
                        Game_Manager.Instance.GameState = (int)GameTempDate.GameState.PeoRedeath;
                        Game_Manager.Instance.PeoPleOutCar();
                    }
                }
                // Runs for each end marker entered in state 3, not only the fourth, so the last
                // one entered sets the passengers' end position.
                Game_Manager.Instance.end_PointPeoplePos = other.transform.parent.Find("PeopleEndPos");
                break;

            //杆件一
            case "FX_tc_tck_1":
                if (Game_Manager.Instance.GameState != 0)
                {
                    return;
                }
               other.transform.parent.GetChild(1).gameObject.SetActive(false);
                    Game_Manager.Instance.ShowPlayHint(1);
                break;
            case "Door":
                // One counter is shared by every Door trigger the car overlaps; each entry replays
                // the open animation.
                doorts++;
                other.transform.GetComponent<Animator>().Play("Dooropen");
                break;
            //场景外墙消失
            case "Changcheng":
                if (Game_Manager.Instance.Changcheng!=null)
                {
                    Game_Manager.Instance.Changcheng.gameObject.SetActive(true);
                    // Shows the outer wall object and raises the camera's far clip plane to 3000
                    // units.
                    Game_Manager.Instance.Player_CarData.m_camera.farClipPlane = 3000;
                }
                break;
            //停车牌
            case "stop":
                // The stop sign's child 0 shows while the car overlaps it and is hidden again on
                // exit.
                other.transform.GetChild(0).gameObject.SetActive(true);
                break;
            //加油站
            case "jiayouzhan":
                // Each service trigger hides its parent so it fires once, pins the car for 0.5
                // seconds and opens a panel: 0 here, 1 for xiuxiqu, 2 for weixiu.
                other.transform.parent.gameObject.SetActive(false);
                rig.isKinematic = true;
                StartCoroutine(Tool.DelayFuc(()=> { rig.isKinematic = false; }, .5f));
                Game_Manager.Instance.ShowPop_UpPanel(0);
                break;
            //休息区
            case "xiuxiqu":
                other.transform.parent.gameObject.SetActive(false);
                rig.isKinematic = true;
                StartCoroutine(Tool.DelayFuc(()=> { rig.isKinematic = false; }, .5f));
                Game_Manager.Instance.ShowPop_UpPanel(1);
                break;
            //维修站
            case "weixiu":
                other.transform.parent.gameObject.SetActive(false);
                rig.isKinematic = true;
                StartCoroutine(Tool.DelayFuc(() => { rig.isKinematic = false; }, .5f));
                Game_Manager.Instance.ShowPop_UpPanel(2);
                break;
        }

      
    }
   
    // A solid collider met: damage by speed (Game_Manager.CarBodyChange).
    private void OnCollisionEnter(Collision collision)
    {
        Game_Manager.Instance.CarBodyChange();
    }
    private void OnTriggerExit(Collider other)
    {
        switch (other.name)
        {
            case "StopCheckPoint1":
                {
                    // After four markers have counted, exits are ignored, so the count and the
                    // renamed markers stay as they are.
                    if (cspos >= 4)
                    {
                        return;
                    }
                    cspos--;
                    other.name = "StopCheckPoint";
                    break;
                }
            case "EndCheckPoint1":
                {
                    if (ebdpeopelpos >= 4)
                    {
                        return;
                    }
                    ebdpeopelpos--;
                    other.name = "EndCheckPoint";
                    break;
                }
            case "Door":
                // While another Door trigger is still overlapped the counter stays above zero and
                // the door stays open.
                doorts--;
                if (doorts > 0)
                {
                    return;
                }
                doorts = 0;
                // Closes only if nothing has entered again within the second.
                StartCoroutine(Tool.DelayFuc(()=> {
                    if (doorts == 0) other.transform.GetComponent<Animator>().Play("DoorIdelclose");
                },1));
               
                break;
            case "stop":
                other.transform.GetChild(0).gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Waits 10 seconds of scaled game time, then lets red-light faults be counted again.
    /// </summary>
    IEnumerator CloseRedLightCheck()
    {
        yield return new WaitForSeconds(10);
        isRedLight = false;
    }
}

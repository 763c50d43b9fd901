/*
 * Drives the player's bus: it paints the body with a saved skin or color, fills in the company
 * logo, company name and plate texts, toggles the car audio, switches on driving and requests
 * repairs. Paint state is kept per car in GameTempDate arrays indexed by carIndex. ChangeSkin and
 * ChangeSkinColor write that state, save skinOrcolor and refresh the DIY panel of MainUICtr, and
 * SetBody replays whichever mode was saved. Instance is set in both Start and OnEnable so other
 * scripts can reach the car.
 */
using UnityEngine;
using System;
using System.Text;
using LitJson;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerCtr : MonoBehaviour
{
    public static PlayerCtr Instance;
    public Transform car;//èˆ¹
    public Transform carBody;//è½¦å£³
    public Animator LeftSignal, RightSignal, Hazard; // å·¦è½¬ï¼Œå³è½¬ï¼Œå±é™©ç¯ä¿¡å·
    public Image FuelIcon;//æ²¹é‡æ¢ç¯
    public Image Lights;//å¤§ç¯
    public Image Park2;//ç”µç“¶
    public Image wiper;//é›¨åˆ·
    public AudioSource soundplay;//æ’­æ”¾å£°ä¿¡å·
    public Transform wait_peoplePath; //çŽ©å®¶ä¸Šè½¦æ—¶è¡Œèµ°çš„è·¯å¾„
    public Transform copilot;//å‰¯é©¾é©¶
    public Transform copilotSeats;//å‰¯é©¾é©¶åº§ä½
    public Transform Seats;//ä¹˜å®¢åº§ä½
    public Transform Luggages;//è¡ŒæŽ
    public Animator[] car_anis;
    public TextMesh[] carID;//è½¦ç‰Œå·
    public MeshRenderer[] carbodymr;//è½¦èº«æè´¨
    public Texture[] busSkin;//è½¦ä½“æè´¨
    public GameObject carSounds;//å£°éŸ³
    public Image[] cmpImg;//å…¬å¸LOGO
    public Text[] cmpname;//å…¬å¸åç§°
    public Color defColor;
    public Rigidbody trig;
    // Start is called before the first frame update
    void Start()
    {
        trig = transform.GetComponent<Rigidbody> ();
       
        Instance = this;
        // car is pointed at this object's own transform, which replaces any value assigned in the
        // inspector.
        car = transform;
    }
    private void OnEnable()
    {
        Instance = this;
        // Each enable replays the copilot's Sitting animation and reapplies the saved body.
        copilot.GetComponent<Animator>().Play("Sitting");
       SetBody();
    }
    public void DontDestroyOnLoadCar()
    {
        // Keeps the car's root object alive when a new scene loads.
        DontDestroyOnLoad(this);
    }
    public void SetBody()
    {
        // Nothing is applied until the hasCreateCmp3 flag is stored as true, so until then the car
        // keeps its scene look.
        if (!GameDataManager.GetBool("hasCreateCmp3"))
        {
            return;
        }
        // skinOrcolor for the current car picks the mode: 0 reapplies the saved color index, and
        // any other value reapplies the saved skin index. Both calls save skinOrcolor and refresh
        // the DIY panel, so each SetBody does that too.
        if (GameTempDate.skinOrcolor[GameTempDate.carIndex] == 0)
        {
            ChangeSkinColor(GameTempDate.colorCSNum[GameTempDate.carIndex]);
        }
        else {
            ChangeSkin(GameTempDate.skinCSNum[GameTempDate.carIndex]);
        }
      
        for (int i = 0; i < cmpImg.Length; i++)
        {
            // Every logo image shows the company sprite at the saved icon1 index, and every plate
            // text shows this car's entry in GameTempDate.carId.
            cmpImg[i].sprite = MainUICtr.Instance.CmpImg[GameDataManager.GetInt("icon1")];
        }
        for (int i = 0; i < cmpname.Length; i++)
        {
            cmpname[i].text = GameDataManager.GetString("CmpName");
        }
        for (int i = 0; i < carID.Length; i++)
        {
            carID[i].text = GameTempDate.carId[GameTempDate.carIndex];
        }
    }
    public void CarSoundSet(bool isActive)
    {
        // Falls back to the child named All Audio Sources when carSounds is not assigned.
        if (carSounds==null)
        {
            carSounds = transform.Find("All Audio Sources").gameObject;
        }
        if (carSounds != null)
        {
            carSounds.SetActive(isActive);
        }
    }
    public void ChangeSkin(int index)
    {
        // Marks this car as skin mode and stores the index before painting, so a later SetBody
        // reapplies this skin.
        GameTempDate.skinOrcolor[GameTempDate.carIndex] = 1;
        if (GameTempDate.skinCSNum[GameTempDate.carIndex] != index)
        {
            GameTempDate.skinCSNum[GameTempDate.carIndex] = index;
        }
        string mname1 = "";
        string mname = "";
        string mnameX = "";
        // Picks the body material name for each car index. For example, carIndex 5 gives M_K9_1,
        // and an index outside 0 to 14 leaves mname empty.
        switch (GameTempDate.carIndex)
        {
            case 0:
                mname = "M_jianghuai_body";
                break;
            case 1:
                mname = "M_Minibus_BODY";
                break;
            case 2:
                mname = "M_VW_body_1";
                break;
            case 3:
                mname = "minivan_body";
                break;
            case 4:
                mname = "T_bashu_04_body";
                break;
            case 5:
                mname = "M_K9_1";
                break;
            case 6:
                mname = "M_yutong_body";
                break;
            case 7:
                mname = "BK652";
                break;
            case 8:
                mname = "opalin_0";
                break;
            case 9:
                mname = "opalin_0";
                break;
            case 10:
                mname = "M_yutong_body";
                break;
            case 11:
                mname = "opalin_0";
                break;
            case 12:
                mname = "opalin_0";
                break;
            case 13:
                mname = "opalin_0";
                break;
            case 14:
                mname = "opalin_0";
                break;
        }

        for (int j = 0; j < carbodymr.Length; j++)
        {
            // Renderer.materials returns this renderer's own material instances, so the paint
            // stays on this car. Names are compared only up to the first space because instanced
            // materials carry a suffix such as (Instance).
            Material[] tmprm = carbodymr[j].GetComponent<MeshRenderer>().materials;

            for (int i = 0; i < tmprm.Length; i++)
            {
                if (tmprm[i].name.Split(' ')[0] == mname || tmprm[i].name.Split(' ')[0] == mname1 || (GameTempDate.carIndex == 0 && tmprm[i].name.Split(' ')[0] == mnameX))
                {
                    tmprm[i].mainTexture = busSkin[index];
                    // Skin 0 is tinted with the car's default color from DefCarColors. Other skins
                    // get a white tint so the texture's own colors show.
                    if (index == 0)
                    {
                        tmprm[i].color = MainUICtr.Instance.DefCarColors[GameTempDate.carIndex];
                    }
                    else
                    {
                        tmprm[i].color = Color.white;
                    }
                    if ((tmprm[i].name.Split(' ')[0] == mnameX) && index == 0)
                    {
                        tmprm[i].color = defColor;
                    }
                }
            }
        }
        // Only the mode array is saved here; the skin index stays in GameTempDate.skinCSNum.
        GameDataManager.SetIntArray("skinOrcolor", GameTempDate.skinOrcolor);
        MainUICtr.Instance.DIYPanelChoose();
    }
    public void ChangeSkinColor(int index)
    {
        // Marks this car as color mode and stores the color index, mirroring ChangeSkin.
        GameTempDate.skinOrcolor[GameTempDate.carIndex] = 0;
        if (GameTempDate.colorCSNum[GameTempDate.carIndex] != index)
        {
            GameTempDate.colorCSNum[GameTempDate.carIndex] = index;
        }
        string mname1 = "";
        string mname = "";
        string mnameX = "";
        print("carIndex:" + GameTempDate.carIndex);
        switch (GameTempDate.carIndex)
        {
            case 0:
                mname1 = "M_jianghuai_body";
                break;
            case 1:
                mname1 = "M_Minibus_BODY";
                break;
            case 2:
                mname1 = "M_VW_body_1";
                break;
            case 3:
                mname1 = "minivan_body";
                break;
            case 4:
                mname1 = "T_bashu_04_body";
                break;
            case 5:
                mname1 = "M_K9_1";
                break;
            case 6:
                mname1 = "M_yutong_body";
                break;
            case 7:
                mname1 = "BK652";
                break;
            case 8:
                mname1 = "opalin_0";
                break;
            case 9:
                mname1 = "opalin_0";
                break;
            case 10:
                mname1 = "M_yutong_body";
                break;
            case 11:
                mname1 = "opalin_0";
                break;
            case 12:
                mname1 = "opalin_0";
                break;
            case 13:
                mname1 = "opalin_0";
                break;
            case 14:
                mname1 = "opalin_0";
                break;
        }
        for (int j = 0; j < carbodymr.Length; j++)
        {
            Material[] tmprm = carbodymr[j].GetComponent<MeshRenderer>().materials;

            for (int i = 0; i < tmprm.Length; i++)
            {
                print(tmprm[i].name.Split(' ')[0] + "========>>" + mname1);
                if (tmprm[i].name.Split(' ')[0] == mnameX)
                {
                    tmprm[i].color = defColor;
                    tmprm[i].mainTexture = busSkin[0];
                    continue;
                }
                if (tmprm[i].name.Split(' ')[0] == mname1 || tmprm[i].name.Split(' ')[0] == mname)
                {
                    // Color mode always uses the base texture busSkin[0] and changes only the
                    // tint: index 0 takes the car's default color, and any other index takes
                    // busSkincolor[index].
                    if (index == 0)
                    {
                        tmprm[i].color = MainUICtr.Instance.DefCarColors[GameTempDate.carIndex];
                    }
                    else
                    {
                        tmprm[i].color = MainUICtr.Instance.busSkincolor[index];
                    }
                    tmprm[i].mainTexture = busSkin[0];
                }
            }
        }
        GameDataManager.SetIntArray("skinOrcolor", GameTempDate.skinOrcolor);
        MainUICtr.Instance.DIYPanelChoose();
    }
    public void CarActive()
    {
        carBody.gameObject.SetActive(true);
        // Switches on the driving scripts of this car, selects RCC controller 1 with touch-screen
        // input, and then lets Game_Manager.CarInit finish the setup.
        transform.GetComponent<RCC_CarControllerV3>().enabled = true;
        transform.GetComponent<RCC_DashboardObjects>().enabled = true;
        transform.GetComponent<BusCheck>().enabled = true;
        RCC.SetController(1);
        RCC.SetMobileController(RCC_Settings.MobileController.TouchScreen);
        Debug.Log("控制器启动");
        Game_Manager.Instance.CarInit();
    }
    public void ReMesh()
    {
        // Works on the static RCC_CarControllerV3.carInstance rather than this object's
        // controller. The repaired and repairNow flags are set before Repair is called.
        RCC_CarControllerV3.carInstance.repaired = false;
        RCC_CarControllerV3.carInstance.repairNow = true;
        RCC_CarControllerV3.carInstance.Repair();
        Debug.Log("修复");
    }
    public void DestroySelf()
    {
        // Destroy(this) removes only this component; the car object and its other components
        // remain.
        Destroy(this);
    }
   
}

/*
 * Runs the settings panel. Each button calls A_ClickBottom, which chooses the action from the
 * button's name, flips the shared GameTempDate settings and then calls SetPlay. SetPlay redraws
 * the switch sprites, sets the music and click volumes, passes the sound setting to the car, and
 * tells Game_Manager to update its mobile controller. LateUpdate nudges the camera seat while a
 * seat button is active, and QualityChange applies and stores the chosen quality level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettingPanelCrt : MonoBehaviour
{

    public Image[] setPanelImg;
    public Sprite[] SetImg;
    public AudioSource[] Sounds;
    public Dropdown QualitySet;
    public Transform cameraParent;
    public GameObject[] changeViews;
    public GameObject leftBtn;
    public GameObject[] setViews;
    AsyncOperation _asyncOperation;
    /// <summary>
    /// Set by a seat_ button to 1 (up), 2 (down), 3 (forward) or 4 (back). LateUpdate keeps moving
    /// the camera until seatCdown sets it back to 0.
    /// </summary>
    int seatType=0;
    private enum AudioType : int
    {
        OneSource = 0,
        TwoSource = 1,
        ThreeSource = 2,
        Off = 3
    }
	private void OnEnable()
	{
        SetPlay();
        // Opening the panel refreshes the icons and shows the stored quality level in the
        // dropdown.
        QualitySet.value = GameTempDate.Qualityvalue;
    }
	public void A_ClickBottom() {
        Transform currenttrans = EventSystem.current.currentSelectedGameObject.transform;
        int viewtype;
        // The text before the first underscore picks the action; setbtn and seat buttons carry a
        // number after it.
        switch (currenttrans.name.Split('_')[0]) {
            case "downCtr":
                // The control type can leave the range 0 to 3 here; SetPlay wraps it back.
                GameTempDate.playCtrtype--;
                SetPlay();
                break;
            case "upCtr":
                GameTempDate.playCtrtype++;
               SetPlay();
                break;
            case "musicSwitch":
                GameTempDate.cmusic = !GameTempDate.cmusic;
                SetPlay();
                break;
            case "SoundSwitch":
                GameTempDate.csound = !GameTempDate.csound;
                SetPlay();
                break;
            case "peopleSound":
                GameTempDate.peopleSound = !GameTempDate.peopleSound;
                SetPlay();
                break;
            case "setbtn":
                viewtype = int.Parse(currenttrans.name.Split('_')[1]);
                // Views 0 and 1 force their toggle on, and views 2 and 3 hide the left button.
                if (viewtype < 2) {
                    currenttrans.GetComponent<Toggle>().isOn = true;
                }
                else if (viewtype < 4)
                {
                    leftBtn.gameObject.SetActive(false);
                }
                showSetView(viewtype);
              
                break;
           
            case "seat":
                seatType = int.Parse(currenttrans.name.Split('_')[1]);
     
                break;
            case "SettingPanel":
                // Returns early when the panel is already open, so the stored camera position is
                // not overwritten. Otherwise the camera's local position is saved in fpsCameraPos
                // before the panel opens.
                if (this.transform.GetChild(0).gameObject.activeSelf) { break; }
                GameTempDate.fpsCameraPos = cameraParent.transform.localPosition;
                this.transform.GetChild(0).gameObject.SetActive(true);
                RCC_Camera.Instance.ChangeCamerats(false);
                break;
            case "ExitSetPanel":
                // Leaving from view 0 or 1 closes the settings by swapping changeViews and
                // refreshes car info if CarInfoChange exists. From any other view it returns to
                // view 0.
                if (setViews[0].activeSelf || setViews[1].activeSelf)
                {
                    changeViews[0].gameObject.SetActive(false);
                    changeViews[1].gameObject.SetActive(true);
                    if (CarInfoChange.Instance)
                    {
                        CarInfoChange.Instance.ChangeCarInfo();
                    }
                }
                else {
                    leftBtn.gameObject.SetActive(true);
                    showSetView(0);
                }            
                break;
            case "resetCma":
                // Eases the camera back to its zero offset over half a second.
                cameraParent.transform.DOLocalMove(Vector3.zero, 0.5f, false);
                break;
            case "reslast":
                leftBtn.gameObject.SetActive(true);
                showSetView(0);
                break;
            default:
                break;
        }

        // Every click plays the click sound on the second source, which is silent when sound is
        // off because its volume is 0.
        if (Sounds[1] != null) {
            Sounds[1].Play();
        }
    }

    public void seatCdown()
    {
        seatType =0;
    }

    public void SetPlay()
    {
        // Adding 40 before the modulo keeps the result in 0 to 3 after a decrement. For example,
        // -1 becomes 39 % 4 = 3, and 4 becomes 44 % 4 = 0.
        GameTempDate.playCtrtype = (GameTempDate.playCtrtype + 40) % 4;
        if (GameTempDate.cmusic)
        {
            // SetImg 4 and 5 are the on and off sprites for the music, sound and people-sound
            // switches, and SetImg 0 to 3 show the control type.
            setPanelImg[1].sprite = SetImg[4];
            if (Sounds[0] != null)
            {
                Sounds[0].volume = 1;
            }
        }
        else
        {
            setPanelImg[1].sprite = SetImg[5];
            if (Sounds[0] != null)
            {
                Sounds[0].volume = 0;
            }
        }
        if (GameTempDate.csound)
        {
            if (Sounds[1] != null)
            {
                Sounds[1].volume = 1;
            }
            setPanelImg[2].sprite = SetImg[4];
        }
        else
        {
            if (Sounds[1] != null)
            {
                Sounds[1].volume = 0;
            }
            setPanelImg[2].sprite = SetImg[5];
        }
        if (GameTempDate.peopleSound)
        {
            setPanelImg[3].sprite = SetImg[4];
        }
        else
        {
            setPanelImg[3].sprite = SetImg[5];
        }
        setPanelImg[0].sprite = SetImg[GameTempDate.playCtrtype];
        // The sound setting also turns the car's audio object on or off through PlayerCtr.
        PlayerCtr.Instance.CarSoundSet(GameTempDate.csound);
        if (Game_Manager.Instance)
        {
            Game_Manager.Instance.SetMobileController();
        }
    }
	private void LateUpdate()
	{
        switch (seatType)
        {
            case 1:
                // Each frame moves the camera 0.01 until it reaches 0.15 in y or 0.2 in z, in
                // either direction. For example, going up from 0 takes about 15 frames.
                if (cameraParent.transform.localPosition.y < 0.15)
                {
                    cameraParent.transform.localPosition += Vector3.up * 0.01f;

                }
                break;
            case 2:
                if (cameraParent.transform.localPosition.y > -0.15)
                {
                    cameraParent.transform.localPosition -= Vector3.up * 0.01f;
                }
                break;
            case 3:
                if (cameraParent.transform.localPosition.z < 0.2)
                {
                    cameraParent.transform.localPosition += Vector3.forward * 0.01f;
                }
                break;
            case 4:
                if (cameraParent.transform.localPosition.z > -0.2)
                {
                    cameraParent.transform.localPosition -= Vector3.forward * 0.01f;
                }
                break;
            default:
                break;
        }
    }

    public void QualityChange()
    {
        GameTempDate.Qualityvalue = QualitySet.value;
        // The dropdown index is used directly as the quality level, so its options must follow the
        // order of the project's quality list.
        QualitySettings.SetQualityLevel(QualitySet.value);
        if (Game_Manager.Instance)
        {
            Game_Manager.Instance.QualityvalueSetting();
        }
    }

    public void showSetView(int viewType)
    {
        // View 4 only switches the camera mode and leaves the current view on screen.
        if (viewType == 4) {
            RCC_Camera.Instance.ChangeCamerats(true);
            return;
        }
        // Every view is hidden first and then only the chosen one is shown.
        for (int i = 0; i < setViews.Length; i++)
        {
            setViews[i].gameObject.SetActive(false);
        }
        setViews[viewType].gameObject.SetActive(true);
    }
}

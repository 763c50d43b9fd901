/*
 * Drives the start scene: it starts analytics for the chosen channel, creates or loads saved data,
 * and begins loading the main scene with activation held back. Only loadOver lets the scene in,
 * and it runs at once when consent was given before, or after the consent button calls Argeexy;
 * declining quits. When a network is reachable, GetConfig also fetches a JSON file and overwrites
 * tuning values in GameTempDate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Android;
using Umeng;
using LitJson;
using UnityEngine.Networking;

public class StartSceneCtr : MonoBehaviour
{
    /// <summary>
    /// Channel id passed with the app key when analytics starts.
    /// </summary>
    public static string GAME_CHANNEL = EnumGameChannel.hykb;//切换渠道
    AsyncOperation _asyncOperation;

    public GameObject YSZC;
    public GameObject LoadingView;
    // Start is called before the first frame update
    void Start()
    {
        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", GAME_CHANNEL);
        GameTempDate.UmengEvent("sj_openGame");
        GameTempDate.UmengEvent("sj_loading");
        GameTempDate.UmengEvent("sj_loadOver");
        // A false flag means no save exists yet, so the current defaults are written out;
        // otherwise saved data is loaded.
        if (GameDataManager.GetBool("hasCreateCmp3") == false)
        {
            GameTempDate.SaveAllDate();
        }
        else
        {
            GameTempDate.InitAllDate();
        }
        if (GameDataManager.GetBool("ARGEEYSZC") == true)
        {
            LoadingView.SetActive(true);
            StartCoroutine("loadOver");
        }
        else
        {
            YSZC.SetActive(true);
        }
        // Loading starts even while the consent panel is up, but the scene can't activate until
        // loadOver runs.
        StartCoroutine("loadScene");
        tStart();
    }
    
    public IEnumerator loadScene()
    {
        yield return new WaitForSeconds(0.5f);
        _asyncOperation = SceneManager.LoadSceneAsync("Scenes/MainUIScene");
        // Held back so the main scene appears only once loadOver sets this true.
        _asyncOperation.allowSceneActivation = false;
    }

    public IEnumerator loadOver()
    {
        // Keeps this object, and coroutines it runs such as GetConfig, alive after the main scene
        // takes over.
        DontDestroyOnLoad(this);
        GameTempDate.SaveAllDate();
        // This 0.6 s wait outlasts loadScene's 0.5 s delay when both start in the same frame, so
        // _asyncOperation is set by now.
        yield return new WaitForSeconds(0.6f);
        _asyncOperation.allowSceneActivation = true;
    }

    /// <summary>
    /// Consent button handler. Consent is kept and loading starts at once. A permission is
    /// requested only if it is not already granted.
    /// </summary>
    public void Argeexy()
    {
        // Consent is stored before any permission prompt, so loading goes on whatever the user
        // answers.
        GameDataManager.SetBool("ARGEEYSZC", true);
        LoadingView.SetActive(true);
        StartCoroutine("loadOver");

        
        PermissionCallbacks permissionCallbacks = new PermissionCallbacks();
        permissionCallbacks.PermissionDenied += Permission_PermissionDenied;
        permissionCallbacks.PermissionGranted += Permission_PermissionGranted;
        //所有的权限都被拒绝时，会进入该函数
        permissionCallbacks.PermissionDeniedAndDontAskAgain += Permission_PermissionDeniedAndDontAskAgain;
        // Read and write are checked apart; both prompts share one set of callbacks.
        if (!Permission.HasUserAuthorizedPermission(Permission.ExternalStorageRead))
        {
            Debug.Log("[Permission] 没有权限：android.permission.READ_EXTERNAL_STORAGE  开始申请权限...");
            Permission.RequestUserPermission(Permission.ExternalStorageRead, permissionCallbacks);
        }
        if (!Permission.HasUserAuthorizedPermission(Permission.ExternalStorageWrite))
        {
            Debug.Log("[Permission] 没有权限：android.permission.WRITE_EXTERNAL_STORAGE  开始申请权限...");
            Permission.RequestUserPermission(Permission.ExternalStorageWrite, permissionCallbacks);
        }
    }

    public void DisArgeexy()
    {
        Application.Quit();
    }

    /// <summary>
    /// Each of the three handlers only logs and sets the consent flag again, so a grant or a denial
    /// changes nothing else.
    /// </summary>
    void Permission_PermissionGranted(string permissionName)
    {
        Debug.Log("[Permission] 授予的权限：android.permission.READ_EXTERNAL_STORAGE");
        GameDataManager.SetBool("ARGEEYSZC", true);
    }
    void Permission_PermissionDenied(string permissionName)
    {
        Debug.Log($"[Permission] 权限被拒绝：{permissionName}");
        GameDataManager.SetBool("ARGEEYSZC", true);
    }
    void Permission_PermissionDeniedAndDontAskAgain(string permissionName)
    {
        Debug.Log("[Permission] 权限被拒绝，不再询问：android.permission.READ_EXTERNAL_STORAGE");
        GameDataManager.SetBool("ARGEEYSZC", true);
    }
    /// <summary>
    /// 联网获取配置
    /// </summary>
    void tStart()
    {
        //如果有网络,则执行联网操作
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(GetConfig());
        }
    }
    IEnumerator GetConfig()
    {

        using UnityWebRequest request = UnityWebRequest.Get("https://config.example/DBMNQ/config.json"); //向一个url发送http GET请求

        yield return request.SendWebRequest();
        // A failed request leaves the settings as they are.
        if (request.result != UnityWebRequest.Result.Success)
        {
            yield break;
        }
        JsonData config = JsonMapper.ToObject(request.downloadHandler.text); //将返回的文本转为json数据
        // A non-numeric value makes int.Parse throw, ending the coroutine with earlier fields
        // already changed and NetworkOk left unset.
        GameTempDate.mlevelupdateTime = int.Parse(config["p1"].ToString());
        GameTempDate.mlevelNum = int.Parse(config["p2"].ToString());
        GameTempDate.mstarNum = int.Parse(config["p3"].ToString());
        GameTempDate.mcarNum = int.Parse(config["p4"].ToString());
        GameTempDate.mstarcarNum = int.Parse(config["p5"].ToString());
        // Only indexes 1 to 4 come from the config; index 0 keeps its value.
        GameTempDate.carUnlockCondition[1] = int.Parse(config["car2"].ToString());
        GameTempDate.carUnlockCondition[2] = int.Parse(config["car3"].ToString());
        GameTempDate.carUnlockCondition[3] = int.Parse(config["car4"].ToString());
        GameTempDate.carUnlockCondition[4] = int.Parse(config["car5"].ToString());
        GameTempDate.wait_jiayou = int.Parse(config["jiayou"].ToString());
        GameTempDate.wait_weixiu = int.Parse(config["weixiu"].ToString());
        GameTempDate.wait_xiuxi = int.Parse(config["xiuxi"].ToString());
        // These two are fixed here rather than read from the config.
        GameTempDate.wait_people = 8;
        GameTempDate.cdk_money = int.Parse(config["cdk_money"].ToString());
        GameTempDate.cdk_diamond = int.Parse(config["cdk_diamond"].ToString());
        GameTempDate.cdk_checknum = config["cdk_checknum"].ToString();
        GameTempDate.cdk_endTime = "2099_13_32";
        // Set last, so it is true only when every field above was applied.
        GameTempDate.NetworkOk = true;
    }
}

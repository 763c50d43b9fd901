/*
 * On start, gets the current Android activity through the UnityPlayer class and calls its Java
 * Login method; Login can be called again later.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidSdk : MonoBehaviour
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _jo;

    // Use this for initialization
    void Start()
    {
        _jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _jo = _jc.GetStatic<AndroidJavaObject>("currentActivity");

        Login();
    }

    public void Login()
    {
        _jo.Call("Login");
    }
}

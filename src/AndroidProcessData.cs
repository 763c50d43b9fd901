//安卓端消息处理
public static class AndroidProcessData
{
    //以游戏内提示显示消息
    public static void ToastStringShow(string msg)
    {
        GameTempDate.ShowToast(msg);
    }
}

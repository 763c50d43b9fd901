//EventCtrl 的事件类型
public enum EventCtrlType
{
    UpdateCoin,     //金币钻石变化
    minimapsScale,  //小地图缩放
}

// Build index 0, "Scenes/StartScene": the launch scene with the consent panel and the loading view.
using UnityEngine;

public static class StartScene
{
    public static void Build()
    {
        var ctr = B.Add<StartSceneCtr>("StartSceneCtr");
        var canvas = B.Go("Canvas", null, true, true).transform;
        ctr.YSZC = B.Go("YSZC", canvas, false);
        B.Txt("text", ctr.YSZC.transform, "用户协议与隐私政策: 同意后开始游戏");
        B.Btn("Agree", ctr.YSZC.transform, ctr.Argeexy);
        B.Btn("Decline", ctr.YSZC.transform, ctr.DisArgeexy);
        ctr.LoadingView = B.Go("LoadingView", canvas, false);
        B.Txt("text", ctr.LoadingView.transform, "加载中...");
        B.Txt("The_lv", canvas).gameObject.AddComponent<The_lv>();
        B.Add<AndroidSdk>("AndroidSdk");
        B.Add<FPSshow>("FPSshow");
    }
}

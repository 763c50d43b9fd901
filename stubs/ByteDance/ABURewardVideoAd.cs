// Stand-in for the ByteDance GroMore (ABU) reward-video ad SDK: loads answer as loaded (or fail when AD_FAIL is set), a show plays, verifies the reward and closes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public interface ABURewardVideoAdCallback
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(object ad);
    }

    public interface ABURewardAdInteractionCallback
    {
        void OnAdShow();
        void OnVideoComplete();
        void OnRewardVerify(bool rewardVerify);
        void OnAdClose();
    }

    public class ABUConstantHelper
    {
        public const string ABUShowExtroInfoKeySceneType = "scenes";
    }

    public enum ABURitSceneType { ABURitSceneType_game_finish_rewards }

    public class ABUAdSDK
    {
        public static AndroidJavaObject GetAdManager() => new AndroidJavaObject("ABUAdManager");
    }

    public class ABUAdUnit
    {
        public string codeId;

        public class Builder
        {
            ABUAdUnit unit = new ABUAdUnit();
            public Builder SetCodeId(string codeId) { unit.codeId = codeId; return this; }
            public Builder SetImageAcceptedSize(int width, int height) => this;
            public Builder SetRewardName(string name) => this;
            public Builder SetRewardAmount(int amount) => this;
            public Builder SetUserID(string userId) => this;
            public Builder SetMediaExtra(string extra) => this;
            public Builder SetExpressIfCan(bool express) => this;
            public Builder SetTTVideoOption(AndroidJavaObject option) => this;
            public ABUAdUnit Build() => unit;
        }
    }

    // The SDK answers from its own side, so every answer comes on a later frame.
    public class ABURewardVideoAd : MonoBehaviour
    {
        static ABURewardVideoAd dispatcher;
        static List<Action> answers = new List<Action>();

        static void Later(Action answer)
        {
            if (!dispatcher)
            {
                dispatcher = new GameObject("[ABU]").AddComponent<ABURewardVideoAd>();
                DontDestroyOnLoad(dispatcher.gameObject);
            }
            answers.Add(answer);
        }

        void Update()
        {
            var now = answers.ToArray();
            answers.Clear();
            foreach (var answer in now) answer();
        }

        public static void LoadRewardVideoAd(ABUAdUnit adUnit, ABURewardVideoAdCallback listener)
        {
            Debug.Log("[ABU] load reward video " + adUnit.codeId);
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("AD_FAIL")))
                Later(() => listener.OnError(20001, "暂无广告"));
            else
                Later(() => listener.OnRewardVideoAdLoad(adUnit));
        }

        public static void ShowRewardVideoAdWithRitScene(ABURewardAdInteractionCallback listener, Dictionary<string, object> extraInfos)
        {
            Later(() =>
            {
                Debug.Log("[ABU] reward video played");
                listener.OnAdShow();
                listener.OnVideoComplete();
                listener.OnRewardVerify(true);
                listener.OnAdClose();
            });
        }
    }
}

using UnityEngine;
/// <summary>
/// 游戏渠道枚举
/// </summary>
public class EnumGameChannel
{
    /// <summary>
    /// 官服
    /// </summary>
    public const string official = "official";
    /// <summary>
    /// taptap服
    /// </summary>
    public const string taptap = "taptap";
    /// <summary>
    /// 好游快爆
    /// </summary>
    public const string hykb = "hykb";
}

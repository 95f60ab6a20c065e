using UnityEngine;

/// <summary>
/// 汎用処理
/// </summary>
public static class Utility
{
    /// <summary>
    /// 確率(%)で成功したかどうか
    /// </summary>
    public static bool SuccessRandom(int percent)
    {
        // 0..99 from Range, so 0 never succeeds and 100 always does.
        return Random.Range(0, 100) < percent;
    }

    /// <summary>
    /// 時・分・秒を秒に変換
    /// </summary>
    public static int ConvertHMStoSec(int h, int m, int s)
    {
        return h * 3600 + m * 60 + s;
    }

    /// <summary>
    /// 1か-1をランダムに返す
    /// </summary>
    public static int GetPlusOrMinus()
    {
        return Random.Range(0, 2) == 0 ? -1 : 1;
    }
}

using UnityEngine;

/// <summary>
/// 時間計測（UpdateTimeを呼んだフレームだけ進む）
/// </summary>
public class TimeMeasurer : MonoBehaviour
{
    private float limitTime_;
    private float timerCount_;
    private bool isMeasuring_;

    /// <summary>
    /// 計測開始
    /// </summary>
    public void StartMesuaring(float limitTime)
    {
        limitTime_ = limitTime;
        timerCount_ = 0f;
        isMeasuring_ = true;
    }

    /// <summary>
    /// 経過時間を加算
    /// </summary>
    public void UpdateTime()
    {
        if (isMeasuring_)
        {
            timerCount_ += Time.deltaTime;
        }
    }

    /// <summary>
    /// 計測中かどうか
    /// </summary>
    public bool IsMeasuring()
    {
        return isMeasuring_;
    }

    /// <summary>
    /// 指定時間に達したかどうか
    /// </summary>
    public bool IsEnd()
    {
        return timerCount_ >= limitTime_;
    }

    /// <summary>
    /// 計測終了
    /// </summary>
    public void ResetTimer()
    {
        timerCount_ = 0f;
        isMeasuring_ = false;
    }

    /// <summary>
    /// 経過時間を取得
    /// </summary>
    public float GetTimerCount()
    {
        return timerCount_;
    }
}

using UnityEngine;

/// <summary>
/// シングルトンなMonoBehaviourの基底クラス
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance_;

    /// <summary>
    /// 最初のインスタンス（無ければnull）
    /// </summary>
    public static T Instance
    {
        get
        {
            // Found on first use, so it already works in another script's Awake or Start, before
            // this one's Awake has run. A destroyed instance is looked up again.
            if (instance_ == null)
            {
                instance_ = FindObjectOfType<T>();
            }
            return instance_;
        }
    }
}

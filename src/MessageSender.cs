/*
 * Forwards Unity SendMessage calls to a game object found by tag, found by name, or given
 * directly. The tag and name overloads only look the object up and pass it to the matching
 * SendWithObject overload, which is the one place that checks for null before sending. The params
 * overload packs any number of values into one object[], so the receiving method must take a
 * single object[] parameter.
 */
using UnityEngine;

/// <summary>
/// SendMessageの送信処理
/// 送り先が読み込まれたシーンに無ければ何もしない
/// 値を2つ以上渡すと、受け取り側には1つのobject[]で届く
/// </summary>
public static class MessageSender
{
    /// <summary>
    /// タグで探したオブジェクトへ送信
    /// </summary>
    public static void SendWithTag(string tag, string methodName)
    {
        SendWithObject(GameObject.FindWithTag(tag), methodName);
    }

    /// <summary>
    /// The generic value goes out as SendMessage's single object argument, so a value type is boxed
    /// on the way.
    /// </summary>
    public static void SendWithTag<T>(string tag, string methodName, T value)
    {
        SendWithObject<T>(GameObject.FindWithTag(tag), methodName, value);
    }

    public static void SendWithTag(string tag, string methodName, params object[] values)
    {
        SendWithObject(GameObject.FindWithTag(tag), methodName, values);
    }

    /// <summary>
    /// タグを持つ全てのオブジェクトへ送信
    /// </summary>
    public static void SendWithTagMulti(string tag, string methodName)
    {
        // Each object that carries the tag gets the message in turn.
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag(tag))
        {
            SendWithObject(obj, methodName);
        }
    }

    /// <summary>
    /// 名前で探したオブジェクトへ送信
    /// </summary>
    public static void Send<T>(string name, string methodName, T value)
    {
        SendWithObject<T>(GameObject.Find(name), methodName, value);
    }

    /// <summary>
    /// 指定オブジェクトへ送信
    /// </summary>
    public static void SendWithObject(GameObject obj, string methodName)
    {
        if (obj != null)
        {
            obj.SendMessage(methodName);
        }
    }

    public static void SendWithObject<T>(GameObject obj, string methodName, T value)
    {
        if (obj != null)
        {
            obj.SendMessage(methodName, value);
        }
    }

    public static void SendWithObject(GameObject obj, string methodName, params object[] values)
    {
        // Also reached by a single explicit object[]; either way the array goes as one argument.
        if (obj != null)
        {
            obj.SendMessage(methodName, (object)values);
        }
    }
}

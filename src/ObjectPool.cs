/*
 * Reuses instances of T in last-in, first-out order: Get pops the most recently released one, or
 * builds one with new T() when none is stored, and Release stores one back. Each optional callback
 * runs on the element as it is handed out or just before it is stored.
 */
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// オブジェクトの再利用
/// </summary>
public class ObjectPool<T> where T : new()
{
    private readonly Stack<T> stack_ = new Stack<T>();
    private readonly UnityAction<T> onGet_;
    private readonly UnityAction<T> onRelease_;

    public ObjectPool(UnityAction<T> onGet, UnityAction<T> onRelease)
    {
        onGet_ = onGet;
        onRelease_ = onRelease;
    }

    /// <summary>
    /// 取得（空なら生成）
    /// </summary>
    public T Get()
    {
        T element = stack_.Count == 0 ? new T() : stack_.Pop();
        if (onGet_ != null)
        {
            onGet_(element);
        }
        return element;
    }

    /// <summary>
    /// 返却
    /// </summary>
    public void Release(T element)
    {
        if (onRelease_ != null)
        {
            onRelease_(element);
        }
        stack_.Push(element);
    }
}

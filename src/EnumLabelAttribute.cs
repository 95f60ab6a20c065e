/*
 * Inspector attribute that records the enum type used to label a field.
 */
using System;
using UnityEngine;
/// <summary>
/// EnumToToggleを使ってEnumLabelにEnumの文字を割り当てないといけない　例：[EnumLabel(typeof(Hoge),"Big")]
///	EnumToToggleをinspector上のオブジェクトに詰め込まないといけない
/// </summary>
public class EnumLabelAttribute : PropertyAttribute
{
    public Type enumType;

    public EnumLabelAttribute(Type type)
    {
        enumType = type;
    }
}

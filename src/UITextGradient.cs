/*
 * Tints UI text vertices with a two-colour gradient along m_angle, multiplying each vertex colour
 * by a blend of m_color1 and m_color2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Text Gradient")]
public class UITextGradient : BaseMeshEffect
{
    [Range(-180f, 180f)]
    public float m_angle = 0f;
    public Color m_color1 = Color.white;
    public Color m_color2 = Color.white;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.enabled)
            return;

        Rect rect = graphic.rectTransform.rect;

        Vector2 dir = UIGradientUtils.RotationDir(m_angle);

        UIGradientUtils.Matrix2x3 localPositionMatrix = UIGradientUtils.LocalPositionMatrix(new Rect(0, 0, 1, 1), dir);
        UIVertex vertex = default(UIVertex);
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            // The i % 4 lookup treats every four vertices as one quad, so the gradient spans each
            // glyph's unit square rather than the whole rect.
            Vector2 pos = UIGradientUtils.VerticePositions[i % 4];
            Vector2 vPos = localPositionMatrix * pos;
            // Multiplying keeps the existing colour and alpha: at vPos.y of 0 the tint is
            // m_color2, and at 1 it is m_color1.
            vertex.color = vertex.color * Color.Lerp(m_color2, m_color1, vPos.y);
            vh.SetUIVertex(vertex, i);
        }
    }
}

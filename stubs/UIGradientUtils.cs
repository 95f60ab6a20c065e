// Stand-in for UIGradientUtils, the helper of a third-party Unity UI gradient effect. A plain
// stand-in written from its caller here (UITextGradient.cs): the math that places each vertex on
// the gradient. Nothing is drawn; the mesh effect only computes the colours.
using System;
using UnityEngine;

public static class UIGradientUtils
{
    /// <summary>
    /// An affine map of the plane: a 2x2 matrix (m00 m01 / m10 m11) and a translation (m02, m12).
    /// </summary>
    public struct Matrix2x3
    {
        public float m00, m01, m02;
        public float m10, m11, m12;

        public Matrix2x3(float m00, float m01, float m02, float m10, float m11, float m12)
        {
            this.m00 = m00; this.m01 = m01; this.m02 = m02;
            this.m10 = m10; this.m11 = m11; this.m12 = m12;
        }

        public static Vector2 operator *(Matrix2x3 m, Vector2 v)
        {
            return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
        }
    }

    /// <summary>
    /// The corners of the unit square in the order a UI text quad lists its four vertices:
    /// top-left, top-right, bottom-right, bottom-left.
    /// </summary>
    public static readonly Vector2[] VerticePositions =
    {
        new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f), new Vector2(0f, 0f),
    };

    /// <summary>
    /// The unit vector angle degrees counter-clockwise from the x axis.
    /// </summary>
    public static Vector2 RotationDir(float angle)
    {
        float radian = angle * MathF.PI / 180f;
        return new Vector2(MathF.Cos(radian), MathF.Sin(radian));
    }

    /// <summary>
    /// Maps a point of rect into the gradient's frame, whose x axis is dir and whose y axis is dir
    /// turned 90 degrees counter-clockwise: both run from 0 to 1 across the rect. With dir (1, 0)
    /// it is the rect's own normalised position (y 0 at the bottom, 1 at the top).
    /// </summary>
    public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
    {
        Vector2 perp = new Vector2(-dir.y, dir.x);
        float halfW = rect.width * 0.5f;
        float halfH = rect.height * 0.5f;
        Vector2 center = new Vector2(rect.x + halfW, rect.y + halfH);

        // Half the rect's extent along each axis; the scale makes the extent 1.
        float extentX = MathF.Abs(halfW * dir.x) + MathF.Abs(halfH * dir.y);
        float extentY = MathF.Abs(halfW * perp.x) + MathF.Abs(halfH * perp.y);
        float scaleX = extentX > 0f ? 0.5f / extentX : 0f;
        float scaleY = extentY > 0f ? 0.5f / extentY : 0f;

        return new Matrix2x3(
            dir.x * scaleX, dir.y * scaleX, 0.5f - (center.x * dir.x + center.y * dir.y) * scaleX,
            perp.x * scaleY, perp.y * scaleY, 0.5f - (center.x * perp.x + center.y * perp.y) * scaleY);
    }
}

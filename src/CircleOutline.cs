/*
 * Draws a multi-ring outline behind a UI graphic by placing rings of shadow copies around the
 * original vertices. Each ring sits farther out than the one inside it and has more samples. The
 * three clamped properties set the ring count, the samples on the first ring and the samples added
 * per ring. Each setter marks the graphic's vertices dirty so the mesh is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class CircleOutline : ModifiedShadow
{
    [SerializeField]
    private int m_circleCount = 2;
    [SerializeField]
    private int m_firstSample = 4;
    [SerializeField]
    private int m_sampleIncrement = 2;

    public int circleCount
    {
        get
        {
            return m_circleCount;
        }

        set
        {
            m_circleCount = Mathf.Max(value, 1);
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }

    public int firstSample
    {
        get
        {
            return m_firstSample;
        }

        set
        {
            m_firstSample = Mathf.Max(value, 2);
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }

    public int sampleIncrement
    {
        get
        {
            return m_sampleIncrement;
        }

        set
        {
            m_sampleIncrement = Mathf.Max(value, 1);
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }



    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // The number of shadow copies is the series firstSample + (firstSample + increment) + and
        // so on, once per ring. With 2 rings, 4 first samples and increment 2, this is (8 + 2) * 2
        // / 2 = 10, so the capacity reserved is verts.Count * 11, which counts the original too.
        int n = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
        int capacity = verts.Count * (n + 1);
        if (verts.Capacity < capacity)
        {
            verts.Capacity = capacity;
        }

        int start = 0;
        int end = verts.Count;

        int sample = m_firstSample;
        // The ring radii step evenly out to effectDistance: with 2 rings and a distance of (2, 2),
        // the rings sit at 1 and 2.
        float iterationX = base.effectDistance.x / circleCount;
        float iterationY = base.effectDistance.y / circleCount;
        for (int circle = 1; circle <= m_circleCount; circle++)
        {
            float x = iterationX * circle;
            float y = iterationY * circle;
            float radIncrement = (Mathf.PI * 2) / sample;

            // Odd rings start half a step round, so the samples on neighbouring rings interleave:
            // ring 1 with 4 samples starts at 45 degrees and ring 2 starts at 0.
            float rad = (circle % 2) * radIncrement * 0.5f;       // 交互にする

            for (int i = 0; i < sample; i++)
            {
                // Each pass works on a window of end vertices at start. ApplyShadow leaves the
                // offset copy in that window and appends the originals after it, so moving start
                // forward keeps the originals last and drawn on top.
                int next = start + end;
                ApplyShadow(verts, effectColor, start, next, x * Mathf.Cos(rad), y * Mathf.Sin(rad));
                start = next;
                rad += radIncrement;
            }

            sample += m_sampleIncrement;
        }
    }
}

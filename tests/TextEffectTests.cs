// Text effects (no view uses them, so each test builds its text): outline copies, the circular
// outline's rings, the colour gradient, and a canvas's camera and sorting layer.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextEffectTests
{
	static readonly Color Blue = new Color(0f, 0f, 1f, 1f);

	static Text NewText(string text)
	{
		var t = new GameObject("Label").AddComponent<Text>();
		t.fontSize = 10;
		t.text = text;
		return t;
	}

	/// <summary>The text's own mesh as a stream of triangles (two a quad: 0 1 2, 2 3 0).</summary>
	static List<UIVertex> Stream(IReadOnlyList<UIVertex> quads)
	{
		var stream = new List<UIVertex>();
		// Steps four vertices at a time, so the text's vertex count must be a multiple of four.
		// Each quad becomes two triangles by the 0 1 2, 2 3 0 pattern.
		for (int q = 0; q < quads.Count; q += 4)
			foreach (int i in new[] { 0, 1, 2, 2, 3, 0 }) stream.Add(quads[q + i]);
		return stream;
	}

	[Fact]
	public void Outline8DrawsEightOffsetCopiesBehindTheText()
	{
		using (var game = new Game())
		{
			Text text = NewText("Hi");
			List<UIVertex> plain = Stream(text.MeshVertices);
			var outline = text.gameObject.AddComponent<Outline8>();
			outline.effectColor = Blue;
			outline.effectDistance = new Vector2(2f, 3f);
			// The wait gives the added effect time to rebuild the text's mesh before it is read.
			game.Wait(0.1f);

			IReadOnlyList<UIVertex> mesh = text.MeshVertices;
			int n = plain.Count;
			// Eight shifted copies plus the original text give nine blocks of n stream vertices.
			Assert.Equal(9 * n, mesh.Count);
			int block = 0;
			// With x in the outer loop and y inner, skipping the centre, the blocks run (-1,-1),
			// (-1,0), (-1,1), (0,-1), (0,1), (1,-1), (1,0), (1,1). For example, block 3 is (0,-1),
			// shifted by (0,-3).
			for (int x = -1; x <= 1; x++)
				for (int y = -1; y <= 1; y++)
				{
					if (x == 0 && y == 0) continue;
					for (int i = 0; i < n; i++)
					{
						Assert.Equal(plain[i].position + new Vector3(2f * x, 3f * y, 0f), mesh[block * n + i].position);
						Assert.Equal((Color32)Blue, mesh[block * n + i].color);
					}
					block++;
				}
			// The unshifted text comes last, so it is drawn over its outline.
			Assert.Equal(plain, mesh.Skip(8 * n));
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void CircleOutlineRingsFollowTheirSettingsAndSetDirtyRebuildsEachFrame()
	{
		using (var game = new Game())
		{
			Text text = NewText("A");
			int n = Stream(text.MeshVertices).Count;
			var outline = text.gameObject.AddComponent<CircleOutline>();
			outline.effectDistance = new Vector2(6f, 6f);
			text.gameObject.AddComponent<SetDirty>().m_graphic = text;
			game.Wait(0.1f);
			// With default settings the outline adds two rings, of four and six copies, ahead of
			// the original.
			Assert.Equal(n * (1 + 4 + 6), text.MeshVertices.Count);

			// Serialized fields, set as a prefab would: only SetDirty's per-frame rebuild picks them up.
			foreach (var (field, value) in new[] { ("m_circleCount", 3), ("m_firstSample", 4), ("m_sampleIncrement", 3) })
				typeof(CircleOutline).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(outline, value);
			// With three rings, a first ring of four samples and three more per ring, the rings
			// hold 4, 7 and 10 copies.
			game.Wait(0.1f);

			IReadOnlyList<UIVertex> mesh = text.MeshVertices;
			Assert.Equal(n * (1 + 4 + 7 + 10), mesh.Count);
			// The original text is the last block, so its first vertex is the reference point for
			// every copy.
			Vector3 origin = mesh[mesh.Count - n].position;
			// There are 21 = 4 + 7 + 10 copy blocks. Rounding each block's distance from the
			// origin groups them into rings at radii 2, 4 and 6, which evenly divide the distance
			// of 6.
			var rings = Enumerable.Range(0, 21).Select(b => (Vector2)(mesh[b * n].position - origin))
				.GroupBy(d => (int)System.Math.Round(d.magnitude)).ToDictionary(g => g.Key, g => g.Count());
			Assert.Equal(new Dictionary<int, int> { { 2, 4 }, { 4, 7 }, { 6, 10 } }, rings);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void UITextGradientColoursEachCharacterFromColor2AtTheBottomToColor1AtTheTop()
	{
		using (var game = new Game())
		{
			Text text = NewText("Hi");
			var gradient = text.gameObject.AddComponent<UITextGradient>();
			gradient.m_color1 = Color.red;
			gradient.m_color2 = Blue;
			game.Wait(0.1f);

			IReadOnlyList<UIVertex> mesh = text.MeshVertices;
			// "Hi" makes two quads, and the gradient only recolours, so the count stays at eight.
			Assert.Equal(8, mesh.Count);
			for (int i = 0; i < mesh.Count; i++)
				Assert.Equal((Color32)(i % 4 < 2 ? Color.red : Blue), mesh[i].color);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void CanvasCameraSettingPutsItsCanvasOnTheMainCameraAndItsSortingLayer()
	{
		using (var game = new Game())
		{
			var go = new GameObject("EffectCanvas");
			var canvas = go.AddComponent<Canvas>();
			// FRONT is expected to select the sorting layer named "Front".
			go.AddComponent<CanvasCameraSetting>().layer_ = CanvasCameraSetting.SortingLayer.FRONT;
			game.Wait(0.1f);

			Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
			Assert.NotNull(canvas.worldCamera);
			Assert.Same(Camera.main, canvas.worldCamera);
			Assert.Equal("Front", canvas.sortingLayerName);
			Assert.Empty(game.Errors);
		}
	}
}

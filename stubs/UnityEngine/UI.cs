// Stand-in for Unity's UI (UnityEngine.UI and the Canvas types of UnityEngine): Canvas,
// CanvasGroup, Graphic, Text, Image, Selectable, Button, Toggle, ScrollRect, GridLayoutGroup, the
// mesh effects (BaseMeshEffect, Shadow) with VertexHelper and UIVertex. Written from the callers;
// not Unity. Nothing is drawn, but a graphic whose vertices are dirty is rebuilt at the start of
// the next frame (or when MeshVertices is read): one quad for an Image, a quad of 4 vertices per
// visible character of a Text, handed to the object's BaseMeshEffects; MeshVertices keeps the
// result. Each component keeps its data in serialized fields (prefab JSON sets them by field or
// property name: "text", "fontSize", "color", "sprite", "interactable", "onClick", "isOn",
// "onValueChanged", "content", "movementType", "cellSize", "spacing", ...), so clones keep it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	/// <summary>A disabled Canvas shows nothing and takes no taps.</summary>
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	/// <summary>interactable false makes the Selectables below it not interactable, blocksRaycasts false keeps taps from them.</summary>
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	[Serializable]
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Vector4 tangent;
		public Color32 color;
		public Vector2 uv0;
		public static UIVertex simpleVert
		{
			get { return new UIVertex { normal = new Vector3(0, 0, -1), tangent = new Vector4(1, 0, 0, -1), color = new Color32(255, 255, 255, 255) }; }
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>A mesh being built: vertices and triangle indices.</summary>
	public class VertexHelper
	{
		readonly List<UIVertex> verts_ = new List<UIVertex>();
		readonly List<int> indices_ = new List<int>();

		public int currentVertCount { get { return verts_.Count; } }
		public void Clear() { verts_.Clear(); indices_.Clear(); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts_[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { verts_[i] = vertex; }
		public void AddVert(UIVertex v) { verts_.Add(v); }
		public void AddTriangle(int idx0, int idx1, int idx2) { indices_.Add(idx0); indices_.Add(idx1); indices_.Add(idx2); }
		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = verts_.Count;
			foreach (UIVertex v in verts) AddVert(v);
			AddTriangle(start, start + 1, start + 2);
			AddTriangle(start + 2, start + 3, start);
		}
		/// <summary>Replaces the mesh with the stream: three vertices a triangle.</summary>
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			if (verts == null) return;
			Clear();
			verts_.AddRange(verts);
			for (int i = 0; i < verts.Count; i++) indices_.Add(i);
		}
		/// <summary>The mesh as a stream: the vertices of each triangle in turn.</summary>
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			if (stream == null) return;
			stream.Clear();
			foreach (int i in indices_) stream.Add(verts_[i]);
		}
		internal List<UIVertex> Vertices() { return verts_.ToList(); }
	}

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		bool verticesDirty_;
		List<UIVertex> mesh_ = new List<UIVertex>();

		public virtual Color color
		{
			get { return m_Color; }
			set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
		}
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		protected override void OnEnable()
		{
			base.OnEnable();
			SetAllDirty();
		}

		public virtual void SetAllDirty() { SetVerticesDirty(); }

		/// <summary>The vertices are rebuilt at the start of the next frame (or when read), if still active.</summary>
		public virtual void SetVerticesDirty()
		{
			if (!IsActive() || verticesDirty_) return;
			verticesDirty_ = true;
			Engine.AddPump(() =>
			{
				if (verticesDirty_ && !destroyed_ && IsActive()) Rebuild();
				verticesDirty_ = false;
				return true;
			});
		}

		/// <summary>Stand-in only: the vertices of the last rebuild, after the mesh effects.</summary>
		public IReadOnlyList<UIVertex> MeshVertices
		{
			get
			{
				if (verticesDirty_ && IsActive()) Rebuild();
				verticesDirty_ = false;
				return mesh_;
			}
		}

		void Rebuild()
		{
			verticesDirty_ = false;
			var vh = new VertexHelper();
			OnPopulateMesh(vh);
			foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
			{
				try { effect.ModifyMesh(vh); }
				catch (Exception e) { Debug.LogException(e); }
			}
			mesh_ = vh.Vertices();
		}

		/// <summary>One quad over the rect, in the graphic's colour.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = rectTransform.rect;
			vh.Clear();
			vh.AddUIVertexQuad(new[]
			{
				Vertex(r.xMin, r.yMin, 0, 0), Vertex(r.xMin, r.yMax, 0, 1), Vertex(r.xMax, r.yMax, 1, 1), Vertex(r.xMax, r.yMin, 1, 0),
			});
		}

		protected UIVertex Vertex(float x, float y, float u, float v)
		{
			UIVertex vert = UIVertex.simpleVert;
			vert.position = new Vector3(x, y, 0);
			vert.color = color;
			vert.uv0 = new Vector2(u, v);
			return vert;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite
		{
			get { return m_Sprite; }
			set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); }
		}
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		[SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
		static readonly Regex tags_ = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

		public virtual string text
		{
			get { return m_Text; }
			set { value = value ?? ""; if (m_Text == value) return; m_Text = value; SetVerticesDirty(); }
		}
		public int fontSize
		{
			get { return m_FontSize; }
			set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); }
		}
		public TextAnchor alignment
		{
			get { return m_Alignment; }
			set { if (m_Alignment == value) return; m_Alignment = value; SetVerticesDirty(); }
		}

		/// <summary>A quad (top-left, top-right, bottom-right, bottom-left) per visible character, fontSize square, line by line from the rect's top-left.</summary>
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			Rect r = rectTransform.rect;
			float size = m_FontSize;
			string[] lines = tags_.Replace(m_Text, "").Split('\n');
			for (int line = 0; line < lines.Length; line++)
			{
				for (int col = 0; col < lines[line].Length; col++)
				{
					char ch = lines[line][col];
					if (char.IsWhiteSpace(ch) || char.IsControl(ch)) continue;
					float x = r.xMin + col * size, y = r.yMax - line * size;
					vh.AddUIVertexQuad(new[] { Vertex(x, y, 0, 1), Vertex(x + size, y, 1, 1), Vertex(x + size, y - size, 1, 0), Vertex(x, y - size, 0, 0) });
				}
			}
		}
	}

	/// <summary>Calls ModifyMesh on the mesh of the Graphic beside it each time that is rebuilt.</summary>
	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }

		protected override void OnEnable()
		{
			base.OnEnable();
			if (graphic != null) graphic.SetVerticesDirty();
		}

		protected override void OnDisable()
		{
			if (graphic != null) graphic.SetVerticesDirty();
			base.OnDisable();
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	/// <summary>Appends a shifted copy in effectColor behind the mesh, as Unity's Shadow does.</summary>
	public class Shadow : BaseMeshEffect
	{
		[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
		[SerializeField] bool m_UseGraphicAlpha = true;

		public Color effectColor
		{
			get { return m_EffectColor; }
			set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}
		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			set { m_EffectDistance = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}

		/// <summary>For verts[start..end): appends the vertex unchanged and turns the original into its shadow (moved by x, y, in color).</summary>
		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			for (int i = start; i < end; i++)
			{
				UIVertex vt = verts[i];
				verts.Add(vt);
				Vector3 p = vt.position;
				p.x += x;
				p.y += y;
				vt.position = p;
				Color32 c = color;
				if (m_UseGraphicAlpha) c.a = (byte)(c.a * verts[i].color.a / 255);
				vt.color = c;
				verts[i] = vt;
			}
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;
			var output = new List<UIVertex>();
			vh.GetUIVertexStream(output);
			ApplyShadow(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
			vh.Clear();
			vh.AddUIVertexTriangleStream(output);
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		[SerializeField] Transition m_Transition = Transition.ColorTint;
		[SerializeField] bool m_Interactable = true;

		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Animator animator { get { return GetComponent<Animator>(); } }

		/// <summary>False when interactable is off, or a CanvasGroup above (up to one that ignores its parents) has interactable off.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>().Where(g => g.enabled))
				{
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}

		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		/// <summary>Invokes onClick if the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		/// <summary>Setting a new value fires onValueChanged.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				m_OnValueChanged.Invoke(m_IsOn);
			}
		}

		/// <summary>Flips isOn if the toggle is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	/// <summary>Keeps its settings; nothing scrolls by itself (pages are turned by code).</summary>
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[SerializeField] RectTransform m_Content;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] MovementType m_MovementType = MovementType.Elastic;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public Vector2 velocity { get; set; }

		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void StopMovement() { velocity = Vector2.zero; }
	}

	/// <summary>Keeps cell size and spacing; children are not laid out.</summary>
	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
	}
}

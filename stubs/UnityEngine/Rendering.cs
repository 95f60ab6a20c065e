// Stand-in for Unity's rendering components the scripts use: Renderer, SpriteRenderer, SpriteMask,
// MaterialPropertyBlock, Shader.PropertyToID and Camera (with Ray). Nothing is drawn: the
// components keep what the scripts set (a renderer keeps the last property block set on it, so
// the texture set as "_MainTex" can be read back). Written from the callers; not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Shader
	{
		static readonly Dictionary<string, int> ids_ = new Dictionary<string, int>();
		public static int PropertyToID(string name)
		{
			if (!ids_.TryGetValue(name, out int id)) ids_[name] = id = ids_.Count + 1;
			return id;
		}
	}

	public sealed class MaterialPropertyBlock
	{
		internal readonly Dictionary<int, Texture> textures_ = new Dictionary<int, Texture>();
		public void Clear() { textures_.Clear(); }
		public void SetTexture(int nameID, Texture value) { textures_[nameID] = value; }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public Texture GetTexture(int nameID) { return textures_.TryGetValue(nameID, out Texture t) ? t : null; }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
		internal void CopyFrom(MaterialPropertyBlock other)
		{
			textures_.Clear();
			if (other != null) foreach (var p in other.textures_) textures_[p.Key] = p.Value;
		}
	}

	/// <summary>A Behaviour here, so "enabled" is kept by clones and the prefab JSON.</summary>
	public class Renderer : Behaviour
	{
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int sortingOrder;
		readonly MaterialPropertyBlock block_ = new MaterialPropertyBlock();

		/// <summary>Copies the renderer's block into properties.</summary>
		public void GetPropertyBlock(MaterialPropertyBlock properties) { properties.CopyFrom(block_); }
		/// <summary>Keeps a copy of properties (null clears).</summary>
		public void SetPropertyBlock(MaterialPropertyBlock properties) { block_.CopyFrom(properties); }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class SpriteMask : Renderer
	{
		public Sprite sprite;
		public bool isCustomRangeActive;
		public int frontSortingLayerID;
		public int backSortingLayerID;
		public int frontSortingOrder;
		public int backSortingOrder;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	/// <summary>The screen maps to the world one to one: a screen point (x, y) is the world point (x, y).</summary>
	public sealed class Camera : Behaviour
	{
		/// <summary>The enabled Camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -10f), new Vector3(0f, 0f, 1f)); }
	}
}

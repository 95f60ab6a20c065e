// Stand-in for Unity's 2D physics as the scripts use it: Collider2D, BoxCollider2D, Bounds and
// Physics2D.Raycast, which hits the active, enabled box colliders under the ray's start point
// (in x and y). Written from the callers; not Unity.
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		/// <summary>World position + offset, ± size / 2.</summary>
		public override Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x, size.y, 0f)); } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector2 point { get; internal set; }
	}

	public static class Physics2D
	{
		/// <summary>The first active, enabled BoxCollider2D whose rectangle contains origin; the direction is not followed.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (GameObject go in Engine.LiveObjects().Where(g => g.activeInHierarchy))
				foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
				{
					if (!box.enabled) continue;
					Bounds b = box.bounds;
					if (origin.x >= b.min.x && origin.x <= b.max.x && origin.y >= b.min.y && origin.y <= b.max.y)
						return new RaycastHit2D { collider = box, point = origin };
				}
			return default(RaycastHit2D);
		}
	}
}

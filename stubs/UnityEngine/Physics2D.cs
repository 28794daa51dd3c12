// Stand-in for the game engine's 2D physics, a plain one: bodies fall and move by their velocity,
// colliders are boxes sized by scale (a circle by its bounding square), a pair reports
// OnTriggerEnter2D or OnCollisionEnter2D on the step it starts to touch, a solid contact pushes
// the moving body out, and Linecast finds colliders on the layers of a mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The box follows only the scale; offset and rotation are ignored, unlike Unity, whose box
	/// turns with the transform. A circle's sides also scale per axis here, while Unity scales a
	/// circle's radius by the larger of the x and y scales.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;

		public void AddForce(Vector2 force) { velocity += force * (0.02f / Math.Max(mass, 1e-4f)); }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal abstract Vector2 HalfSize { get; }

		internal Rigidbody2D body { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal Vector2 Min { get { return (Vector2)transform.position - Extent; } }
		internal Vector2 Max { get { return (Vector2)transform.position + Extent; } }

		Vector2 Extent
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(HalfSize.x * Math.Abs(s.x), HalfSize.y * Math.Abs(s.y));
			}
		}

		internal bool Live { get { return !destroyed && enabledFlag && !Host.pendingDestroy.Contains(this) && !Host.pendingDestroy.Contains(gameObject) && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 HalfSize { get { return size / 2; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 HalfSize { get { return new Vector2(radius, radius); } }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> names = new Dictionary<string, int>();

		/// <summary>Host: names a layer.</summary>
		public static void SetLayerName(int layer, string name) { names[name] = layer; }

		/// <summary>
		/// A layer that was not named through SetLayerName gives -1, and this includes built-in
		/// names such as Default; Unity knows its built-in layer names without being told.
		/// </summary>
		public static int NameToLayer(string layerName) { return names.TryGetValue(layerName, out int layer) ? layer : -1; }
	}

	public static class Physics2D
	{
		/// <summary>
		/// A float for the y axis in this stub; Unity's Physics2D.gravity is a settable Vector2.
		/// </summary>
		public const float gravity = -9.81f;
		const float Friction = 0.4f;
		internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D b in Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
			{
				b.velocity.y += gravity * b.gravityScale * dt;
				b.transform.position += (Vector3)(b.velocity * dt);
			}
			List<Collider2D> all = Host.Objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live).ToList();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ba = a.body, bb = b.body;
					if ((ba == null && bb == null) || ba == bb || !a.Live || !b.Live || !Overlap(a, b)) continue;
					touching.Add((a, b));
					bool isNew = !contacts.Contains((a, b));
					// Only the enter messages are sent here; Unity also sends OnTriggerStay2D,
					// OnTriggerExit2D and the matching collision Stay and Exit messages.
					if (a.isTrigger || b.isTrigger)
					{
						if (!isNew) continue;
						a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
						if (a.Live && b.Live) b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
						continue;
					}
					Rigidbody2D moving = bb == null || (ba != null && ba.velocity.sqrMagnitude >= bb.velocity.sqrMagnitude) ? ba : bb;
					PushOut(moving, moving == ba ? a : b, moving == ba ? b : a, dt);
					if (!isNew) continue;
					a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b }, SendMessageOptions.DontRequireReceiver);
					if (a.Live && b.Live) b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a }, SendMessageOptions.DontRequireReceiver);
				}
			}
			contacts.Clear();
			contacts.UnionWith(touching);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			const float skin = 0.01f;
			Vector2 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x < bmax.x + skin && bmin.x < amax.x + skin && amin.y < bmax.y + skin && bmin.y < amax.y + skin;
		}

		/// <summary>Moves the body out along the shorter axis and stops it on that axis; resting on top slows it by friction.</summary>
		static void PushOut(Rigidbody2D body, Collider2D mine, Collider2D other, float dt)
		{
			Vector2 amin = mine.Min, amax = mine.Max, bmin = other.Min, bmax = other.Max;
			float dx = amax.x - bmin.x < bmax.x - amin.x ? bmin.x - amax.x : bmax.x - amin.x;
			float dy = amax.y - bmin.y < bmax.y - amin.y ? bmin.y - amax.y : bmax.y - amin.y;
			if (Math.Abs(dy) <= Math.Abs(dx))
			{
				body.transform.position += new Vector3(0, dy, 0);
				body.velocity.y = 0;
				if (dy > 0) body.velocity.x -= Math.Sign(body.velocity.x) * Math.Min(Math.Abs(body.velocity.x), Friction * -gravity * body.gravityScale * dt);
			}
			else
			{
				body.transform.position += new Vector3(dx, 0, 0);
				body.velocity.x = 0;
			}
		}

		/// <summary>The nearest collider on the mask's layers that the segment crosses.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			Collider2D best = null;
			float bestT = float.MaxValue;
			foreach (Collider2D c in Host.Objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float t = SegmentEnters(start, end, c.Min, c.Max);
				if (t < bestT)
				{
					bestT = t;
					best = c;
				}
			}
			return new RaycastHit2D { collider = best };
		}

		/// <summary>Where along the segment (0 to 1) it enters the box, or MaxValue.</summary>
		static float SegmentEnters(Vector2 s, Vector2 e, Vector2 min, Vector2 max)
		{
			float t0 = 0, t1 = 1;
			float[] from = { s.x, s.y }, d = { e.x - s.x, e.y - s.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
			for (int k = 0; k < 2; k++)
			{
				if (Math.Abs(d[k]) < 1e-7f)
				{
					if (from[k] < lo[k] || from[k] > hi[k]) return float.MaxValue;
					continue;
				}
				float a = (lo[k] - from[k]) / d[k], b = (hi[k] - from[k]) / d[k];
				t0 = Math.Max(t0, Math.Min(a, b));
				t1 = Math.Min(t1, Math.Max(a, b));
			}
			return t0 <= t1 ? t0 : float.MaxValue;
		}
	}
}

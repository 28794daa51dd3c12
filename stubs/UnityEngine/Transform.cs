// Stand-in for the game engine's Transform: local values, a parent hierarchy whose position,
// rotation and scale the world values follow, Find and LookAt.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>
		/// Multiplies the scales axis by axis and leaves rotation out; Unity's lossyScale takes a
		/// rotated parent into account.
		/// </summary>
		public Vector3 lossyScale { get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTransform is null ? r : parentTransform.TransformPoint(r);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(parentTransform is null)) p = parentTransform.InverseTransformPoint(p);
			Vector3 r = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(r.x, localScale.x), Div(r.y, localScale.y), Div(r.z, localScale.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (!(parentTransform is null)) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (!(newParent is null)) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent is null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) Host.ActivationChanged(gameObject, !wasActive);
		}

		/// <summary>A direct child by name, or null.</summary>
		public Transform Find(string childName) { return children.Find(c => c.gameObject.name == childName); }

		public void Translate(Vector3 delta) { position += rotation * delta; }

		/// <summary>Turns the forward axis towards the target, keeping up as close to world up as it can.</summary>
		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			float yaw = System.MathF.Atan2(d.x, d.z) * 180f / System.MathF.PI;
			float pitch = -System.MathF.Atan2(d.y, System.MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180f / System.MathF.PI;
			rotation = Quaternion.Euler(pitch, yaw, 0);
		}
	}
}

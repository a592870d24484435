// Stand-in for the Unity engine's physics (Rigidbody, Collider, SphereCollider, CharacterController, Collision,
// Physics.Raycast): colliders are spheres and have no contact response; one step a frame moves the bodies and
// sends OnTriggerEnter or OnCollisionEnter when two colliders start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1.0f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		Vector3? m_NextPosition;
		Quaternion? m_NextRotation;

		public Vector3 position { get { return transform.position; } }
		public Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

		// A force over one physics step; a kinematic body takes none.
		public void AddForce(Vector3 a_Force)
		{
			if (!isKinematic)
			{
				velocity = velocity + a_Force / mass * Time.fixedDeltaTime;
			}
		}

		public void AddForce(float a_X, float a_Y, float a_Z) { AddForce(new Vector3(a_X, a_Y, a_Z)); }
		public void MovePosition(Vector3 a_Position) { m_NextPosition = a_Position; }
		public void MoveRotation(Quaternion a_Rotation) { m_NextRotation = a_Rotation; }

		internal void Step(float a_Seconds)
		{
			// A non-kinematic body drops its pending MovePosition and MoveRotation here, while
			// Unity moves such a body too.
			if (m_NextPosition.HasValue && isKinematic)
			{
				transform.position = m_NextPosition.Value;
			}
			if (m_NextRotation.HasValue && isKinematic)
			{
				transform.rotation = m_NextRotation.Value;
			}
			m_NextPosition = null;
			m_NextRotation = null;
			if (isKinematic)
			{
				return;
			}
			if (useGravity)
			{
				velocity = velocity + Physics.gravity * a_Seconds;
			}
			transform.position = transform.position + velocity * a_Seconds;
			float speed = angularVelocity.magnitude;
			if (speed > 0.0f)
			{
				transform.rotation = Quaternion.AngleAxis(speed * a_Seconds * 180.0f / (float)Math.PI, angularVelocity) * transform.rotation;
			}
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }
	}

	// Moves without colliding.
	public class CharacterController : Component
	{
		public void Move(Vector3 a_Motion) { transform.position = transform.position + a_Motion; }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0.0f, -9.81f, 0.0f);
		internal static HashSet<(SphereCollider, SphereCollider)> s_Overlaps = new HashSet<(SphereCollider, SphereCollider)>();

		// The nearest sphere in the mask's layers that the ray enters within the distance.
		public static bool Raycast(Ray a_Ray, out RaycastHit a_Hit, float a_Distance, int a_LayerMask)
		{
			a_Hit = new RaycastHit();
			float nearest = a_Distance;
			bool found = false;
			foreach (SphereCollider collider in Scene.Live<SphereCollider>())
			{
				if ((a_LayerMask & (1 << collider.gameObject.layer)) == 0)
				{
					continue;
				}
				Vector3 toCenter = collider.worldCenter - a_Ray.origin;
				float along = Vector3.Dot(toCenter, a_Ray.direction);
				float apart = Vector3.Dot(toCenter, toCenter) - along * along;
				float inside = collider.radius * collider.radius - apart;
				float entry = along - (float)Math.Sqrt(Math.Max(inside, 0.0f));
				if (inside >= 0.0f && entry >= 0.0f && entry <= nearest)
				{
					nearest = entry;
					a_Hit = new RaycastHit { point = a_Ray.origin + a_Ray.direction * entry, transform = collider.transform };
					found = true;
				}
			}
			return found;
		}

		internal static void Step()
		{
			foreach (Rigidbody body in Scene.Live<Rigidbody>())
			{
				body.Step(Time.fixedDeltaTime);
			}
			var colliders = Scene.Live<SphereCollider>().ToList();
			var overlaps = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < colliders.Count; ++i)
			{
				for (int j = i + 1; j < colliders.Count; ++j)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					// Unity sends these messages only when one collider of the pair has a
					// Rigidbody; this stub needs none and tests spheres only.
					if (a.gameObject != b.gameObject && Vector3.Distance(a.worldCenter, b.worldCenter) < a.radius + b.radius)
					{
						overlaps.Add((a, b));
					}
				}
			}
			var entered = overlaps.Where(pair => !s_Overlaps.Contains(pair)).ToList();
			s_Overlaps = overlaps;
			foreach (var (a, b) in entered)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Scene.SendAll(a.gameObject, "OnTriggerEnter", b);
					Scene.SendAll(b.gameObject, "OnTriggerEnter", a);
				}
				else
				{
					Vector3 between = a.worldCenter + (b.worldCenter - a.worldCenter) * (a.radius / (a.radius + b.radius));
					var collision = new Collision { contacts = new[] { new ContactPoint { point = between } } };
					Scene.SendAll(a.gameObject, "OnCollisionEnter", collision);
					Scene.SendAll(b.gameObject, "OnCollisionEnter", collision);
				}
			}
		}
	}
}

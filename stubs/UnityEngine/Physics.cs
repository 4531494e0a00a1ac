// Stand-in for UnityEngine's physics, rendering and audio components, as far as the scripts call them:
// colliders are spheres (transform position and radius) that OverlapSphere, Raycast and Linecast test;
// rigidbodies move by their velocity each frame; cameras, renderers and sounds keep their settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
	}

	/// <summary>A sphere of radius around the transform's position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public static class Physics
	{
		const int AllLayers = ~0;

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled && c.gameObject.Active && (layerMask & (1 << c.gameObject.layer)) != 0)
					yield return c;
			}
		}

		/// <summary>There is no collision simulation, so nothing to ignore.</summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if (Vector3.Distance(position, c.transform.position) <= radius + c.radius)
					found.Add(c);
			return found.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = float.PositiveInfinity;
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 m = origin - c.transform.position;
				float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - c.radius * c.radius;
				float disc = b * b - q;
				if (disc < 0)
					continue;
				float t = -b - (float)Math.Sqrt(disc);
				// An origin inside the sphere counts as a hit at distance 0; Unity's raycasts do
				// not detect a collider that contains the origin.
				if (t < 0)
					t = 0;
				if (q > 0 && b > 0 || t > maxDistance || t >= hitInfo.distance)
					continue;
				hitInfo.collider = c;
				hitInfo.distance = t;
				hitInfo.point = origin + d * t;
				hitInfo.normal = (hitInfo.point - c.transform.position).normalized;
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = AllLayers)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;

		public Vector3 position
		{
			get { return transform.position; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
		}

		/// <summary>A continuous force over one step, as Unity's default ForceMode.Force.</summary>
		public void AddForce(Vector3 force)
		{
			// Velocity changes at once, scaled by Time.deltaTime; Unity applies the force at the
			// next physics step over the fixed timestep.
			velocity = velocity + force * (Time.deltaTime / mass);
		}

		internal static void Move()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody r = (Rigidbody)o;
				if (r.gameObject.Active)
					r.transform.position = r.transform.position + r.velocity * Time.deltaTime;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		public Bounds bounds
		{
			// This is always a unit cube at the position; Unity derives a renderer's bounds from
			// what it draws.
			get { return new Bounds(transform.position, Vector3.one); }
		}
	}

	public class LineRenderer : Renderer
	{
		public readonly Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	/// <summary>Unity's default lens: 60 degrees vertical over the screen.</summary>
	public class Camera : Behaviour
	{
		static readonly float tan = (float)Math.Tan(Math.PI / 6);

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.Active && c.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		/// <summary>Nothing is drawn.</summary>
		public void Render()
		{
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = Screen.height / 2f;
			Vector3 d = new Vector3((position.x - Screen.width / 2f) / h * tan, (position.y - h) / h * tan, 1);
			return new Ray(transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Quaternion r = transform.rotation;
			Vector3 v = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - transform.position);
			float h = Screen.height / 2f;
			return new Vector3(Screen.width / 2f + v.x / v.z / tan * h, h + v.y / v.z / tan * h, v.z);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AnimationClip : Object
	{
	}

	/// <summary>Keeps its settings; nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1;
		public float pitch = 1;

		public void Play()
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}

	/// <summary>Holds no clips, so Play starts nothing.</summary>
	public class Animation : Behaviour
	{
		public bool isPlaying;

		public bool Play()
		{
			return false;
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 5;
	}
}

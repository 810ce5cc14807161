// Stand-in for the Unity engine, written from the game's calls (not Unity's code): camera, physics
// queries and rendering state. Nothing is drawn and no collision is solved.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum ForceMode { Acceleration = 5 }

	public struct LayerMask
	{
		private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		public int value;

		public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new() { value = value };
	}

	public static class Physics
	{
		public static Vector3 gravity = new(0, -9.81f, 0);

		// The nearest hit among the active colliders of the main physics whose layer is in the mask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			var ray = new Ray(origin, direction);
			hitInfo = default;
			bool found = false;
			foreach (Collider c in SceneManager.Live(false).Where(g => (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<Collider>()))
				if (c.Raycast(ray, out RaycastHit hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			return found;
		}
	}

	public struct PhysicsScene
	{
		internal SceneData scene;

		// Moves the rigidbodies of this scene under gravity, without collisions.
		public void Simulate(float step)
		{
			SceneData own = scene;
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => b.gameObject.scene.data == own))
			{
				body.velocity += Physics.gravity * step;
				body.transform.position += body.velocity * step;
			}
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.fixedDeltaTime;
	}

	// The shape of a die: a sphere of radius 0.5 in local space, scaled by the transform.
	public sealed class Collider : Component
	{
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float a = Vector3.Dot(d, d), b = Vector3.Dot(o, d), disc = b * b - a * (Vector3.Dot(o, o) - 0.25f);
			float t = (-b - MathF.Sqrt(disc)) / a;
			hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t };
			return disc >= 0 && t >= 0 && t <= maxDistance;
		}
	}

	// What the die touches; the host makes it, since the main scene is not simulated.
	public sealed class Collision
	{
		public Collision(GameObject other) => gameObject = other;

		public GameObject gameObject { get; }
	}

	public sealed class Camera : Component
	{
		internal const float ScreenWidth = 1920, ScreenHeight = 1080;
		public float fieldOfView = 60;

		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

		public Vector3 ScreenToViewportPoint(Vector3 p) => new(p.x / ScreenWidth, p.y / ScreenHeight, p.z);

		public Ray ScreenPointToRay(Vector3 p)
		{
			float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 v = ScreenToViewportPoint(p);
			return new Ray(transform.position, transform.rotation * new Vector3((2 * v.x - 1) * tan * ScreenWidth / ScreenHeight, (2 * v.y - 1) * tan, 1));
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public sealed class LineRenderer : Renderer
	{
		[SerializeField]
		private Vector3[] positions = Array.Empty<Vector3>();

		public int positionCount
		{
			get => positions.Length;
			set => Array.Resize(ref positions, value);
		}

		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public sealed class Canvas : Component
	{
		public float scaleFactor = 1;
	}
}

// Stand-in for Unity: scene objects and their components, with axis-aligned box colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class GameObject
{
	public string name;
	public Transform transform;
	public List<Component> components = new();

	public GameObject(string name)
	{
		this.name = name;
		transform = new Transform { gameObject = this };
		Engine.objects.Add(this);
	}

	public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
	public Renderer renderer => GetComponent(typeof(Renderer)) as Renderer;
	public Rigidbody rigidbody => GetComponent(typeof(Rigidbody)) as Rigidbody;
	public AudioSource audio => GetComponent(typeof(AudioSource)) as AudioSource;
	public void SendMessage(string name, object value = null) => Engine.Send(this, name, value);
	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

	public T AddComponent<T>() where T : Component, new()
	{
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}
}

public class Component
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public Renderer renderer => gameObject.renderer;
	public Rigidbody rigidbody => gameObject.rigidbody;
	public AudioSource audio => gameObject.audio;
	public Component GetComponent(Type type) => gameObject.GetComponent(type);
	public void SendMessage(string name, object value = null) => gameObject.SendMessage(name, value);

	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
	{
		var o = new GameObject(original.name + "(Clone)");
		o.transform.position = position;
		o.transform.rotation = rotation;
		foreach (var c in original.components)
		{
			var copy = (Component)c.MemberwiseClone();
			copy.gameObject = o;
			o.components.Add(copy);
		}
		return o;
	}

	public static void Destroy(GameObject o) => Engine.doomed.Add(o);
}

public class Transform : Component
{
	public Vector3 position;
	public Quaternion rotation;
}

public class MonoBehaviour : Component
{
	internal bool started;
	public void StartCoroutine(IEnumerator routine) => Engine.Begin(this, routine);
	public static void print(object message) => Engine.log(message.ToString());
}

public class Rigidbody : Component
{
	public Vector3 velocity, angularVelocity;
	public float mass = 1;
	public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
	/// <summary>
	/// Frame never applies angularVelocity, so torque never turns the object, unlike Unity.
	/// </summary>
	public void AddTorque(float x, float y, float z) => angularVelocity += new Vector3(x, y, z) * Time.deltaTime / mass;
}

public class Collider : Component
{
	public Vector3 size = new Vector3(1, 1, 1);

	/// <summary>
	/// Boxes stay aligned with the world axes and ignore rotation, unlike Unity's BoxCollider,
	/// which turns with its transform.
	/// </summary>
	internal bool Overlaps(Collider other)
	{
		Vector3 d = transform.position - other.transform.position, s = size + other.size;
		return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
	}
}

public struct RaycastHit
{
	public Collider collider;
}

public struct Ray
{
	public Vector3 origin, direction;

	public Ray(Vector3 origin, Vector3 direction)
	{
		this.origin = origin;
		this.direction = direction / (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
	}
}

public static class Physics
{
	// The nearest collider that the ray crosses within distance.
	public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
	{
		hit = new RaycastHit();
		foreach (var c in Engine.All<Collider>())
		{
			Vector3 lo = c.transform.position - c.size / 2, hi = c.transform.position + c.size / 2;
			// near starts at 0, so a ray that begins inside a box hits it; Unity's Raycast does
			// not detect colliders that contain its origin.
			float near = 0, far = distance;
			if (Slab(ray.origin.x, ray.direction.x, lo.x, hi.x, ref near, ref far)
				&& Slab(ray.origin.y, ray.direction.y, lo.y, hi.y, ref near, ref far)
				&& Slab(ray.origin.z, ray.direction.z, lo.z, hi.z, ref near, ref far))
			{
				distance = near;
				hit.collider = c;
			}
		}
		return hit.collider != null;
	}

	static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
	{
		if (direction == 0)
			return origin >= lo && origin <= hi;
		float a = (lo - origin) / direction, b = (hi - origin) / direction;
		near = Math.Max(near, Math.Min(a, b));
		far = Math.Min(far, Math.Max(a, b));
		return near <= far;
	}
}

// A perspective camera at its transform looking along +z, 60 degrees high; screen origin bottom-left.
public class Camera : Component
{
	public float nearClipPlane = 0.3f;
	/// <summary>
	/// This is simply the first Camera in the scene, unlike Unity, where Camera.main is the first
	/// enabled camera tagged MainCamera.
	/// </summary>
	public static Camera main => Engine.All<Camera>().FirstOrDefault();
	public static Camera mainCamera => main;

	public Vector3 ScreenToWorldPoint(Vector3 p)
	{
		float k = (float)Math.Tan(Math.PI / 6) * p.z * 2 / Screen.height;
		return transform.position + new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
	}

	public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
}

public class Renderer : Component
{
	Material shared = new Material();
	Renderer owner;

	// Each renderer gets its own copy of a shared material the first time it reads it.
	public Material material
	{
		get { if (owner != this) (shared, owner) = (new Material(shared), this); return shared; }
		set { shared = value; owner = null; }
	}
}

public class AudioSource : Component
{
	/// <summary>
	/// Only logs the clip's name, whereas Unity plays it.
	/// </summary>
	public void PlayOneShot(AudioClip clip) => Engine.log("sound " + clip.name);
}

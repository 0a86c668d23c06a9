// Stand-in for the Unity engine (not the engine): the objects, components and services that the
// scripts of src/ call, and the scene, input, time and quit state that the example sets and reads.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		// Copies the object with its components and children; the copy enters the scene.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static readonly List<GameObject> destroyed = new List<GameObject>();

		// As in the engine, the object stays until the end of the frame.
		public static void Destroy(GameObject obj) => destroyed.Add(obj);

		// The host calls this at the end of each frame: takes the destroyed objects and their
		// children out of the scene and off their parent.
		public static void EndOfFrame()
		{
			foreach (GameObject obj in destroyed)
			{
				obj.transform.parent = null;
				obj.Leave();
			}
			destroyed.Clear();
		}
	}

	public class GameObject : Object
	{
		// The objects now in the scene; a prefab is made with inScene false and stays out of it.
		public static readonly List<GameObject> scene = new List<GameObject>();
		public string name;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name, bool inScene = true)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene)
				scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		// Its own object first, then down the children depth first.
		public T GetComponentInChildren<T>() where T : class
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				found ??= child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name);
			foreach (Component component in components.Where(c => c is not Transform))
			{
				Component clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform)
				child.gameObject.Copy().transform.Attach(copy.transform, child);
			return copy;
		}

		internal void Leave()
		{
			scene.Remove(this);
			foreach (Transform child in transform)
				child.gameObject.Leave();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
		// Its own object first, then up the parents.
		public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	// Positions and rotations are world values unless named local; scale is always 1.
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		N.Vector3 local_position;
		N.Quaternion local_rotation = N.Quaternion.Identity;
		internal N.Vector3 P => parentTransform == null ? local_position : parentTransform.P + N.Vector3.Transform(local_position, parentTransform.R);
		internal N.Quaternion R => parentTransform == null ? local_rotation : parentTransform.R * local_rotation;

		public Vector3 position { get => new Vector3(P); set => Place(value.n, R); }
		public Quaternion rotation { get => new Quaternion(R); set => Place(P, value.n); }
		public Vector3 localPosition { set => local_position = value.n; }
		public Quaternion localRotation { set => local_rotation = value.n; }

		// Keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				N.Vector3 p = P;
				N.Quaternion r = R;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				Place(p, r);
			}
		}

		void Place(N.Vector3 p, N.Quaternion r)
		{
			N.Quaternion inverse = parentTransform == null ? N.Quaternion.Identity : N.Quaternion.Inverse(parentTransform.R);
			local_position = N.Vector3.Transform(parentTransform == null ? p : p - parentTransform.P, inverse);
			local_rotation = inverse * r;
		}

		// Joins a copy to its new parent with the local position and rotation of the original.
		internal void Attach(Transform newParent, Transform original)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
			local_position = original.local_position;
			local_rotation = original.local_rotation;
		}

		public Transform GetChild(int index) => children[index];

		// Goes over a copy, so a child destroyed on the way doesn't break it.
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		// Turns about the object's own axes.
		public void Rotate(float x, float y, float z) => Place(P, R * Quaternion.Euler(x, y, z).n);

		// Turns position and rotation about a world axis through point.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			N.Quaternion turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), angle * Mathf.Deg2Rad);
			Place(point.n + N.Vector3.Transform(P - point.n, turn), turn * R);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => System.Console.WriteLine(message);
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		// Each copy gets a material of its own.
		internal override Component Clone()
		{
			Renderer copy = (Renderer)base.Clone();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class Light : Behaviour
	{
		public float range;
	}

	public class Texture : Object { }

	// A box of side 1 around its object's world position.
	public class Collider : Component { }

	public struct Ray
	{
		internal N.Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.scene.Select(o => o.GetComponent<Camera>()).First(c => c != null);

		// No renderer: x and y are world units from the centre of the screen.
		public Ray ScreenPointToRay(Vector3 point) => new Ray
		{
			origin = transform.P + N.Vector3.Transform(new N.Vector3(point.x, point.y, 0), transform.R),
			direction = N.Vector3.Transform(N.Vector3.UnitZ, transform.R),
		};
	}

	public static class Physics
	{
		// The nearest collider in the scene that the ray meets.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider collider in GameObject.scene.Select(o => o.GetComponent<Collider>()).Where(c => c != null))
			{
				N.Vector3 centre = collider.transform.P, half = new N.Vector3(0.5f);
				N.Vector3 t1 = (centre - half - ray.origin) / ray.direction, t2 = (centre + half - ray.origin) / ray.direction;
				N.Vector3 low = N.Vector3.Min(t1, t2), high = N.Vector3.Max(t1, t2);
				float enter = System.Math.Max(System.Math.Max(low.X, low.Y), System.Math.Max(low.Z, 0));
				float exit = System.Math.Min(System.Math.Min(high.X, high.Y), high.Z);
				if (enter <= exit && enter < nearest)
				{
					nearest = enter;
					hit.collider = collider;
				}
			}
			return hit.collider != null;
		}
	}

	// The example sets this state for each frame and clears it after.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool[] held = new bool[3], pressed = new bool[3];
		public static string keyPressed;
		public static float mouseX, mouseY;
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => pressed[button];
		public static bool GetKeyDown(string name) => name == keyPressed;
		public static float GetAxis(string name) => name == "Mouse X" ? mouseX : name == "Mouse Y" ? mouseY : 0;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Application
	{
		public static bool quitCalled;
		public static void Quit() => quitCalled = true;
	}
}

// A stand-in for the Unity engine, not the engine itself: vectors, rays, box colliders and orthographic
// cameras, just as far as this game uses them.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 vector)
		{
			return new Vector3(vector.x, vector.y, 0.0f);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one
		{
			get { return new Vector3(1.0f, 1.0f, 1.0f); }
		}

		internal float this[int axis]
		{
			get { return axis == 0 ? x : axis == 1 ? y : z; }
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public Transform transform
		{
			get { return collider.transform; }
		}
	}

	/// <summary>
	/// A box of size 1 times its world scale around its world position.
	/// </summary>
	public class Collider : Component
	{
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>
		/// Finds the nearest collider within maxDistance whose GameObject's layer is in the mask.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
			int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject gameObject in GameObject.s_scene)
			{
				Collider collider = gameObject.GetComponent<Collider>();
				if (collider == null || (layerMask & (1 << gameObject.layer)) == 0)
				{
					continue;
				}
				Vector3 center = gameObject.transform.position;
				Vector3 size = gameObject.transform.lossyScale;
				float enter = 0.0f;
				float exit = nearest;
				for (int axis = 0; axis < 3 && enter <= exit; axis++)
				{
					float min = center[axis] - size[axis] * 0.5f;
					float max = center[axis] + size[axis] * 0.5f;
					if (direction[axis] == 0.0f)
					{
						if (origin[axis] < min || origin[axis] > max)
						{
							exit = -1.0f;
						}
						continue;
					}
					float near = (min - origin[axis]) / direction[axis];
					float far = (max - origin[axis]) / direction[axis];
					enter = System.Math.Max(enter, System.Math.Min(near, far));
					exit = System.Math.Min(exit, System.Math.Max(near, far));
				}
				if (enter <= exit)
				{
					nearest = enter;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>
	/// An orthographic camera looking along +z, one screen unit per world unit, with screen (0,0) at the
	/// camera's x,y and a screen point's z its distance in front of the camera.
	/// </summary>
	public class Camera : Component
	{
		public static Camera main { get; set; }

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0.0f)), transform.forward);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 camera = transform.position;
			return new Vector3(camera.x + position.x, camera.y + position.y, camera.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 camera = transform.position;
			return new Vector3(position.x - camera.x, position.y - camera.y, position.z - camera.z);
		}
	}
}

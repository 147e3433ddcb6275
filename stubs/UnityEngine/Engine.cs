// A stand-in for the Unity engine, not the engine itself: materials, text, input, layers, time and
// random numbers. The host sets Input and Time for each frame.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial { get; set; }
	}

	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }

		/// <summary>
		/// The mouse button that went down this frame, -1 for none.
		/// </summary>
		public static int mouseButtonDown { get; set; } = -1;

		public static Touch[] touches { get; set; } = new Touch[0];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == mouseButtonDown;
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public static class LayerMask
	{
		/// <summary>
		/// Unity's built-in layers; -1 for a name it doesn't know.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default":
					return 0;
				case "Ignore Raycast":
					return 2;
				case "UI":
					return 5;
				default:
					return -1;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; set; }
	}

	public static class Random
	{
		private static readonly System.Random s_random = new System.Random();

		/// <summary>
		/// A number from min to max, max excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return s_random.Next(min, max);
		}
	}
}

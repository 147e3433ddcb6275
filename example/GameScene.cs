using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// The game's scene, built as Unity would load it, with the frames and the input that Unity delivers.
/// </summary>
public class GameScene : System.IDisposable
{
	/// <summary>
	/// Seconds a frame; a quarter adds up exactly in floats.
	/// </summary>
	public const float FrameTime = 0.25f;

	// One placeholder material a MapObjectViewer.MAT_STATE, named by the character the screen shows.
	private const string MaterialNames = ".12345678#F?*";

	private readonly List<GameObject> m_objects = new List<GameObject>();
	private readonly Dictionary<string, Transform> m_buttons = new Dictionary<string, Transform>();
	private readonly Camera m_mainCamera;
	private readonly Camera m_uiCamera;

	public readonly Transform Board;
	public readonly TextMesh FlagsLeft;
	public readonly TextMesh Seconds;
	public readonly TextMesh Result;

	public GameScene()
	{
		m_mainCamera = Create("Main Camera", null, new Vector3(0.0f, 0.0f, -10.0f)).AddComponent<Camera>();
		Camera.main = m_mainCamera;

		GameObject block = Create("Block", null, new Vector3());
		block.AddComponent<MapBlockData>();
		block.AddComponent<Renderer>();
		block.AddComponent<Collider>();
		Material[] materials = new Material[MaterialNames.Length];
		for (int i = 0; i < materials.Length; i++)
		{
			materials[i] = new Material(MaterialNames[i].ToString());
		}
		GameObject board = Create("Board", null, new Vector3());
		Board = board.transform;
		MapObjectViewer viewer = board.AddComponent<MapObjectViewer>();
		Wire(viewer, "m_blockPrefab", block);
		Wire(viewer, "m_mineViewMat", materials);

		GameObject gamePlay = Create("GamePlay", null, new Vector3());
		GamePlayMgr manager = gamePlay.AddComponent<GamePlayMgr>();
		Wire(manager, "m_objectViewer", viewer);
		Wire(manager, "m_gamePlayState", gamePlay.AddComponent<GamePlayState>());
		gamePlay.AddComponent<GamePlayInput>();

		m_uiCamera = Create("UI Camera", null, new Vector3(100.0f, 0.0f, -10.0f)).AddComponent<Camera>();
		GameObject ui = Create("UI", null, new Vector3(100.0f, 0.0f, 0.0f));
		Wire(ui.AddComponent<UIInputManager>(), "m_uiCamera", m_uiCamera);
		UIGameState gameState = ui.AddComponent<UIGameState>();
		FlagsLeft = Label(gameState, "m_mineCount");
		Seconds = Label(gameState, "m_timeCount");
		Result = Label(gameState, "m_sucessView");
		UICreateBtn createButton = ui.AddComponent<UICreateBtn>();
		string[] methods = { "CreateEasy", "CreateNomal", "CreateHard", "PlayStart" };
		string[] names = { "easy", "normal", "hard", "start" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject button = Create(names[i], ui.transform, new Vector3(2.0f * i - 3.0f, -4.0f, 0.0f));
			button.layer = LayerMask.NameToLayer("UI");
			button.AddComponent<Collider>();
			UIButton uiButton = button.AddComponent<UIButton>();
			Wire(uiButton, "m_target", createButton);
			Wire(uiButton, "m_methodName", methods[i]);
			Wire(uiButton, "m_eventClickDown", names[i] == "start");
			m_buttons.Add(names[i], button.transform);
		}

		foreach (GameObject gameObject in m_objects)
		{
			gameObject.SendMessage("Awake");
		}
	}

	private GameObject Create(string name, Transform parent, Vector3 localPosition)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = localPosition;
		m_objects.Add(gameObject);
		return gameObject;
	}

	private TextMesh Label(UIGameState gameState, string field)
	{
		TextMesh label = Create(field, gameState.transform, new Vector3()).AddComponent<TextMesh>();
		label.text = string.Empty;
		Wire(gameState, field, label);
		return label;
	}

	/// <summary>
	/// Sets a serialized field by name, as Unity's loader does.
	/// </summary>
	private static void Wire(MonoBehaviour target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.SetValue(target, value);
	}

	/// <summary>
	/// One frame: advances the time and calls Update on every behaviour that has one.
	/// </summary>
	public void Frame()
	{
		Time.deltaTime = FrameTime;
		foreach (GameObject gameObject in m_objects)
		{
			gameObject.SendMessage("Update");
		}
	}

	public void Wait(float seconds)
	{
		for (float elapsed = 0.0f; elapsed < seconds; elapsed += FrameTime)
		{
			Frame();
		}
	}

	/// <summary>
	/// A touch on the named button through the UI camera: one frame touching, one released.
	/// </summary>
	public bool Touch(string button)
	{
		Transform target;
		if (!m_buttons.TryGetValue(button, out target))
		{
			return false;
		}
		Vector3 point = m_uiCamera.WorldToScreenPoint(target.position);
		Input.touches = new[] { new Touch { position = new Vector2(point.x, point.y) } };
		Frame();
		Input.touches = new Touch[0];
		Frame();
		return true;
	}

	/// <summary>
	/// One frame with the mouse over the tile at column x, row y and the button down: 0 left, 1 right.
	/// </summary>
	public bool Click(int mouseButton, int x, int y)
	{
		Transform tile;
		if (!Tiles().TryGetValue((x, y), out tile))
		{
			return false;
		}
		Input.mousePosition = m_mainCamera.WorldToScreenPoint(tile.position);
		Input.mouseButtonDown = mouseButton;
		Frame();
		Input.mouseButtonDown = -1;
		return true;
	}

	public Dictionary<(int, int), Transform> Tiles()
	{
		Dictionary<(int, int), Transform> tiles = new Dictionary<(int, int), Transform>();
		foreach (Transform child in Board)
		{
			MapBlockData data = child.GetComponent<MapBlockData>();
			tiles.Add((data.m_indexX, data.m_indexY), child);
		}
		return tiles;
	}

	/// <summary>
	/// The character the tile shows, from its material's name.
	/// </summary>
	public static string View(Transform tile)
	{
		return tile.GetComponent<Renderer>().sharedMaterial.name;
	}

	/// <summary>
	/// The three labels, then the board from its top row down with column and row numbers.
	/// </summary>
	public string Screen()
	{
		Dictionary<(int, int), Transform> tiles = Tiles();
		int width = 0;
		int height = 0;
		foreach ((int x, int y) in tiles.Keys)
		{
			width = System.Math.Max(width, x + 1);
			height = System.Math.Max(height, y + 1);
		}
		StringBuilder screen = new StringBuilder();
		screen.AppendLine("Flags left: " + FlagsLeft.text + "  Seconds: " + Seconds.text + "  Result: " + Result.text);
		StringBuilder tens = new StringBuilder("   ");
		StringBuilder units = new StringBuilder("   ");
		for (int x = 0; x < width; x++)
		{
			tens.Append(x / 10);
			units.Append(x % 10);
		}
		if (width > 10)
		{
			screen.AppendLine(tens.ToString());
		}
		screen.AppendLine(units.ToString());
		for (int y = height - 1; y >= 0; y--)
		{
			screen.Append(y.ToString().PadLeft(2) + " ");
			for (int x = 0; x < width; x++)
			{
				screen.Append(View(tiles[(x, y)]));
			}
			screen.AppendLine();
		}
		return screen.ToString();
	}

	/// <summary>
	/// Unloads the scene: its objects are destroyed, so OnDestroy runs.
	/// </summary>
	public void Dispose()
	{
		foreach (GameObject gameObject in m_objects.FindAll(built => built.transform.parent == null))
		{
			Object.Destroy(gameObject);
		}
		Camera.main = null;
	}
}

// Plays the engine's part for the scripts of src/: builds the scene that the editor would hold,
// runs its frames in the engine's order and takes typed input. Prefabs and textures are blank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
	public readonly Transform camera;
	public readonly Light light;
	public readonly GameObject menu, confirm, field;
	public readonly Image back, help;
	public readonly RawImage overlay, splash;
	/// <summary>
	/// Two blank textures told apart only by reference: ArrayScript gets them as its win and lose
	/// boxes, and Show names the result by comparing splash.texture with each.
	/// </summary>
	readonly Texture win = new Texture(), lose = new Texture();
	/// <summary>
	/// Behaviours whose Start has run; Frame adds each one the first frame it is enabled, so Start
	/// runs once, and a behaviour enabled later starts then.
	/// </summary>
	readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	/// <summary>
	/// The object under the mouse in the last frame, kept so that OnMouseExit reaches it when the
	/// pointer moves off.
	/// </summary>
	GameObject pointed;

	public Game()
	{
		// The scene list and quit flag are static, so clearing them here lets each new Game, one
		// per test, start from nothing.
		GameObject.scene.Clear();
		Application.quitCalled = false;
		// A fixed step: every frame counts as 0.02 s, so "wait 400" plays 8 s of game time.
		Time.deltaTime = 0.02f;

		camera = new GameObject("Camera").transform;
		camera.gameObject.AddComponent<Camera>();
		camera.position = new Vector3(0, 0, -40);
		// Turned 90° about y, the camera looks along +x and ScreenPointToRay maps mouse x to world
		// -z and mouse y to world y, so "mouse 0 2" casts from (0, 2, -40) into the Start item at
		// (10, 2, -40).
		camera.rotation = Quaternion.Euler(0, 90, 0);
		light = new GameObject("Light").AddComponent<Light>();
		light.range = 60;

		back = Graphic<Image>("Back button");
		help = Graphic<Image>("Help button");
		overlay = Graphic<RawImage>("Instructions");
		splash = Graphic<RawImage>("Splash");
		// Do acts on "back" and "help" only while these Buttons are enabled; in the play view the
		// tests see both on.
		back.gameObject.AddComponent<Button>().enabled = false;
		help.gameObject.AddComponent<Button>().enabled = false;

		// The cube and its markers are made outside the scene, so no frame starts or updates them;
		// only copies made with Instantiate join it.
		GameObject cube = new GameObject("Cube", false);
		cube.AddComponent<Collider>();
		cube.AddComponent<Renderer>();
		cube.AddComponent<VariableScript>();
		ClickMineScript click = cube.AddComponent<ClickMineScript>();
		click.one = Marker("1");
		click.two = Marker("2");
		click.mine = Marker("mine");

		field = new GameObject("Mine field");
		ArrayScript array = field.AddComponent<ArrayScript>();
		array.mine = cube;
		array.mine_field = field;
		array.my_image = splash;
		array.win_box = win;
		array.lose_box = lose;
		RotationScript rotation = field.AddComponent<RotationScript>();
		rotation.array_transform = field.transform;
		rotation.my_camera = camera;
		rotation.flag = Marker("flag");
		rotation.array_script = array;

		// Menu items hang under menu and Yes and No under confirm; Show lists them from these
		// parents in that order.
		menu = new GameObject("Main menu");
		confirm = new GameObject("Quit screen");
		// Start, Instructions and Quit stand at x 10, two units apart in y; Yes and No at x -20
		// lie behind the starting camera, where no ray reaches them.
		StartScript start = Item<StartScript>("Start", menu, 10, 2);
		start.my_camera = camera;
		start.my_mine_field = field;
		start.my_parent = start.transform;
		start.main_menu = menu;
		start.back_button = back;
		start.help_button = help;
		InstructionScript instructions = Item<InstructionScript>("Instructions", menu, 10, 0);
		instructions.my_camera = camera;
		instructions.my_instructions = overlay;
		instructions.main_menu = menu;
		instructions.my_parent = instructions.transform;
		instructions.back_button = back;
		QuitScript quit = Item<QuitScript>("Quit", menu, 10, -2);
		quit.my_camera = camera;
		quit.my_parent = quit.transform;
		quit.confirm = confirm.transform;
		quit.main_menu = menu;
		quit.main_menu_light = light;
		YesScript yes = Item<YesScript>("Yes", confirm, -20, 1);
		yes.my_camera = camera;
		yes.my_parent = yes.transform;
		yes.enabled = false;
		NoScript no = Item<NoScript>("No", confirm, -20, -1);
		no.my_camera = camera;
		no.my_parent = no.transform;
		no.main_menu = menu;
		no.quit_splash = confirm;
		no.main_menu_light = light;
		no.enabled = false;

		BackButtonScript backScript = back.gameObject.AddComponent<BackButtonScript>();
		backScript.my_camera = camera;
		backScript.my_image = back;
		backScript.help_button = help;
		backScript.my_instructions = overlay;
		backScript.message = splash;
		backScript.main_menu = menu;
		backScript.mine_field = field.transform;
		help.gameObject.AddComponent<HelpButtonScript>().my_instructions = overlay;
	}

	// A UI element, hidden and clear at first.
	static T Graphic<T>(string name) where T : Graphic, new()
	{
		T graphic = new GameObject(name).AddComponent<T>();
		graphic.enabled = false;
		graphic.color = new Color(1, 1, 1, 0);
		return graphic;
	}

	static GameObject Marker(string name)
	{
		GameObject marker = new GameObject(name, false);
		marker.AddComponent<Renderer>();
		return marker;
	}

	// A menu item: a collider and its script, with one child whose Renderer stands for its text.
	static T Item<T>(string name, GameObject parent, float x, float y) where T : MonoBehaviour, new()
	{
		GameObject item = new GameObject(name);
		item.transform.position = new Vector3(x, y, -40);
		item.transform.parent = parent.transform;
		item.AddComponent<Collider>();
		GameObject text = new GameObject(name + " text");
		// The text child starts at alpha 0.25; Show prints this alpha for each item.
		text.AddComponent<Renderer>().material.color = new Color(1, 1, 1, 0.25f);
		text.transform.parent = item.transform;
		return item.AddComponent<T>();
	}

	// Plays one command; false once Application.Quit has been called.
	public bool Do(string command)
	{
		// Extra spaces are dropped; an empty line has no first word and falls to the unknown case.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A missing or non-numeric argument throws out of Do.
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		// Each input command plays one frame, so the scripts see its input once before Frame
		// clears it.
		int frames = 1;
		switch (words.FirstOrDefault())
		{
			case "mouse": Input.mousePosition = new Vector3(Number(1), Number(2), 0); break;
			// Button 0 is the left one, 2 the middle one, and 1, the right one, is held by drag.
			case "click": Input.pressed[0] = true; break;
			case "middle": Input.pressed[2] = true; break;
			case "drag": Input.held[1] = true; Input.mouseX = Number(1); Input.mouseY = Number(2); break;
			case "space": Input.keyPressed = "space"; break;
			// These stand in for UI clicks by calling the button's script at once, before the
			// frame runs.
			case "back": if (back.GetComponent<Button>().enabled) back.GetComponent<BackButtonScript>().ToMainMenu(); break;
			case "help": if (help.GetComponent<Button>().enabled) help.GetComponent<HelpButtonScript>().CallInstructions(); break;
			case "wait": frames = int.Parse(words[1]); break;
			// Show and unknown commands play no frame.
			case "show": Console.Write(Show()); return true;
			default: Console.Error.WriteLine("unknown command: " + command); return true;
		}
		// Stops a long wait once a script quits, so no frame runs after Application.Quit.
		for (int i = 0; i < frames && !Application.quitCalled; i++)
			Frame();
		return !Application.quitCalled;
	}

	void Frame()
	{
		// Start comes before mouse messages and Update, as in the engine; objects made during this
		// pass are missing from this list and start next frame.
		foreach (MonoBehaviour behaviour in Behaviours())
			if (behaviour.enabled && started.Add(behaviour))
				Call(behaviour, "Start");

		GameObject under = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
		// Exit goes before the new object's messages; while the pointer stays on one object it
		// only gets OnMouseOver again.
		if (pointed != null && pointed != under)
			Send(pointed, "OnMouseExit");
		pointed = under;
		if (under != null)
		{
			Send(under, "OnMouseOver");
			// A left press with nothing under the pointer is lost.
			if (Input.GetMouseButtonDown(0))
				Send(under, "OnMouseDown");
		}

		// The list is taken again, so behaviours added this frame are included but don't update
		// until started.
		foreach (MonoBehaviour behaviour in Behaviours())
			if (behaviour.enabled && started.Contains(behaviour))
				Call(behaviour, "Update");

		// Held buttons, presses, the key and the axes last one frame each, so the next command
		// starts clean.
		Input.held = new bool[3];
		Input.pressed = new bool[3];
		Input.keyPressed = null;
		Input.mouseX = Input.mouseY = 0;
		// Objects destroyed during the frame leave the scene only now, after every Update.
		UnityEngine.Object.EndOfFrame();
	}

	/// <summary>
	/// Only objects in the scene take part, so the cube and markers made outside it never run.
	/// </summary>
	static List<MonoBehaviour> Behaviours() => GameObject.scene.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

	// Mouse messages go to each behaviour of the object, enabled or not.
	static void Send(GameObject target, string message)
	{
		foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
			Call(behaviour, message);
	}

	// As in the engine, an exception is written out and the frame goes on.
	static void Call(MonoBehaviour behaviour, string method)
	{
		try
		{
			// A behaviour without the method is skipped; its exception arrives wrapped in
			// TargetInvocationException, which is unwrapped for the log.
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
		}
		catch (TargetInvocationException e)
		{
			Console.Error.WriteLine(e.InnerException);
		}
	}

	public string Show()
	{
		StringBuilder screen = new StringBuilder();
		// Facing is the rotation applied to +z: at the start, turned 90° about y, it is (1, 0, 0)
		// up to rounding.
		screen.AppendLine($"camera at {Format(camera.position)} facing {Format(camera.rotation * new Vector3(0, 0, 1))}, light range {light.range:0.0}");
		foreach (Transform item in menu.transform.Cast<Transform>().Concat(confirm.transform.Cast<Transform>()))
			screen.Append($"{item.gameObject.name} {item.GetChild(0).GetComponent<Renderer>().material.color.a:0.00}  ");
		screen.AppendLine();
		foreach ((string name, Graphic graphic) in new (string, Graphic)[] { ("back", back), ("help", help), ("instructions", overlay), ("splash", splash) })
			screen.Append($"{name} {(graphic.enabled ? "shown" : "hidden")} {graphic.color.a:0.00}  ");
		// Nothing follows the splash unless its texture is one of the two result textures.
		screen.AppendLine(splash.texture == win ? "win" : splash.texture == lose ? "lose" : "");
		screen.AppendLine($"field facing {Format(field.transform.rotation * new Vector3(0, 0, 1))} up {Format(field.transform.rotation * Vector3.up)}");
		// Cells are placed by each cube's VariableScript coordinates, which must lie in 0..2; a
		// place with no cube, as before Start or after Back, prints "-".
		string[,,] cubes = new string[3, 3, 3];
		foreach (Transform cube in field.transform)
		{
			VariableScript cell = cube.GetComponent<VariableScript>();
			cubes[cell.x_pos, cell.y_pos, cell.z_pos] = Shows(cube);
		}
		screen.AppendLine("cubes, x left to right, y top to bottom, front (z -2) | middle (z 0) | back (z 2):");
		// Rows run from y 2 down to 0; each row holds the z layers 0, 1 and 2, each as three x
		// cells padded to seven characters, with "| " after the first two layers.
		for (int y = 2; y >= 0; y--)
		{
			for (int z = 0; z < 3; z++)
				for (int x = 0; x < 3; x++)
					screen.Append($"{cubes[x, y, z] ?? "-",-7}").Append(x == 2 && z < 2 ? "| " : "");
			screen.AppendLine();
		}
		return screen.ToString();
	}

	// What a cube shows: the marker that it carries, else emptied or hidden.
	public static string Shows(Transform cube) => cube.Cast<Transform>().FirstOrDefault()?.gameObject.name
		?? (cube.GetComponent<Renderer>().material.color.a < 1 ? "empty" : "hidden");

	/// <summary>
	/// One decimal in invariant culture, so the output reads the same on any machine.
	/// </summary>
	static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);
}

/*
 * Plays the game without a window from text commands. Start registers the setup and loads the menu
 * scene. RunScript hands each line to Run until a quit is requested, and Run parses a command and
 * acts through HeadlessHost's simulated input, pointer events and frames of fixed length Step.
 * Find locates UI targets by object name or label text. Hover and Click share _hovered, so the
 * pointer goes back to the hovered object after each click. Show and Map write text snapshots. A
 * failing line prints an error and the script goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Plays a script of player input, one command a line, and prints what the screen shows.
public class ScriptPlayer
{
	/// <summary>
	/// One frame advances 0.05 seconds, so "wait 1" runs 20 frames.
	/// </summary>
	public const float Step = 0.05f;

	private readonly TextWriter _output;
	/// <summary>
	/// _hovered is the UI object the pointer rests on between commands; it is null when the pointer
	/// is over the world or over nothing.
	/// </summary>
	private GameObject _hovered;

	// A development build (Debug.isDebugBuild) lets Left Shift + Z unlock the developer cheats.
	public ScriptPlayer(TextWriter output, bool developmentBuild = false)
	{
		_output = output;
		// Both values are written into HeadlessHost's static state, so a second ScriptPlayer would
		// replace them.
		HeadlessHost.Output = output;
		HeadlessHost.IsDebugBuild = developmentBuild;
	}

	// Registers everything, loads the menu scene and runs its first frames (the main menu shows from the second).
	public void Start()
	{
		GameSetup.Register();
		HeadlessHost.LoadScene(SceneLoader.MENU_SCENE);
		Frames(2);
	}

	public void RunScript(IEnumerable<string> lines)
	{
		foreach (string line in lines)
		{
			if (HeadlessHost.QuitRequested)
			{
				break;
			}
			Run(line);
		}
	}

	public void Run(string line)
	{
		// A leading "#" drops the whole line; otherwise the line is cut at the first " #". A "#"
		// with no space before it is kept, so "click Back#2 # second" still selects "Back#2".
		int comment = line.StartsWith("#") ? 0 : line.IndexOf(" #");
		line = (comment >= 0 ? line.Substring(0, comment) : line).Trim();
		if (line.Length == 0)
		{
			return;
		}
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// allButLast is the part before the last argument, used as a name that may contain spaces.
		// In "type Zoom Input 2" it is "Zoom Input" and the value is "2"; with one argument it is
		// the whole rest.
		string allButLast = args.Length > 1 ? rest.Substring(0, rest.LastIndexOf(' ')).Trim() : rest;
		try
		{
			switch (command)
			{
				case "wait":
					// Seconds are turned into frames and rounded: "wait 0.12" gives 2.4, which is
					// 2 frames.
					Frames((int)Math.Round(Number(rest) / Step));
					break;
				case "click":
					Click(Find(rest));
					break;
				case "hover":
					Hover(Find(rest));
					break;
				case "slide":
					Find(allButLast).GetComponent<Slider>().value = Number(args[args.Length - 1]);
					Frames(1);
					break;
				case "choose":
					Find(allButLast).GetComponent<Dropdown>().value = (int)Number(args[args.Length - 1]);
					Frames(1);
					break;
				case "point":
					Point(new HexCoordinate((int)Number(args[0]), (int)Number(args[1]), (int)Number(args[2])));
					break;
				case "press":
					int button = Array.IndexOf(new[] { "left", "right", "middle" }, rest);
					// An unknown button name throws before any button state changes.
					HeadlessHost.SetMouseButton(button < 0 ? throw new ArgumentException("unknown mouse button " + rest) : button, true);
					Frames(1);
					// The button is held down for one frame and then released.
					HeadlessHost.SetMouseButton(button, false);
					// As Unity's event system: releasing a button over the hovered UI object clicks it with that button
					if (_hovered != null)
					{
						HeadlessHost.PointerClick(_hovered, (PointerEventData.InputButton)button);
					}
					Frames(1);
					break;
				case "key":
					// A combination splits on "+" into KeyCode names matched regardless of case,
					// so "key LeftShift+Z" holds both keys together.
					KeyCode[] keys = Array.ConvertAll(args[0].Split('+'), k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true));
					Array.ForEach(keys, k => HeadlessHost.SetKey(k, true));
					// The optional second argument is a hold time in seconds, with at least one
					// frame; "key Space 0.2" holds for 4 frames.
					Frames(Math.Max(1, args.Length > 1 ? (int)Math.Round(Number(args[1]) / Step) : 1));
					Array.ForEach(keys, k => HeadlessHost.SetKey(k, false));
					Frames(1);
					break;
				case "type":
					InputField field = Find(allButLast).GetComponent<InputField>();
					// Only the last word is typed, so the text cannot contain spaces. Setting text
					// does not raise onEndEdit, so it is invoked here by hand.
					field.text = args[args.Length - 1];
					field.onEndEdit.Invoke(field.text);
					Frames(1);
					break;
				case "scroll":
					// Only the vertical scroll delta is set, from the number given.
					HeadlessHost.MouseScrollDelta = new Vector2(0f, Number(rest));
					Frames(1);
					break;
				case "show":
					_output.Write(Show());
					break;
				case "map":
					_output.Write(Map());
					break;
				default:
					throw new ArgumentException("unknown command " + command);
			}
		}
		catch (Exception e)
		{
			// Argument, format and index errors come from bad script lines, so only their message
			// is printed; any other exception is printed in full.
			_output.WriteLine("error: " + line + ": " + (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException ? e.Message : e.ToString()));
		}
	}

	private static float Number(string text)
	{
		// The invariant culture makes "0.5" parse the same way in every locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	private void Frames(int count)
	{
		// The loop stops early once a quit is requested, even mid-wait.
		for (int i = 0; i < count && !HeadlessHost.QuitRequested; i++)
		{
			HeadlessHost.RunFrame(Step);
		}
	}

	// The active UI object named NAME, or else the active button or toggle labelled NAME; "NAME#n" picks the n-th of
	// several (from 1, in creation order).
	public GameObject Find(string name)
	{
		// A "#" at index 0, or one followed by no number, stays part of the name. Otherwise
		// "Back#2" gives the name "Back" and the index 2.
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int index))
		{
			name = name.Substring(0, hash);
		}
		else
		{
			index = 1;
		}
		// Only active objects with a RectTransform, that is UI objects, are candidates.
		List<GameObject> active = HeadlessHost.GetSceneObjects().FindAll(go => go.activeInHierarchy && go.transform is RectTransform);
		List<GameObject> found = active.FindAll(go => go.name == name);
		if (found.Count == 0)
		{
			// If no name matches, the search falls back to selectables whose first child Text
			// shows the name.
			found = active.FindAll(go => go.GetComponent<Selectable>() != null && go.GetComponentInChildren<Text>() != null && go.GetComponentInChildren<Text>().text == name);
		}
		// An index of 0, a negative index or one past the matches gives the same error as no
		// match.
		if (index >= 1 && index <= found.Count)
		{
			return found[index - 1];
		}
		throw new ArgumentException("no active UI object named " + name);
	}

	public void Click(GameObject target)
	{
		// The pointer is over the target only for the click frame, then it goes back to the
		// hovered object, or to null.
		HeadlessHost.PointerOver = target;
		HeadlessHost.PointerClick(target, PointerEventData.InputButton.Left);
		Frames(1);
		HeadlessHost.PointerOver = _hovered;
	}

	public void Hover(GameObject target)
	{
		if (_hovered != null)
		{
			// The old object gets its exit event before the new one gets its enter event.
			HeadlessHost.PointerExit(_hovered);
		}
		_hovered = target;
		HeadlessHost.PointerOver = target;
		if (target != null)
		{
			HeadlessHost.PointerEnter(target);
		}
		Frames(1);
	}

	// The mouse over hex (X,Y,Z) of the world, off the UI.
	public void Point(HexCoordinate hex)
	{
		// Hover(null) sends the exit event to any hovered UI object, so the pointer counts as off
		// the UI.
		Hover(null);
		// The main camera projects the hex's world position to the screen position used for the
		// mouse.
		HeadlessHost.MousePosition = Camera.main.WorldToScreenPoint(hex.GetCartesian());
		Frames(1);
	}

	// Every active UI Text (and Slider value) under the canvases, as "path: text" with the path of names from the canvas down.
	public string Show()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject go in HeadlessHost.GetSceneObjects())
		{
			Canvas canvas = go.GetComponent<Canvas>();
			if (canvas == null || !canvas.isActiveAndEnabled)
			{
				continue;
			}
			foreach (Behaviour label in go.GetComponentsInChildren<Behaviour>())
			{
				// Only Text and Slider components give a value; a null or empty value is skipped.
				string value = label is Text ? ((Text)label).text : label is Slider ? ((Slider)label).value.ToString(CultureInfo.InvariantCulture) : null;
				if (label.isActiveAndEnabled && !string.IsNullOrEmpty(value))
				{
					string path = label.name;
					// The path climbs up to and including the canvas object, for example
					// "Canvas/HUD/ResourceDisplay/MatterText: 12".
					for (Transform t = label.transform.parent; t != null && t != go.transform.parent; t = t.parent)
					{
						path = t.name + "/" + path;
					}
					// Newlines are escaped so that each entry stays on one output line.
					text.Append(path).Append(": ").AppendLine(value.Replace("\n", "\\n"));
				}
			}
		}
		return text.ToString();
	}

	// Each tile "X,Y,Z type [building]", then each worker's position and state.
	public string Map()
	{
		// Before the game scene has a TileManager, the output is just "no map".
		if (!TileManager.HasInstance)
		{
			return "no map\n";
		}
		StringBuilder text = new StringBuilder();
		foreach (Tile tile in TileManager.Instance.AllTiles)
		{
			text.Append(Coordinate(tile.Coordinate)).Append(' ').Append(tile.TileType);
			// A tile with a building gets that building's sanitised name after its type.
			text.AppendLine(tile.HasBuilding ? " " + tile.Building.gameObject.GetSanitisedName() : string.Empty);
		}
		foreach (Worker worker in WorkerManager.Instance.AllWorkers)
		{
			text.Append(worker.gameObject.GetSanitisedName()).Append(' ').Append(Coordinate(HexCoordinate.FromCartesian(worker.transform.position))).Append(' ').Append(worker.State);
			// A worker's position is turned back into the hex under it, and its carried commodity
			// is shown only while it carries one.
			text.AppendLine(worker.IsCarryingAnyCommodity ? " carrying " + worker.CarriedCommodity : string.Empty);
		}
		return text.ToString();
	}

	private static string Coordinate(HexCoordinate c)
	{
		return c.X + "," + c.Y + "," + c.Z;
	}
}

// The host's part, in place of the Unity engine and the game's two scenes, and no more: builds the
// levels in code with the engine stand-in (stubs/), as the scenes join the scripts, runs the frames
// on a simulated clock, and turns each typed command into the tap, key or button press that Unity
// and NGUI would deliver. The commands are listed in the README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	// GameBoard.winningline's order, which GameUI.WinLines follows.
	static readonly string[] Lines = { "col1", "col2", "col3", "row1", "row2", "row3", "diag1", "diag2" };

	// A button's handler, the sprite that shows its choice and that sprite's selected name.
	static readonly Dictionary<string, string[]> Buttons = new Dictionary<string, string[]>
	{
		{ "PlayAsX", new[] { "CrossButton", "Small_Cross_glow" } },
		{ "PlayAsO", new[] { "ZeroButton", "Small_Zero_glow" } },
		{ "PlayAsXO", new[] { "CrossZeroButton", "Piece2_glow" } },
		{ "TwoPlayAsX", new[] { "TPCrossButton", "Small_Cross_glow" } },
		{ "TwoPlayAsO", new[] { "TPZeroButton", "Small_Zero_glow" } },
		{ "TwoPlayAsXO", new[] { "TPCrossZeroButton", "Piece2_glow" } },
		{ "ColorCZ1Btn", new[] { "ColorCZ1", "Piece1_glow" } },
		{ "ColorCZ2Btn", new[] { "ColorCZ2", "Piece2_glow" } },
		{ "ColorCZ3Btn", new[] { "ColorCZ3", "Piece3_glow" } },
		{ "TwoPlayerUIColorCZ1Btn", new[] { "TwoPlayerUIColorCZ1", "Piece1_glow" } },
		{ "TwoPlayerUIColorCZ2Btn", new[] { "TwoPlayerUIColorCZ2", "Piece2_glow" } },
		{ "TwoPlayerUIColorCZ3Btn", new[] { "TwoPlayerUIColorCZ3", "Piece3_glow" } },
		{ "Easy", new[] { "Easy", "HUD_BTN_Press" } },
		{ "Medium", new[] { "Medium", "HUD_BTN_Press" } },
		{ "Hard", new[] { "Hard", "HUD_BTN_Press" } },
		{ "SoundOnBtnClick", new[] { "SoundOn", "HUD_BTN_Press" } },
		{ "SoundOffBtnClick", new[] { "SoundOff", "HUD_BTN_Press" } },
		{ "NetworkOnBtnClick", new[] { "NetworkOn", "HUD_BTN_Press" } },
		{ "NetworkOffBtnClick", new[] { "NetworkOff", "HUD_BTN_Press" } },
	};
	/// <summary>
	/// Listed sprites start with their button's selected name; every other button sprite starts
	/// unselected, with the name BuildTicTac derives from the selected one.
	/// </summary>
	static readonly string[] SelectedAtStart = { "CrossButton", "TPCrossButton", "ColorCZ1", "TwoPlayerUIColorCZ1", "Easy", "NetworkOn", "SoundOn", "SoundOff" };

	// GameUI fields that stand for one sprite under two names.
	static readonly Dictionary<string, string> SameSprite = new Dictionary<string, string>
	{
		{ "Cross", "CrossButton" }, { "Zero", "ZeroButton" }, { "CrossZero", "CrossZeroButton" },
		{ "TwoPlayerUICross", "TPCrossButton" }, { "TwoPlayerUIZero", "TPZeroButton" }, { "TwoPlayerUICrossZero", "TPCrossZeroButton" },
	};
	/// <summary>
	/// DeclaredOnly leaves out inherited public fields such as Component.gameObject, so only
	/// GameUI's own widgets are built and reported.
	/// </summary>
	static readonly FieldInfo[] UIFields = typeof(GameUI).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
	static readonly string[] NameFields = { "PlayerName", "OppPlayerName", "TwoPlayerUIPlayerName", "TwoPlayerUIOppPlayerName" };

	public static void Main()
	{
		Console.Write(Start());
		string line;
		while (!Engine.hasQuit && (line = Console.ReadLine()) != null)
		{
			Console.Write(Do(line));
		}
		// On end of input the game still gets OnApplicationQuit, so its quit handlers run on that
		// exit too.
		if (!Engine.hasQuit) Application.Quit();
	}

	// Starts at the splash, level 0, and runs 3 simulated seconds.
	public static string Start()
	{
		// Reset lets Start run again in one process, as the tests do for a relaunch; the levels
		// get indices 0 and 1 in the order they are added.
		Engine.Reset();
		Engine.AddLevel("Splash", () =>
		{
			Console.WriteLine("level 0: splash");
			new GameObject("RevMob").AddComponent<RevMobScript>();
		});
		Engine.AddLevel("TicTac", BuildTicTac);
		Engine.LoadLevel(0);
		Engine.Run(3f);
		return Screen();
	}

	// Carries out one command, runs 3 simulated seconds and tells what the screen shows.
	public static string Do(string command)
	{
		command = command.Trim();
		// At most three words, so a name with spaces stays whole: "type PlayerName Ann Lee" gives
		// "Ann Lee", and "type PlayerName" alone clears the label.
		string[] words = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		GameUI ui = GameObject.Find("UI Root (2D)").GetComponent<GameUI>();
		int row = -1, col = -1;
		if (words.Length > 1 && words[0] == "type" && NameFields.Contains(words[1]))
		{
			Field<UILabel>(ui, words[1]).text = words.Length > 2 ? words[2] : "";
		}
		else if (words.Length == 3 && words[0] == "cell" && int.TryParse(words[1], out row) && int.TryParse(words[2], out col) && row >= 0 && row < 3 && col >= 0 && col < 3)
		{
			// The centre of the cell's box from BuildTicTac: row 1, column 2 gives (250, 150).
			// Fire1 is seen only in the first frame of the Run below, since each frame clears
			// Input.
			Input.mousePosition = new Vector3(col * 100 + 50, 250 - row * 100, 0);
			Input.SetButtonDown("Fire1");
		}
		else if (command == "back")
		{
			Input.SetKeyUp(KeyCode.Escape);
		}
		else if ((command == "yes" || command == "no") && DialogManager.Instance.Answer(command == "yes"))
		{
		}
		else if (Handler(ui, command) != null)
		{
			string[] button;
			// The sprite shows the choice before the handler runs, because handlers read it:
			// AIPlayers.Easy unpresses Medium and Hard only when Easy's sprite already reads
			// HUD_BTN_Press.
			if (Buttons.TryGetValue(command, out button)) Field<UISprite>(ui, button[0]).spriteName = button[1];
			Handler(ui, command).gameObject.SendMessage(command);
		}
		else
		{
			// Also reached by yes or no with no dialog open, since Answer then returns false and
			// neither word names a handler.
			return "unknown command: " + command + "\n";
		}
		// 90 frames of 1/30 second; the screen is read only after them.
		Engine.Run(3f);
		return Engine.hasQuit ? "" : Screen();
	}

	// The component whose button handler has that name.
	static Component Handler(GameUI ui, string name)
	{
		// Unity's messages and the computer's move are refused, so a typed command can neither run
		// a lifecycle step nor move for the computer.
		if (name == "Awake" || name == "Start" || name == "Update" || name == "PlayAITurn") return null;
		// GameUI is searched before AIPlayers, so a name both declare goes to GameUI; only
		// parameterless void methods declared on the class itself count.
		foreach (Component c in new Component[] { ui, ui.aiplayer })
		{
			MethodInfo m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null && m.ReturnType == typeof(void)) return c;
		}
		return null;
	}

	static T Field<T>(GameUI ui, string name)
	{
		return (T)typeof(GameUI).GetField(name).GetValue(ui);
	}

	static string Screen()
	{
		GameUI ui = GameObject.Find("UI Root (2D)").GetComponent<GameUI>();
		StringBuilder s = new StringBuilder("shown:");
		foreach (FieldInfo f in UIFields.Where(f => f.FieldType == typeof(GameObject) && ((GameObject)f.GetValue(ui)).activeSelf))
		{
			s.Append(" " + f.Name);
		}
		s.AppendLine();
		if (ui.GamePlayScreen.activeSelf)
		{
			// Indexed [row, column]; printed top row first as X, O or a dot.
			cellStates[,] cells = new cellStates[3, 3];
			ui.board.GetBoard(ref cells);
			for (int i = 0; i < 3; i++)
			{
				s.AppendLine("  " + string.Join(" ", Enumerable.Range(0, 3).Select(j => cells[i, j] == cellStates.isX ? "X" : cells[i, j] == cellStates.isO ? "O" : ".")));
			}
			for (int n = 0; n < 8; n++)
			{
				// A line shows only once its sprite is active and filled to 1, so one still being
				// drawn when the frames end is left out.
				if (ui.WinLines[n].gameObject.activeSelf && ui.WinLines[n].fillAmount >= 1) s.AppendLine("line: " + Lines[n]);
			}
			if (ui.controller.gameState == gameStates.PlayerX || ui.controller.gameState == gameStates.PlayerO)
			{
				s.AppendLine("turn: " + (ui.controller.gameState == gameStates.PlayerX ? "X" : "O"));
			}
		}
		s.Append("labels:");
		foreach (FieldInfo f in UIFields.Where(f => f.FieldType == typeof(UILabel) && ((UILabel)f.GetValue(ui)).text != ""))
		{
			s.Append(" " + f.Name + " \"" + ((UILabel)f.GetValue(ui)).text + "\"");
		}
		s.AppendLine();
		s.Append("selected:");
		// Aliases are skipped so a shared sprite is listed once; a sprite counts as selected when
		// its name ends in _glow or is HUD_BTN_Press.
		foreach (FieldInfo f in UIFields.Where(f => f.FieldType == typeof(UISprite) && !SameSprite.ContainsKey(f.Name)))
		{
			string sprite = ((UISprite)f.GetValue(ui)).spriteName;
			if (sprite.EndsWith("_glow") || sprite == "HUD_BTN_Press") s.Append(" " + f.Name);
		}
		return s.AppendLine().ToString();
	}

	// Level 1, "TicTac": the objects of the game's scene, wired as the scene wires them.
	static void BuildTicTac()
	{
		Console.WriteLine("level 1: TicTac");
		// The builder runs while Engine.building is set, so no Awake or OnEnable runs before every
		// reference below is wired; LoadLevel then enables the active components.
		GameObject model = new GameObject("GameModel");
		GameBoard board = model.AddComponent<GameBoard>();
		GameController controller = model.AddComponent<GameController>();
		AIPlayers ai = model.AddComponent<AIPlayers>();
		GameUI ui = new GameObject("UI Root (2D)").AddComponent<GameUI>();
		new GameObject("SaveGame").AddComponent<SaveGame>();
		ui.rayCamera = new GameObject("Camera").AddComponent<Camera>();
		controller.gameUI = ui;
		controller.board = board;
		controller.aiPlayer = ai;
		ui.controller = controller;
		ui.board = board;
		ui.aiplayer = ai;
		ai.controller = controller;
		ai.board = board;
		ai.gameUI = ui;

		// Cell k is row k / 3, column k % 3; row 0 is at the top of the screen.
		board.tempBoard = new GameObject[9];
		for (int k = 0; k < 9; k++)
		{
			GameObject cell = new GameObject("Cell" + k);
			BoardCellState state = cell.AddComponent<BoardCellState>();
			state.spriteX = Mark(out state.spriteXColor);
			state.spriteO = Mark(out state.spriteOColor);
			// Cell 5 is column 2, row 1: a box 100 wide centred at (250, 150) at depth 0, edge to
			// edge with its neighbours.
			Box(cell, k % 3 * 100 + 50, 250 - k / 3 * 100, 0, 100);
			board.tempBoard[k] = cell;
		}
		for (int n = 0; n < 8; n++)
		{
			GameObject line = new GameObject(Lines[n]);
			line.SetActive(false);
			ui.WinLines[n] = line.AddComponent<UISprite>();
			line.AddComponent<LineTween>();
			// The line is also stored in GameBoard's field named Win plus the capitalised line
			// name: col1 gives WinCol1.
			typeof(GameBoard).GetField("Win" + char.ToUpper(Lines[n][0]) + Lines[n].Substring(1)).SetValue(board, ui.WinLines[n]);
		}
		foreach (FieldInfo f in typeof(GameBoard).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			// Each clip is named after its field, so NGUITools.PlaySound prints the field's name,
			// such as crossSound.
			f.SetValue(board, new AudioClip { name = f.Name });
		}

		foreach (FieldInfo f in UIFields)
		{
			if (f.FieldType == typeof(UISprite) && !SameSprite.ContainsKey(f.Name))
			{
				UISprite sprite = new GameObject(f.Name).AddComponent<UISprite>();
				string[] button = Buttons.Values.FirstOrDefault(b => b[0] == f.Name);
				// Unselected names drop _glow or turn Press into Unpress: Small_Cross_glow becomes
				// Small_Cross. Sprites of no button keep an empty name.
				if (button != null) sprite.spriteName = SelectedAtStart.Contains(f.Name) ? button[1] : button[1].Replace("_glow", "").Replace("Press", "Unpress");
				f.SetValue(ui, sprite);
			}
			else if (f.FieldType == typeof(UILabel))
			{
				f.SetValue(ui, new GameObject(f.Name).AddComponent<UILabel>());
			}
			else if (f.FieldType == typeof(GameObject))
			{
				// Screens and dialogs cover what lies behind them, as their panels do.
				GameObject go = new GameObject(f.Name);
				// Panels are fields ending in Screen, containing DialogueBox, or named statsMenu.
				// All of them start hidden except MainMenuScreen, and other objects start active.
				bool panel = f.Name.EndsWith("Screen") || f.Name.Contains("DialogueBox") || f.Name == "statsMenu";
				go.SetActive(!panel || f.Name == "MainMenuScreen");
				// The panel's box lies at depth -1, nearer than the cells at 0, and spans 10000,
				// so while any such panel is active a tap hits it and not a cell; GamePlayScreen
				// gets none, leaving the board reachable.
				if (panel && f.Name != "GamePlayScreen") Box(go, 150, 150, -1, 10000);
				f.SetValue(ui, go);
			}
		}
		foreach (KeyValuePair<string, string> same in SameSprite)
		{
			// The alias gets the very sprite built for its partner, so both names see one
			// spriteName.
			typeof(GameUI).GetField(same.Key).SetValue(ui, Field<UISprite>(ui, same.Value));
		}
		ui.DialogueBoxWin.AddComponent<AdInitWin>();
		ui.DialogueBoxLoose.AddComponent<AdInitLoose>();
		ui.DialogueBoxDraw.AddComponent<AdInitDraw>();
	}

	// A mark's object: its animation and its coloured sprite, hidden while the cell is empty.
	static UISpriteAnimation Mark(out UISprite color)
	{
		GameObject mark = new GameObject("Mark");
		mark.SetActive(false);
		color = mark.AddComponent<UISprite>();
		return mark.AddComponent<UISpriteAnimation>();
	}

	static void Box(GameObject go, float x, float y, float z, float size)
	{
		// Raycast checks only the box's x and y extent and picks the smallest centre depth, so the
		// depth size plays no part.
		Collider box = go.AddComponent<Collider>();
		box.center = new Vector3(x, y, z);
		box.size = new Vector3(size, size, 1);
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start command does, with a data folder of its own, and plays it
// through the start's commands.
public class GameTests : IDisposable
{
	// GameBoard.winningline's order; cell k is row k / 3, column k % 3.
	static readonly int[][] Lines = { new[] { 0, 3, 6 }, new[] { 1, 4, 7 }, new[] { 2, 5, 8 }, new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 }, new[] { 0, 4, 8 }, new[] { 2, 4, 6 } };

	readonly string data = Path.Combine(Path.GetTempPath(), "tictactoe-test-" + Guid.NewGuid());
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	string screen;

	public GameTests()
	{
		// Set before Start, because persistentDataPath reads the variable on every call.
		Environment.SetEnvironmentVariable("TICTACTOE_DATA", data);
		Console.SetOut(output);
		screen = Program.Start();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(data, true);
		// Engine.Send and Engine.Step log a caught exception as "Error: ...", so this turns a
		// swallowed failure into a test failure; a test that expects an error clears the output
		// first.
		Assert.DoesNotContain("Error", output.ToString());
	}

	string Do(params string[] commands)
	{
		foreach (string command in commands) screen = Program.Do(command);
		return screen;
	}

	static GameObject Model { get { return GameObject.Find("GameModel"); } }

	static cellStates[] Cells()
	{
		cellStates[,] cells = new cellStates[3, 3];
		Model.GetComponent<GameBoard>().GetBoard(ref cells);
		return Enumerable.Range(0, 9).Select(k => cells[k / 3, k % 3]).ToArray();
	}

	string Selected()
	{
		// The trailing space lets " Easy " match the last name on the line too.
		return screen.Split('\n').Single(l => l.StartsWith("selected:")) + " ";
	}

	// Taps X's cells, chosen by choose, until a result dialog shows.
	string PlayX(Func<cellStates[], int> choose)
	{
		for (int moves = 0; !screen.Contains("DialogueBox"); moves++)
		{
			// X places at most five marks in a game, so a sixth tap means no result dialog came.
			Assert.True(moves < 5, screen);
			int k = choose(Cells());
			Do("cell " + k / 3 + " " + k % 3);
		}
		return screen;
	}

	static int FirstEmpty(cellStates[] cells)
	{
		return Array.IndexOf(cells, cellStates.isEmpty);
	}

	// Completes X's line, else blocks O's, else takes the centre, a corner or an edge.
	static int Careful(cellStates[] cells)
	{
		// X is tried first, so a win is always taken over a block.
		foreach (cellStates mark in new[] { cellStates.isX, cellStates.isO })
		{
			foreach (int[] line in Lines.Where(l => l.Count(k => cells[k] == mark) == 2 && l.Any(k => cells[k] == cellStates.isEmpty)))
			{
				return line.First(k => cells[k] == cellStates.isEmpty);
			}
		}
		return new[] { 4, 0, 2, 6, 8, 1, 3, 5, 7 }.First(k => cells[k] == cellStates.isEmpty);
	}

	// The new-game button of the result dialog that shows.
	string NextGame()
	{
		return Do(screen.Contains("DialogueBoxWin") ? "NewGamebtnClick" : screen.Contains("DialogueBoxLoose") ? "NewGameClick" : "NewgamebtnClick");
	}

	[Fact]
	public void Start_ShowsTheSplashThenTheMainMenu()
	{
		Assert.Contains("level 0: splash\nlevel 1: TicTac\n", output.ToString());
		Assert.StartsWith("shown: MainMenuScreen", screen);
	}

	[Fact]
	public void OnePlayerGames_AreLostDrawnAndWon_WithDialogScoreCountersAndStats()
	{
		Do("OnePlayerBtnClick", "Hard", "type PlayerName Ann", "StartButtonClick");
		Assert.Contains("PlayerNameInGame \"Ann\" OppPlayerNameInGame \"Player2\"", screen);
		// Hard beats FirstEmpty here, and Careful only draws against it.
		Assert.Contains("DialogueBoxLoose", PlayX(FirstEmpty));
		Assert.Contains("line: ", screen);
		Assert.Contains("oWinCount \": 1\"", screen);
		NextGame();
		Assert.Contains("DialogueBoxDraw", PlayX(Careful));
		NextGame();

		// NewGameBtnClick starts over from the setup screen, where Easy is selected, so games
		// repeat until Easy's random replies let Careful win, up to 40.
		Do("GamePlayHomeBtnClick", "OnePlayerBtnClick", "NewGameBtnClick", "StartButtonClick");
		for (int games = 0; !PlayX(Careful).Contains("DialogueBoxWin"); games++)
		{
			Assert.True(games < 40, "no win against Easy");
			NextGame();
		}
		Assert.Contains("xWinCount \": 1\"", screen);

		CurrentMatchData.Stats stats = SaveGame.Instance.currentMatchData.stats;
		Assert.Equal(1, PlayerPrefs.GetInt("gameoverAd"));
		Assert.Equal(stats.totalGamesLoose, PlayerPrefs.GetInt("gameoverloose"));
		Assert.Equal(stats.totalGamesDraw, PlayerPrefs.GetInt("gameoverdraw"));
		Do("GamePlayHomeBtnClick", "StatsBtnClick");
		Assert.Contains("statsMenu", screen);
		// The two Hard games plus however many Easy games the loop needed.
		Assert.Contains("totalGamesPlayed \"" + (2 + stats.easyGamesPlayed) + "\"", screen);
		Assert.Contains("hardGamesPlayed \"2\"", screen);
		Assert.Contains("easyGamesWin \"1\"", screen);
		Assert.Contains("hardGamesLoose \"1\"", screen);
		Assert.Contains("hardGamesDraw \"1\"", screen);
	}

	[Fact]
	public void TwoPlayerGame_PlaysBothSidesFromTheTaps()
	{
		Do("TwoPlayerBtnClick", "TwoPlayAsO", "TwoPlayerUIColorCZ2Btn", "type TwoPlayerUIOppPlayerName Cy", "TwoPlayerUIStartButtonClick");
		Assert.Contains("turn: O", screen);
		Assert.Contains("PlayerNameInGame \"Player1\" OppPlayerNameInGame \"Cy\"", screen);
		// O moves first: O at (0,0), X at (1,0), O at (0,1), X at (1,1), then O at (0,2) completes
		// row1.
		Do("cell 0 0", "cell 1 0", "cell 0 1", "cell 1 1", "cell 0 2");
		Assert.Contains("DialogueBoxLoose", screen);
		Assert.Contains("  O O O\n  X X .\n  . . .\nline: row1\n", screen);
		Assert.Equal(1, SaveGame.Instance.currentMatchData.stats.totalGamesPlayed);
		// A two-player game adds to the total but to no level's count.
		Assert.Equal(0, SaveGame.Instance.currentMatchData.stats.easyGamesPlayed);
	}

	[Fact]
	public void NextGameAndRestart_KeepLevelAndColours_AndAlternateTheStartWithXO()
	{
		Do("OnePlayerBtnClick", "Medium", "PlayAsXO", "ColorCZ3Btn", "StartButtonClick");
		Assert.Contains("turn: X", screen);
		PlayX(FirstEmpty);
		NextGame();
		// With PlayAsXO the next game starts with the computer's O already down: no X, one O.
		Assert.Equal(new[] { 0, 1 }, new[] { cellStates.isX, cellStates.isO }.Select(m => Cells().Count(c => c == m)));
		Assert.Equal(AIPlayLevels.Medium, Model.GetComponent<AIPlayers>().AIPlayLevel);
		Assert.Equal(244 / 255f, Model.GetComponent<GameBoard>().tempBoard[0].GetComponent<BoardCellState>().spriteXColor.color.r);

		// Restarts alternate the first move: this one gives X the empty board, the next gives O
		// the first mark.
		Assert.Contains("  . . .\n  . . .\n  . . .\nturn: X", Do("RestartBtnClick"));
		Do("RestartBtnClick");
		Assert.Equal(1, Cells().Count(c => c == cellStates.isO));
		Assert.Contains("turn: X", screen);
		Assert.Equal(AIPlayLevels.Medium, Model.GetComponent<AIPlayers>().AIPlayLevel);
	}

	[Fact]
	public void SavedGame_IsResumedAfterTheHomeButton_OrStartedOver()
	{
		Do("OnePlayerBtnClick", "Hard", "type PlayerName Di", "StartButtonClick");
		PlayX(FirstEmpty);
		// NewGameClick is the lose dialog's button; after X's tap at (0,0) Hard replies in the
		// centre, and the home button leaves that game saved.
		Do("NewGameClick", "cell 0 0", "GamePlayHomeBtnClick");
		Assert.StartsWith("shown: MainMenuScreen", screen);
		Assert.Contains("DialogueBoxResume", Do("OnePlayerBtnClick"));
		Do("ResumeBtnClick");
		Assert.Contains("  X . .\n  . O .\n  . . .\nturn: X", screen);
		Assert.Contains("PlayerNameInGame \"Di\"", screen);
		Assert.Contains("oWinCount \" : 1\"", screen);
		Assert.Equal(AIPlayLevels.Hard, Model.GetComponent<AIPlayers>().AIPlayLevel);

		// Starting over from the resume dialog returns the level to Easy.
		Do("GamePlayHomeBtnClick", "OnePlayerBtnClick", "NewGameBtnClick");
		Assert.StartsWith("shown: OnePlayerUIScreen", screen);
		Assert.Contains(" Easy ", Selected());
	}

	[Fact]
	public void Options_SoundOffIsKeptAcrossReloadsAndStarts()
	{
		Do("OptionBtnClick", "SoundOffBtnClick", "NetworkOffBtnClick");
		Assert.Contains(" NetworkOff ", Selected());
		Assert.DoesNotContain(" NetworkOn ", Selected());
		Do("OptionsHomeBtnClick");
		// A second Start with the same data folder stands for a relaunch; the sound setting comes
		// back from the saved preferences.
		screen = Program.Start();
		Assert.Contains(" SoundOff ", Selected());
		Assert.DoesNotContain(" SoundOn ", Selected());
		Do("OnePlayerBtnClick", "StartButtonClick", "cell 1 1");
		Assert.DoesNotContain("sound:", output.ToString());

		Do("GamePlayHomeBtnClick", "OptionBtnClick", "SoundOnBtnClick");
		Assert.True(NGUITools.soundVolume > 0.01f);
		Do("OptionsHomeBtnClick");
		Assert.Contains(" SoundOn ", Selected());
		// Resumes the game left after the tap at (1,1); its next tap plays GameBoard's crossSound
		// clip.
		Do("OnePlayerBtnClick", "ResumeBtnClick");
		int k = FirstEmpty(Cells());
		Do("cell " + k / 3 + " " + k % 3);
		Assert.Contains("sound: crossSound", output.ToString());
	}

	[Fact]
	public void NetworkMatch_PassesTheTurnThroughTheMatchData_ToAResultAndARematch()
	{
		// The first tap opens the send dialog; cancelling goes home, and reopening shows X's mark
		// and O to move.
		Assert.Contains("  . . .\n  . . .\n  . . .\nturn: X", Do("NetworkPlayBtnClick"));
		Assert.Contains("AttemptToSendMoveDialogueBox", Do("cell 0 0"));
		Assert.StartsWith("shown: MainMenuScreen", Do("AttemptToSendMoveDialogueBox_CancelButton"));
		Assert.Contains("  X . .\n  . . .\n  . . .\nturn: O", Do("NetworkPlayBtnClick"));
		// O at (1,0), X at (0,1), O at (1,1), then X at (0,2) wins row1.
		NetworkMoves("1 0", "0 1", "1 1");
		Assert.Contains("NetworkDialogueBox_XWin", Do("cell 0 2"));
		Assert.Contains("line: row1", screen);

		Do("NetworkHomeBtnClick", "NetworkPlayBtnClick");
		Assert.Contains("NetworkDialogueBox_XWin", screen);
		Assert.Contains("  . . .\n  . . .\n  . . .\nturn: X", Do("Rematch"));
		Assert.DoesNotContain("NetworkDialogueBox", screen);
	}

	// Each move in turn: a tap, the sending dialog's Cancel and the other side's load.
	void NetworkMoves(params string[] cells)
	{
		foreach (string cell in cells) Do("cell " + cell, "AttemptToSendMoveDialogueBox_CancelButton", "NetworkPlayBtnClick");
	}

	[Fact]
	public void NetworkResult_TheWinnersRematchWaits_SaveAndQuitKeepsIt_RemoveAndQuitClearsIt()
	{
		Do("NetworkPlayBtnClick");
		NetworkMoves("0 0", "1 0", "0 1", "1 1");
		Assert.Contains("NetworkDialogueBox_XWin", Do("cell 0 2"));
		// The winner's rematch waits for the other side; SaveAndQuit keeps the result to show
		// again, while RemoveAndQuit clears it so the next network play starts empty.
		Assert.Contains("WaitForRematchDialogueBox", Do("Rematch"));
		Assert.DoesNotContain("WaitForRematchDialogueBox", Do("WaitForRematchDialogueBox_OkeyButton"));
		Assert.StartsWith("shown: MainMenuScreen", Do("SaveAndQuit"));
		Assert.Contains("NetworkDialogueBox_XWin", Do("NetworkPlayBtnClick"));
		Assert.StartsWith("shown: MainMenuScreen", Do("RemoveAndQuit"));
		Assert.Contains("  . . .\n  . . .\n  . . .\n", Do("NetworkPlayBtnClick"));
	}

	[Fact]
	public void NetworkPlay_RefusesMatchDataOfAnotherType()
	{
		Do("NetworkPlayBtnClick", "cell 0 0", "AttemptToSendMoveDialogueBox_CancelButton");
		// The one-player save holds a CurrentMatchData, so copying it over the network file makes
		// the load fail with a SerializationException.
		File.Copy(Path.Combine(data, "SavedGame.gd"), Path.Combine(data, "SaveData.gdpi"), true);
		Assert.StartsWith("shown: MainMenuScreen", Do("NetworkPlayBtnClick"));
		Assert.Contains("Error: System.Runtime.Serialization.SerializationException: Match data holds an unexpected type: CurrentMatchData", output.ToString());
		// Clears the expected error so Dispose's check passes.
		output.GetStringBuilder().Clear();
	}

	[Fact]
	public void BackKey_AsksBeforeQuitting_AndLeadsBackToTheMenu()
	{
		Do("back");
		Assert.Contains("dialog: Application Quit", output.ToString());
		Assert.StartsWith("shown: MainMenuScreen", Do("no"));
		Assert.StartsWith("shown: MainMenuScreen", Do("OptionBtnClick", "back"));
		// Back from the game goes home and leaves it saved, so OnePlayer offers to resume; back
		// again closes that dialog.
		Do("OnePlayerBtnClick", "StartButtonClick", "cell 0 0", "back", "OnePlayerBtnClick");
		Assert.Contains("DialogueBoxResume", screen);
		Assert.DoesNotContain("DialogueBoxResume", Do("back"));

		// With the network file deleted, its return after back and yes shows that quitting writes
		// it.
		File.Delete(Path.Combine(data, "SaveData.gdpi"));
		Do("back", "yes");
		Assert.True(Engine.hasQuit);
		Assert.True(File.Exists(Path.Combine(data, "SaveData.gdpi")));
	}

	[Fact]
	public void HomeButtons_ReloadTheMainMenu()
	{
		// Each row pairs a menu button with the home button of the screen it opens.
		string[,] screens = { { "OnePlayerBtnClick", "OnePlayerUIHomeBtnClick" }, { "TwoPlayerBtnClick", "TwoPlayerUIHomeBtnClick" }, { "OptionBtnClick", "OptionsHomeBtnClick" }, { "StatsBtnClick", "StatsHomeButton" }, { "NetworkPlayBtnClick", "NetworkHomeBtnClick" } };
		for (int i = 0; i < screens.GetLength(0); i++)
		{
			Assert.DoesNotContain("MainMenuScreen", Do(screens[i, 0]));
			Assert.StartsWith("shown: MainMenuScreen", Do(screens[i, 1]));
		}
	}

	[Fact]
	public void StoreButtons_OpenTheirLinks()
	{
		Do("OnClickrateUs", "OnClickMoreapp");
		Assert.Contains("open market://details?id=", output.ToString());
		Assert.Contains("open market://search?q=pub:", output.ToString());
	}

	// Lays the marks on the board, gives the computer (O) the turn and returns the cell it takes.
	int ComputerMove(string marks)
	{
		GameBoard board = Model.GetComponent<GameBoard>();
		for (int k = 0; k < 9; k++)
		{
			// Sets cells directly, past the controller, then hands O the turn and lets 30 frames
			// pass for the reply.
			board.tempBoard[k].GetComponent<BoardCellState>().cellState = marks[k] == 'X' ? cellStates.isX : marks[k] == 'O' ? cellStates.isO : cellStates.isEmpty;
		}
		Model.GetComponent<GameController>().gameState = gameStates.PlayerO;
		Engine.Run(1f);
		// Single fails unless exactly one empty cell gained an O.
		return Enumerable.Range(0, 9).Single(k => marks[k] == '.' && Cells()[k] == cellStates.isO);
	}

	[Fact]
	public void MediumAndHard_BlockALine_AndCompleteTheirOwnBeforeBlocking()
	{
		foreach (string level in new[] { "Medium", "Hard" })
		{
			screen = Program.Start();
			Do("OnePlayerBtnClick", level, "StartButtonClick");
			// With X on 0 and 1 and O on 4, O blocks at 2; with O on 3 and 4 it completes row2 at
			// 5 instead of blocking 2.
			Assert.Equal(2, ComputerMove("XX..O...."));
			Assert.Equal(5, ComputerMove("XX.OO..X."));
		}
	}

	[Fact]
	public void Hard_NeverLoses()
	{
		Do("OnePlayerBtnClick", "Hard", "StartButtonClick");
		// Depth first over every sequence of X taps, each a string of cell digits replayed from a
		// restarted empty board; a replay reaches the same position because Hard's choice depends
		// only on the board.
		Stack<string> positions = new Stack<string>();
		positions.Push("");
		while (positions.Count > 0)
		{
			string moves = positions.Pop();
			foreach (char m in moves) Do("cell " + (m - '0') / 3 + " " + (m - '0') % 3);
			if (screen.Contains("DialogueBox"))
			{
				Assert.DoesNotContain("DialogueBoxWin", screen);
				NextGame();
				continue;
			}
			cellStates[] cells = Cells();
			for (int k = 0; k < 9; k++)
			{
				if (cells[k] == cellStates.isEmpty) positions.Push(moves + k);
			}
			// Clears the board for the next sequence; a finished game is cleared by NextGame
			// instead.
			Do("RestartBtnClick");
		}
	}

	[Fact]
	public void Board_FindsEachLineForXAndO_AndAFullBoardWithoutOne()
	{
		Do("OnePlayerBtnClick");
		GameBoard board = Model.GetComponent<GameBoard>();
		for (int n = 0; n < 8; n++)
		{
			foreach (cellStates mark in new[] { cellStates.isX, cellStates.isO })
			{
				board.ResetBoard();
				foreach (int k in Lines[n]) board.tempBoard[k].GetComponent<BoardCellState>().cellState = mark;
				board.CheckForVictoryCondition();
				Assert.Equal(mark == cellStates.isX ? GameBoard.boardStates.winnerIsX : GameBoard.boardStates.winnerIsO, board.boardState);
				// winningState numbers the lines in the order of Lines.
				Assert.Equal((GameBoard.winningline)n, board.winningState);
			}
		}
		board.ResetBoard();
		// Rows XOX, XOO and OXX: full, with no three alike in any line.
		string full = "XOXXOOOXX";
		for (int k = 0; k < 9; k++) board.tempBoard[k].GetComponent<BoardCellState>().cellState = full[k] == 'X' ? cellStates.isX : cellStates.isO;
		board.CheckForVictoryCondition();
		Assert.Equal(GameBoard.boardStates.stalemate, board.boardState);
	}
}

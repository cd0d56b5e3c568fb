/*
 * Runs the turn flow between the board, the UI, the AI player and SaveGame. Setting gameState to a
 * new value saves it into both SaveGame match records and, unless the UI reports game over or
 * retry, calls GameStateHasChanged. That method checks the board, saves, then ends the game or
 * gives the AI its turn. PlayMoveNow writes a move and flips gameState, which starts that chain
 * again. Replay resets the board and restores the AI level, the first turn and the cell colours
 * from the saved match data.
 */
using UnityEngine;

public class GameController : MonoBehaviour 
{

	private gameStates _gameState;

	#region properties
	/// <summary>
	/// The setter acts only when the value differs from the current one, so assigning the same
	/// state twice does nothing.
	/// </summary>
	public gameStates gameState 
	{
		get 
		{
			return _gameState;
		} 
		set 
		{
			if(value != _gameState)
			{
				_gameState = value;
				
				SaveGame.Instance.currentMatchData.gamestate = value;
				SaveGame.Instance.multiplayerMatchData.gamestate = value;
				
				// While gameUI reports game over or a retry, the state is still stored and saved,
				// but no board check or AI turn runs.
				if(!gameUI.IsGameOver && !gameUI.IsRetryGame)
				{
				  GameStateHasChanged();
				}
			}
		}
	}
	/// <summary>
	/// Stored in PlayerPrefs as 1 or 0. Any stored value other than 1 reads as false.
	/// </summary>
	public bool IsLastPlayedGameIsOnePlayer 
	{
		get{
			return (PlayerPrefs.GetInt("IsLastPlayedGameIsOnePlayer",0) ==1) ? true : false;
		}
		set{
			if(value)
			{
				PlayerPrefs.SetInt ("IsLastPlayedGameIsOnePlayer",1);
			}
			else
			{
				PlayerPrefs.SetInt ("IsLastPlayedGameIsOnePlayer",0);
			}
		}
	}
	public bool IsLastPlayedGameIsTwoPlayer 
	{
		get{
			return (PlayerPrefs.GetInt("IsLastPlayedGameIsTwoPlayer",0) ==1) ? true : false;
		}
		set{
			if(value)
			{
				PlayerPrefs.SetInt ("IsLastPlayedGameIsTwoPlayer",1);
			}
			else
			{
				PlayerPrefs.SetInt ("IsLastPlayedGameIsTwoPlayer",0);
			}
		}
	}
	#endregion

	public GameUI gameUI;
	public GameBoard board;
	public AIPlayers aiPlayer;


	void OnEnable()
	{
	}

	/// <summary>
	/// Starts in Idling and logs an error for each inspector reference that is missing.
	/// </summary>
	void Start ()
	{
		gameState = gameStates.Idling;

		if(board == null)
		{	Debug.LogError("Board not found!"); }
		if(gameUI == null)
		{	Debug.LogError("GameUI not found!");}
		if(aiPlayer == null)
		{Debug.LogError("AIPlayers not found!");}
	}

	/// <summary>
	/// Maps 0 to 3 to Easy, Medium, Hard and TwoPlayer; any other number gives none.
	/// </summary>
	public void SetAIPlayer(int player)
	{
		switch (player) {
		case 0:aiPlayer.AIPlayLevel = AIPlayLevels.Easy;
			break;
		case 1:aiPlayer.AIPlayLevel = AIPlayLevels.Medium;
			break;
		case 2:aiPlayer.AIPlayLevel = AIPlayLevels.Hard;
			break;
		case 3:aiPlayer.AIPlayLevel = AIPlayLevels.TwoPlayer;
			break;
		default:aiPlayer.AIPlayLevel = AIPlayLevels.none;
			break;
		}
	}
	public void AIPlaysX(bool x)
	{
		aiPlayer.isX = x;
	}
	#region unity callbacks
	void Update()
	{
		// The Escape branches are checked in order. The main menu shows the quit prompt only when
		// the resume dialog is hidden. Any listed game screen loads scene index 1, and otherwise
		// an open resume dialog is closed.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(gameUI.MainMenuScreen.activeSelf && !gameUI.DialogueBoxResume.activeSelf)
			{
				ShowQuitGamePopUp();
			}
			
			else if(gameUI.OptionScreen.activeSelf || gameUI.GamePlayScreen.activeSelf || gameUI.statsMenu.activeSelf || gameUI.OnePlayerUIScreen.activeSelf || gameUI.TwoPlayerUIScreen.activeSelf|| gameUI.GoBackDialogueBox.activeSelf )
			{
				Application.LoadLevel(1);
			}
			else if(gameUI.DialogueBoxResume.activeSelf)
			{
				gameUI.DialogueBoxResume.SetActive(false);
			}
		}
	}
	
	public void ShowQuitGamePopUp()
	{
		
		DialogManager.Instance.SetLabel ("Yes","No", "No");
		// The callback runs with the user's choice. On yes it calls
		// SaveGame.OnApplicationPause(true) before quitting.
		DialogManager.Instance.ShowSelectDialog ("Application Quit","Do you really want to quit?", delegate(bool result) 
		                                         {
			if (result){
				Debug.Log ("Clossing App");
				SaveGame.Instance.OnApplicationPause(true);
				Application.Quit();	
			}
		});
		
	}
	
	/// <summary>
	/// Moves the board from init to playing after the frame's updates, so that the win checks in
	/// CheckForVictoryCondition begin running.
	/// </summary>
	void LateUpdate()
	{
		if(board.boardState == GameBoard.boardStates.init)
		{
			board.boardState = GameBoard.boardStates.playing;
		}
	}
	
	/// <summary>
	/// The board is checked before saving, so the saved data reflects this move. Each end state
	/// sets IsGameOver, which stops further gameState changes from calling back into this method.
	/// </summary>
	public void GameStateHasChanged()
	{
		
		board.CheckForVictoryCondition();
		SaveGame.Instance.SaveCurrentGame();
		SaveGame.Instance.SaveMatchData();
		if(board.boardState == GameBoard.boardStates.stalemate)
		{
			gameUI.IsGameOver = true;
			gameUI.DoWinningSequence(GameUI.Sequences.Stalemate);
		}
		else if(board.boardState == GameBoard.boardStates.winnerIsX)
		{
			gameUI.IsGameOver = true;
			gameUI.DoWinningSequence(GameUI.Sequences.XWins);
			gameUI.WinningLineAnimation();
		}
		else if(board.boardState == GameBoard.boardStates.winnerIsO)
		{
			gameUI.IsGameOver = true;
			gameUI.DoWinningSequence(GameUI.Sequences.OWins);
			gameUI.WinningLineAnimation();
		}
		else if(gameState == gameStates.PlayerX && aiPlayer.isX || gameState == gameStates.PlayerO && !aiPlayer.isX)
		{
			// The condition above is (PlayerX and AI is X) or (PlayerO and AI is O), because &&
			// binds tighter than ||. The UI input is disabled before the AI moves.
			gameUI.isGUIEnabled = false;
			aiPlayer.PlayAITurn();
		}
	}
	
	
	#endregion
	
	#region external methods
	
	/// <summary>
	/// Only hands the move to the UI for animation; the board is not changed here.
	/// </summary>
	public void PlayMoveAt(int ix, int iy, bool isX,AIPlayLevels level)
	{
		gameUI.AnimateMove(ix, iy, isX, level);
	}
	/// <summary>
	/// Writes the move, then flips the turn. Any state other than PlayerX, including Idling,
	/// becomes PlayerX, and the setter then runs GameStateHasChanged.
	/// </summary>
	public void PlayMoveNow(int ix, int iy, bool isX)
	{
		board.PlayMoveAt(ix, iy, isX);
		
		if(gameState == gameStates.PlayerX){gameState = gameStates.PlayerO;}
		else {gameState = gameStates.PlayerX;}
		
	}
	
	public void ResetBoard()
	{
		board.ResetBoard();
		gameState = gameStates.Idling;
	}
	
	[HideInInspector]
	public bool toogleTurn = true;
	/// <summary>
	/// Starts a new match using the saved match data.
	/// </summary>
	public void Replay()
	{
		
		board.ResetBoard();
		
		// Idling is set first so that the PlayerX or PlayerO assignment below is a real change and
		// the setter fires.
		gameState = gameStates.Idling;
		aiPlayer.AIPlayLevel=(AIPlayLevels)SaveGame.Instance.currentMatchData.aiLevel;
		
		// playerChoice 1 starts with X and 2 starts with O. With 4, the first side alternates on
		// each replay. Every branch sets the AI to play O.
		if(SaveGame.Instance.currentMatchData.playerChoice == 1)
		{
			AIPlaysX(false);
			gameState = gameStates.PlayerX;
		}
		else if( SaveGame.Instance.currentMatchData.playerChoice == 2)
		{
			AIPlaysX(false);
			gameState = gameStates.PlayerO;
		}
		else if( SaveGame.Instance.currentMatchData.playerChoice == 4)
		{
			AIPlaysX(false);
			
			// toogleTurn starts true, so the first choice-4 replay begins with O and the next with
			// X. The new value is stored in the match data.
			if(toogleTurn)
			{
				gameState = gameStates.PlayerO;
			}
			else
			{
				gameState = gameStates.PlayerX;
			}
			
			toogleTurn = !toogleTurn;
			SaveGame.Instance.currentMatchData.toggleTurn = toogleTurn;
			
		}
		
		// Recolours every cell with the X and O pair for colorType 1 to 3. For other values the
		// cells keep their colours.
		if(SaveGame.Instance.currentMatchData.colorType == 1)
		{
			foreach (GameObject go in board.tempBoard) {
				go.GetComponent<BoardCellState>().ChangeColor(new Color(205, 143, 252, 255), new Color(251, 255, 132, 255));
			}
		}
		else if(SaveGame.Instance.currentMatchData.colorType == 2)
		{
			foreach (GameObject go in board.tempBoard) {
				go.GetComponent<BoardCellState>().ChangeColor(new Color(251, 255, 132, 255), new Color(77, 215, 255, 255));
			}
		}
		else if(SaveGame.Instance.currentMatchData.colorType == 3)
		{
			foreach (GameObject go in board.tempBoard) {
				go.GetComponent<BoardCellState>().ChangeColor(new Color(244, 84, 84, 255), new Color(48, 214, 118, 255));
			}
		}
		
		gameUI.DeactivateWinLines();
		// Cleared last: while IsRetryGame is true, the gameState assignments above store the state
		// but do not call GameStateHasChanged.
		gameUI.IsRetryGame=false;
	}
	
	#endregion
}

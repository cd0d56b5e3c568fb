/*
 * Drives the tic-tac-toe menus, board input and end-of-game dialogues for one-player, local
 * two-player and network matches. Update turns taps into board moves and flips the controller's
 * turn state. The button handlers set the menu choices on the SaveGame singleton's current or
 * multiplayer match data and start the controller. Coroutines delay dialogues and turn hand-over,
 * and record results into the stats that the stats screen shows. Most home and quit buttons reload
 * the "TicTac" scene to reset everything, so state held here lasts only for one scene load.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameUI : MonoBehaviour {
	public Camera rayCamera;
	public GameController controller;
	public AIPlayers aiplayer;

	public Sequences SequenceValue;
	private Vector2 displaySize;
	public UISprite CrossButton;
	public UISprite ZeroButton;
	public UISprite CrossZeroButton;
	public UISprite TPCrossButton;
	public UISprite TPZeroButton;
	public UISprite TPCrossZeroButton;
	public GameObject DialogueBoxResume;
	public GameObject DialogueBoxWin;
	public GameObject DialogueBoxLoose;
	public GameObject DialogueBoxDraw;
	public GameObject NetworkDialogueBox_XWin;
	public GameObject NetworkDialogueBox_OWin;
	public GameObject NetworkDialogueBoxDraw;
	public GameObject AttemptToSendMoveDialogueBox;
	public GameObject UnableToUpdateDialogueBox;
	public GameObject GoBackDialogueBox;
	public GameObject WaitForRematchDialogueBox;
	public GameObject HomeButton_For_Game;
	public GameObject HomeButton_For_NetworkGame;

	/// <summary>
	/// Gates board taps in Update; it is cleared after a network move or during DoSequence, and set
	/// again by PlayMove, DoSequence and Awake.
	/// </summary>
	[HideInInspector]public bool isGUIEnabled;

	/// <summary>
	/// Only blocks taps in network play; local modes ignore it in Update. Dialogue and home
	/// handlers clear it.
	/// </summary>
	public bool IsGameOver = false;
	public bool IsRetryGame = false;
	public GameBoard board;

	public GameObject MainMenuScreen;
	public GameObject OnePlayerUIScreen;
	public GameObject TwoPlayerUIScreen;
	public GameObject OptionScreen;
	public GameObject GamePlayScreen;
	
	public UISprite SoundOn;
	public UISprite SoundOff;
	
	public UISprite NetworkOn;
	public UISprite NetworkOff;
	
	public UILabel PlayerName;
	public UILabel OppPlayerName;
	
	public UILabel PlayerNameInGame;
	public UILabel OppPlayerNameInGame;
	
	public UILabel WinPlayerName;
	public UILabel LoosePlayerName;

	public UILabel NetworkWinPlayerName;
	public UILabel NetworkLoosePlayerName;

	public UILabel xWinCount;
	public UILabel oWinCount;

	public UISprite Easy;
	public UISprite Medium;
	public UISprite Hard;

	public UISprite Cross;
	public UISprite Zero;
	public UISprite CrossZero;

	public UISprite ColorCZ1;
	public UISprite ColorCZ2;
	public UISprite ColorCZ3;
	public UISprite CrossCol;
	public UISprite ZeroCol;

	public UISprite ResumeGameSprite;
	public UISprite NewGameSprite;

	public UISprite WinGameSprite;
	public UISprite LooseGameSprite;
	public UISprite DrawGameSprite;

	public UISprite TwoPlayerUICross;
	public UISprite TwoPlayerUIZero;
	public UISprite TwoPlayerUICrossZero;
	public UISprite TwoPlayerUIColorCZ1;
	public UISprite TwoPlayerUIColorCZ2;
	public UISprite TwoPlayerUIColorCZ3;
	public UILabel TwoPlayerUIPlayerName;
	public UILabel TwoPlayerUIOppPlayerName;

	public bool IsOnePlayerMode = false;
	public bool IsGameModeNetworkPlay = false;

	[HideInInspector] public GameObject RestartButtonAtGamePlay;

	// Stats screen
	public GameObject statsMenu;
	public UILabel totalGamesPlayed;
	public UILabel easyGamesPlayed;
	public UILabel mediumGamesPlayed;
	public UILabel hardGamesPlayed;

	public UILabel totalGamesWin;
	public UILabel easyGamesWin;
	public UILabel mediumGamesWin;
	public UILabel hardGamesWin;

	public UILabel totalGamesLoose;
	public UILabel easyGamesLoose;
	public UILabel mediumGamesLoose;
	public UILabel hardGamesLoose;

	public UILabel totalGamesDraw;
	public UILabel easyGamesDraw;
	public UILabel mediumGamesDraw;
	public UILabel hardGamesDraw;
	
	
	private gameCenterScript gameCenterInit;
	/// <summary>
	/// Set by Rematch to "o" or "x" for the side that reloads the match; LoadSavedNetworkGame skips
	/// saving and renaming on a restarted match when this is "x".
	/// </summary>
	public string restart_user;
	/// <summary>
	/// Holds "X" or "O" after a network game ends; a stalemate also stores "X", so Rematch treats
	/// draws as an X win.
	/// </summary>
	public String WinnerIs;
	/// <summary>
	/// Indexed 0-2 for columns, 3-5 for rows and 6-7 for diagonals, matching the mapping in
	/// WinningLineAnimation; each sprite needs a LineTween component.
	/// </summary>
	public UISprite[] WinLines = new UISprite[8];

	void Awake()
	{  
		isGUIEnabled = true;
	}
	
	void Start () 
	{
		InitialGameSettingsSetup();
	}


	/// <summary>
	/// On first run the sound preference defaults to 1 (on). The stored value is then replayed
	/// through the matching button handler, so the volume and button sprites follow the saved
	/// choice.
	/// </summary>
	void InitialGameSettingsSetup()
	{	
		NGUITools.soundVolume = 0.7f;
		if(!PlayerPrefs.HasKey("SoundControl"))
		{
			PlayerPrefs.SetInt("SoundControl", 1);
		}
		if(PlayerPrefs.GetInt("SoundControl") == 1)
		{
			SoundOnBtnClick();
		}
		else if(PlayerPrefs.GetInt("SoundControl") == 0)
		{
			SoundOffBtnClick();
		}
		
		HomeButton_For_Game.SetActive(false);
		HomeButton_For_NetworkGame.SetActive(false);
	}

	/// <summary>
	/// Handles one tap per frame. The ray from rayCamera must hit a collider that carries a
	/// BoardCellState, and the controller must be in a PlayerO or PlayerX turn, or the tap is
	/// ignored.
	/// </summary>
	void Update()
	{
		if(isGUIEnabled && Input.GetButtonDown("Fire1")){
			Ray ray = rayCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
			RaycastHit hit;			
			if(Physics.Raycast(ray, out hit))
			{
				if(controller.gameState == gameStates.PlayerO || controller.gameState == gameStates.PlayerX)
				{
					BoardCellState cell = hit.collider.GetComponent<BoardCellState>();
					
					// Local play: fill an empty cell with the current side's piece, play its sound
					// and hand the turn to the other side. Occupied cells ignore the tap.
					if(cell && !IsGameModeNetworkPlay)
					{
						if(cell.cellState == cellStates.isEmpty)
						{
							if(controller.gameState == gameStates.PlayerO)
							{
								cell.cellState = cellStates.isO;
								NGUITools.PlaySound(board.zeroSound);
								controller.gameState = gameStates.PlayerX;
							}
							else
							{
								cell.cellState = cellStates.isX;
								NGUITools.PlaySound(board.crossSound);
								controller.gameState = gameStates.PlayerO;
							}
						}
					}
					else if(cell && IsGameModeNetworkPlay && !IsGameOver)
					{
						if(cell.cellState == cellStates.isEmpty)
						{
							if(controller.gameState == gameStates.PlayerO)
							{
								cell.cellState = cellStates.isO;
								NGUITools.PlaySound(board.zeroSound);
								controller.gameState = gameStates.PlayerX;
							}
							else
							{
								cell.cellState = cellStates.isX;
								NGUITools.PlaySound(board.crossSound);
								controller.gameState = gameStates.PlayerO;
							}
							SaveGame.Instance.SaveMatchData();
						    // The "sending move" dialogue is queued only while the board reports
						    // no winner and no stalemate, so a finishing move goes straight to the
						    // game-over flow.
						    if((board.boardState != GameBoard.boardStates.stalemate) &&
						       (board.boardState != GameBoard.boardStates.winnerIsX) &&(board.boardState != GameBoard.boardStates.winnerIsO))
						    {
								StartCoroutine("Start_AttemptToSendMoveDialogueBox");
						    }
							isGUIEnabled = false;	
							controller.gameState = gameStates.Idling;
						}
					}
				}
			}	
		}
		// While the stats screen is open it is rebuilt every frame from the saved stats.
		if(statsMenu.activeSelf)
			UpdateStatsUI();
	}
	
	/// <summary>
	/// Started by name from Update, so the dialogue appears half a second after the move.
	/// </summary>
	IEnumerator Start_AttemptToSendMoveDialogueBox()
	{
		yield return new WaitForSeconds(0.5f);
		AttemptToSendMoveDialogueBox.SetActive(true);
	}

	// Update Stats Screen

	void UpdateStatsUI()
	{
		totalGamesPlayed.text = SaveGame.Instance.currentMatchData.stats.totalGamesPlayed.ToString();
		easyGamesPlayed.text = SaveGame.Instance.currentMatchData.stats.easyGamesPlayed.ToString();
		mediumGamesPlayed.text = SaveGame.Instance.currentMatchData.stats.mediumGamesPlayed.ToString();
		hardGamesPlayed.text = SaveGame.Instance.currentMatchData.stats.hardGamesPlayed.ToString();

		totalGamesWin.text = SaveGame.Instance.currentMatchData.stats.totalGamesWin.ToString();
		easyGamesWin.text = SaveGame.Instance.currentMatchData.stats.easyGamesWin.ToString();
		mediumGamesWin.text = SaveGame.Instance.currentMatchData.stats.mediumGamesWin.ToString();
		hardGamesWin.text = SaveGame.Instance.currentMatchData.stats.hardGamesWin.ToString();

		// Loss counts are recomputed and written back as played minus (draws plus wins), replacing
		// whatever StatsSystemResults stored. For example, 10 played with 2 draws and 5 wins gives
		// 3 losses.
		SaveGame.Instance.currentMatchData.stats.totalGamesLoose = SaveGame.Instance.currentMatchData.stats.totalGamesPlayed - (SaveGame.Instance.currentMatchData.stats.totalGamesDraw + SaveGame.Instance.currentMatchData.stats.totalGamesWin);
		SaveGame.Instance.currentMatchData.stats.easyGamesLoose = SaveGame.Instance.currentMatchData.stats.easyGamesPlayed - (SaveGame.Instance.currentMatchData.stats.easyGamesDraw + SaveGame.Instance.currentMatchData.stats.easyGamesWin);
		SaveGame.Instance.currentMatchData.stats.mediumGamesLoose = SaveGame.Instance.currentMatchData.stats.mediumGamesPlayed - (SaveGame.Instance.currentMatchData.stats.mediumGamesDraw + SaveGame.Instance.currentMatchData.stats.mediumGamesWin);
		SaveGame.Instance.currentMatchData.stats.hardGamesLoose = SaveGame.Instance.currentMatchData.stats.hardGamesPlayed - (SaveGame.Instance.currentMatchData.stats.hardGamesDraw + SaveGame.Instance.currentMatchData.stats.hardGamesWin);

		totalGamesLoose.text = SaveGame.Instance.currentMatchData.stats.totalGamesLoose.ToString();
		easyGamesLoose.text = SaveGame.Instance.currentMatchData.stats.easyGamesLoose.ToString();
		mediumGamesLoose.text = SaveGame.Instance.currentMatchData.stats.mediumGamesLoose.ToString();
		hardGamesLoose.text = SaveGame.Instance.currentMatchData.stats.hardGamesLoose.ToString();

		totalGamesDraw.text = SaveGame.Instance.currentMatchData.stats.totalGamesDraw.ToString();
		easyGamesDraw.text = SaveGame.Instance.currentMatchData.stats.easyGamesDraw.ToString();
		mediumGamesDraw.text = SaveGame.Instance.currentMatchData.stats.mediumGamesDraw.ToString();
		hardGamesDraw.text = SaveGame.Instance.currentMatchData.stats.hardGamesDraw.ToString();
	}

	/// <summary>
	/// Saves are not shared between modes: coming from a two-player game deletes the stored game
	/// before trying to load one. If a save loads, the resume dialogue decides what happens next.
	/// Otherwise the setup screen opens with Easy, colour set 1 and X as defaults.
	/// </summary>
	void OnePlayerBtnClick()
	{	
		if(controller.IsLastPlayedGameIsTwoPlayer)
		{
			controller.IsLastPlayedGameIsTwoPlayer = false;
			SaveGame.Instance.DeletePreviousGame();
		}

		if(SaveGame.Instance.LoadPreviousGame())
		{
			DialogueBoxResume.SetActive(true);
			IsOnePlayerMode = true;	
			controller.IsLastPlayedGameIsOnePlayer = true;
		}
		else
		{
			aiplayer.Easy();
			ColorCZ1Btn();
			PlayAsX();
			TwoPlayAsX();
			TwoPlayerUIColorCZ1Btn();
			
			MainMenuScreen.SetActive(false);
			OnePlayerUIScreen.SetActive(true);
			IsOnePlayerMode = true;	
			controller.IsLastPlayedGameIsOnePlayer = true;
		}
	}	

	/// <summary>
	/// Mirror of OnePlayerBtnClick for two-player mode: a stored one-player game is deleted first.
	/// The defaults are then applied after the setup screen is shown instead of before.
	/// </summary>
	void TwoPlayerBtnClick()
	{	
		if(controller.IsLastPlayedGameIsOnePlayer)
		{
			controller.IsLastPlayedGameIsOnePlayer = false;
			SaveGame.Instance.DeletePreviousGame();
		}

		if(SaveGame.Instance.LoadPreviousGame())
		{
			DialogueBoxResume.SetActive(true);
			IsOnePlayerMode = false;
			controller.IsLastPlayedGameIsTwoPlayer = true;
		}
		else
		{	
			MainMenuScreen.SetActive(false);
			TwoPlayerUIScreen.SetActive(true);			
			
			aiplayer.Easy();
			ColorCZ1Btn();
			PlayAsX();
			TwoPlayAsX();
			TwoPlayerUIColorCZ1Btn();
		
			IsOnePlayerMode = false;	
			controller.IsLastPlayedGameIsTwoPlayer = true;
		}
	}
	
	/// <summary>
	/// Loads whatever match data SaveGame currently returns; screen changes for network play happen
	/// elsewhere, in NetworkPlayerUIStartButtonClick and LoadSavedNetworkGame.
	/// </summary>
	public void NetworkPlayBtnClick()
	{
		SaveGame.Instance.LoadMatchData(SaveGame.Instance.GetMatchData());
	}
	
	void OptionBtnClick()
	{
		MainMenuScreen.SetActive(false);
		OptionScreen.SetActive(true);
	}
	
	void GamePlayHomeBtnClick()
	{
		IsGameOver = false;
		Application.LoadLevel("TicTac");
	}
	
	/// <summary>
	/// Leaves network mode and saves the match before reloading the scene, so the match state
	/// survives the reload through SaveGame.
	/// </summary>
	void NetworkHomeBtnClick()
	{
		IsGameOver = false;
		IsGameModeNetworkPlay = false;
		SaveGame.Instance.SaveMatchData();
		Application.LoadLevel("TicTac");
	}
	
	/// <summary>
	/// Stopping the coroutine by name first means repeated taps inside the 0.25 s delay restart the
	/// timer, so only one replay runs.
	/// </summary>
	void RestartBtnClick()
	{
		StopCoroutine("RestartGame");
		StartCoroutine("RestartGame");
	}
	
	/// <summary>
	/// IsRetryGame is set before Replay and GameStateHasChanged are called, so the controller can
	/// tell a retry from a fresh start.
	/// </summary>
	IEnumerator RestartGame()
	{
		yield return new WaitForSeconds(0.25f);
		IsGameOver = false;
		IsRetryGame = true;
		controller.Replay();
		controller.GameStateHasChanged();
	}
	
	/// <summary>
	/// Plays the line sound, then maps the board's winning line to a WinLines index. Columns go to
	/// 0-2, rows to 3-5 and diagonals to 6-7; any other state draws no line.
	/// </summary>
	public void WinningLineAnimation()
	{
		NGUITools.PlaySound(board.lineSound);
		
		switch(board.winningState)
		{
			case GameBoard.winningline.col1:
				ShowWinningLine(0);
			break;
			
			case GameBoard.winningline.col2:
				ShowWinningLine(1);
			break;
			
			case GameBoard.winningline.col3:
				ShowWinningLine(2);
			break;
			
			case GameBoard.winningline.row1:
				ShowWinningLine(3);
			break;
			
			case GameBoard.winningline.row2:
				ShowWinningLine(4);
			break;
			
			case GameBoard.winningline.row3:
				ShowWinningLine(5);
			break;
			
			case GameBoard.winningline.diag1:
				ShowWinningLine(6);
			break;
			
			case GameBoard.winningline.diag2:
				ShowWinningLine(7);
			break;
		}
	}
	
	/// <summary>
	/// Activates the sprite and configures its LineTween to move toward 1.0 in steps of 0.1.
	/// initialized is set last so the tween starts only once its target and step are in place. An
	/// index outside 0-7 throws.
	/// </summary>
	public void ShowWinningLine(int lineNumber)
	{
		WinLines[lineNumber].gameObject.SetActive(true);
		LineTween LT = WinLines[lineNumber].gameObject.GetComponent<LineTween>();
		
		LT.targetSprite = WinLines[lineNumber];
		LT.target = 1.0f;
		LT.maxDelta = 0.1f;
		LT.initialized = true;
	}
	
	/// <summary>
	/// Hides all eight lines; called when a network board is reset so old lines do not carry into
	/// the next game.
	/// </summary>
	public void DeactivateWinLines()
	{
		foreach(UISprite sp in WinLines)
		{
			sp.gameObject.SetActive(false);
		}
	}
	
	void OptionsHomeBtnClick()
	{
		Application.LoadLevel("TicTac");
	}
	
	/// <summary>
	/// The matching Off sprite is un-pressed only when this button already shows its pressed
	/// sprite. The preference is stored as 1 and the volume set to 0.7 either way.
	/// </summary>
	void SoundOnBtnClick()
	{
		if(SoundOn.spriteName.Equals("HUD_BTN_Press"))
		{
			SoundOff.spriteName = "HUD_BTN_Unpress";
		}
		
		PlayerPrefs.SetInt("SoundControl", 1);
		
		NGUITools.soundVolume = 0.7f;
	}
	
	/// <summary>
	/// Stores 0 and mutes NGUI sounds; InitialGameSettingsSetup reads the stored value back on the
	/// next start.
	/// </summary>
	void SoundOffBtnClick()
	{
		if(SoundOff.spriteName.Equals("HUD_BTN_Press"))
		{
			SoundOn.spriteName = "HUD_BTN_Unpress";
		}
		
		PlayerPrefs.SetInt("SoundControl", 0);
		
		NGUITools.soundVolume = 0.0f;
	}
	
	/// <summary>
	/// Only toggles the button sprites; no network setting is stored or changed here.
	/// </summary>
	void NetworkOnBtnClick()
	{
		if(NetworkOn.spriteName.Equals("HUD_BTN_Press"))
		{
			NetworkOff.spriteName = "HUD_BTN_Unpress";
		}
	}
	
	void NetworkOffBtnClick()
	{
		if(NetworkOff.spriteName.Equals("HUD_BTN_Press"))
		{
			NetworkOn.spriteName = "HUD_BTN_Unpress";
		}
	}
	
	void OnePlayerUIHomeBtnClick()
	{
		
		HomeButton_For_Game.SetActive(false);
		Application.LoadLevel("TicTac");
	}
	
	/// <summary>
	/// Empty names become "Player1" and "Player2". The game starts only if a difficulty, a piece
	/// and a colour button each show their pressed or glow sprite; otherwise nothing happens.
	/// Starting resets both win counters and copies the names into the game labels and the saved
	/// match.
	/// </summary>
	void StartButtonClick()
	{	
		if(PlayerName.text == string.Empty)
		{
			PlayerName.text = "Player1";
		}
		if(OppPlayerName.text == string.Empty)
		{
			OppPlayerName.text = "Player2";
		}
		
		if(PlayerName.text != string.Empty && OppPlayerName.text != string.Empty)
		{
			if(Easy.spriteName.Equals("HUD_BTN_Press")||
			Medium.spriteName.Equals("HUD_BTN_Press")||
			Hard.spriteName.Equals("HUD_BTN_Press"))
			{
				if(Cross.spriteName.Equals("Small_Cross_glow") || Zero.spriteName.Equals("Small_Zero_glow") || CrossZero.spriteName.Equals("Piece2_glow"))
				{
					if(ColorCZ1.spriteName.Equals("Piece1_glow") || ColorCZ2.spriteName.Equals("Piece2_glow") || ColorCZ3.spriteName.Equals("Piece3_glow"))
					{
						xWinCount.text = " : 0";
						oWinCount.text = " : 0";
						SaveGame.Instance.currentMatchData.player1Wins = 0;
						SaveGame.Instance.currentMatchData.player2Wins = 0;
						
						PlayerNameInGame.text = PlayerName.text;
						OppPlayerNameInGame.text = OppPlayerName.text;
						WinPlayerName.text = PlayerName.text;
						LoosePlayerName.text = OppPlayerName.text;
						SaveGame.Instance.currentMatchData.player1Name = PlayerName.text;
						SaveGame.Instance.currentMatchData.player2Name = OppPlayerName.text;
						
						OnePlayerUIScreen.SetActive(false);
						HomeButton_For_Game.SetActive(true);
						GamePlayScreen.SetActive(true);
						
						// playerChoice 1 (X) and 4 (both) start on X's turn and 2 starts on O's
						// turn; any other value leaves the controller's state unchanged.
						if(SaveGame.Instance.currentMatchData.playerChoice == 1)
						{
							controller.gameState = gameStates.PlayerX;
						}
						else if(SaveGame.Instance.currentMatchData.playerChoice == 2)
						{
							controller.gameState = gameStates.PlayerO;
						}
						else if(SaveGame.Instance.currentMatchData.playerChoice == 4)
						{
							controller.gameState = gameStates.PlayerX;
						}
					}
				}
			}
		}
	}	
		
	/// <summary>
	/// Adds one to the total and to the counter for the current AI level; the two-player level only
	/// counts toward the total.
	/// </summary>
	public void StatsSystemGameCount()
	{
		SaveGame.Instance.currentMatchData.stats.totalGamesPlayed++;
		switch(aiplayer.AIPlayLevel)
		{
			case AIPlayLevels.Easy:			
				SaveGame.Instance.currentMatchData.stats.easyGamesPlayed++;
			break;
			
			case AIPlayLevels.Medium:
				SaveGame.Instance.currentMatchData.stats.mediumGamesPlayed++;
			break;
			
			case AIPlayLevels.Hard:
				SaveGame.Instance.currentMatchData.stats.hardGamesPlayed++;
			break;
		}
	}
		
	/// <summary>
	/// Acts only when the cross button already shows its glow sprite; the choice is read from
	/// sprite names, not from a separate flag. It clears the other two piece buttons and records
	/// playerChoice 1.
	/// </summary>
	void PlayAsX()
	{
		if(CrossButton.spriteName.Equals("Small_Cross_glow"))
		{
			ZeroButton.spriteName = "Small_Zero";
			CrossZeroButton.spriteName = "Piece2";
			controller.AIPlaysX(false);
			SaveGame.Instance.currentMatchData.playerChoice = 1;
		}
	}
	
	/// <summary>
	/// Same pattern for O, recording playerChoice 2.
	/// </summary>
	void PlayAsO()
	{
		if(ZeroButton.spriteName.Equals("Small_Zero_glow"))
		{
			CrossButton.spriteName = "Small_Cross";
			CrossZeroButton.spriteName = "Piece2";
			controller.AIPlaysX(false);
			SaveGame.Instance.currentMatchData.playerChoice = 2;
		}
	}
	
	/// <summary>
	/// Same pattern for the combined choice, recording playerChoice 4.
	/// </summary>
	void PlayAsXO()
	{
		if(CrossZeroButton.spriteName.Equals("Piece2_glow"))
		{
			CrossButton.spriteName = "Small_Cross";
			ZeroButton.spriteName = "Small_Zero";
			controller.AIPlaysX(false);
			SaveGame.Instance.currentMatchData.playerChoice = 4;
		}
	}
	
	/// <summary>
	/// Colour set 1. It clears the other colour buttons when this one glows, stores colorType 1,
	/// recolours every cell in board.tempBoard and tints the cross and zero preview sprites. Sets 2
	/// and 3 follow the same steps.
	/// </summary>
	void ColorCZ1Btn()
	{
		if(ColorCZ1.spriteName.Equals("Piece1_glow"))
		{
			ColorCZ2.spriteName = "Piece2";
			ColorCZ3.spriteName = "Piece3";
		}
		SaveGame.Instance.currentMatchData.colorType = 1;
		
		foreach(GameObject go in board.tempBoard)
		{
			go.GetComponent<BoardCellState>().ChangeColor(new Color(205,143,252,255),new Color(251,255,132,255));
		}
		
		CrossCol.GetComponent<UISprite>().color = new Color32(205,143,252,255);
		ZeroCol.GetComponent<UISprite>().color = new Color32(251,255,132,255);
	}
	
	void ColorCZ2Btn()
	{
		if(ColorCZ2.spriteName.Equals("Piece2_glow"))
		{
			ColorCZ1.spriteName = "Piece1";
			ColorCZ3.spriteName = "Piece3";
		}
		SaveGame.Instance.currentMatchData.colorType = 2;
		
		foreach(GameObject go in board.tempBoard)
		{
			go.GetComponent<BoardCellState>().ChangeColor(new Color(251,255,132,255),new Color(77,215,255,255));
		}
		
		CrossCol.GetComponent<UISprite>().color = new Color32(251,255,132,255);
		ZeroCol.GetComponent<UISprite>().color = new Color32(77,215,255,255);
	}
	
	
	void ColorCZ3Btn()
	{
		if(ColorCZ3.spriteName.Equals("Piece3_glow"))
		{
			ColorCZ1.spriteName = "Piece1";
			ColorCZ2.spriteName = "Piece2";
		}
		SaveGame.Instance.currentMatchData.colorType = 3;
		
		foreach(GameObject go in board.tempBoard)
		{
			go.GetComponent<BoardCellState>().ChangeColor(new Color(244,84,84,255),new Color(48,214,118,255));
		}
		
		CrossCol.GetComponent<UISprite>().color = new Color32(244,84,84,255);
		ZeroCol.GetComponent<UISprite>().color = new Color32(48,214,118,255);
	}
	
	/// <summary>
	/// Dismisses the resume dialogue and reopens the setup screen for the mode chosen earlier,
	/// restoring the same defaults as a first start (Easy, colour set 1, X).
	/// </summary>
	void NewGameBtnClick()
	{
		IsGameOver = false;
		DialogueBoxResume.SetActive(false);
		MainMenuScreen.SetActive(false);
		if(IsOnePlayerMode)
		{
			OnePlayerUIScreen.SetActive(true);
		}
		else
		{
			TwoPlayerUIScreen.SetActive(true);
		}
		
		NewGameSprite.spriteName = "MS_BTN_Unpress";
		
		aiplayer.Easy();
		ColorCZ1Btn();
		PlayAsX();
		TwoPlayAsX();
	
		TwoPlayerUIColorCZ1Btn();
	}		
	
	/// <summary>
	/// Hides the dialogues and rebuilds the saved game through LoadSavedGame.
	/// </summary>
	void ResumeBtnClick()
	{
		DialogueBoxResume.SetActive(false);
		MainMenuScreen.SetActive(false);
		LoadSavedGame();
	}
	
	/// <summary>
	/// The coroutine that applies the saved turn is started first, but it waits one second, so the
	/// board below is filled before the turn is restored.
	/// </summary>
	public void LoadSavedNetworkGame()
	{
		StartCoroutine(SettingUpNetworkGame());
		// Old data resumes a stored match: names, colours, turn toggle and all nine cells come
		// from multiplayerMatchData. playerChoice is swapped between 1 and 2, and any other value
		// is kept.
		if(SaveGame.Instance.gameDataType == SaveGame.GameDataType.Old)
		{
			PlayerNameInGame.text = SaveGame.Instance.multiplayerMatchData.player1Name;
			OppPlayerNameInGame.text = SaveGame.Instance.multiplayerMatchData.player2Name;
			NetworkWinPlayerName.text = SaveGame.Instance.multiplayerMatchData.player1Name;
			NetworkLoosePlayerName.text = SaveGame.Instance.multiplayerMatchData.player2Name;
			
			if(SaveGame.Instance.multiplayerMatchData.playerChoice == 1)
			{
				SaveGame.Instance.multiplayerMatchData.playerChoice = 2;
			}
			else if(SaveGame.Instance.multiplayerMatchData.playerChoice == 2)
			{
				SaveGame.Instance.multiplayerMatchData.playerChoice = 1;
			}
			
			
			// Colours come from currentMatchData.colorType even for network games; a value outside
			// 1-3 leaves the current colours in place.
			switch(SaveGame.Instance.currentMatchData.colorType)
			{
				case 1:
					ColorCZ1Btn();
				break;
				
				case 2:
					ColorCZ2Btn();
				break;
				
				case 3:
					ColorCZ3Btn();
				break;
			}
			
			controller.AIPlaysX(false);
			
			controller.toogleTurn = SaveGame.Instance.multiplayerMatchData.toggleTurn;
			
			for(int i = 0;i<3;i++)
			{
				for(int j = 0;j<3;j++)
				{
					board.theBoard[i,j].GetComponent<BoardCellState>().cellState = SaveGame.Instance.multiplayerMatchData.states[i,j];
				}
			}
		}
		else if(SaveGame.Instance.gameDataType == SaveGame.GameDataType.Fresh)
		{
			if(SaveGame.Instance.IsMatchRestarted)
			{
				if(!restart_user.Equals("x"))
				{
					SaveGame.Instance.SaveMatchData();
					PlayerNameInGame.text = SaveGame.Instance.multiplayerMatchData.player1Name;
					OppPlayerNameInGame.text = SaveGame.Instance.multiplayerMatchData.player2Name;
					NetworkWinPlayerName.text = SaveGame.Instance.multiplayerMatchData.player1Name;
					NetworkLoosePlayerName.text = SaveGame.Instance.multiplayerMatchData.player2Name;
				}
			}
			else
			{
				SaveGame.Instance.SaveMatchData();
				PlayerNameInGame.text = SaveGame.Instance.multiplayerMatchData.player1Name;
				OppPlayerNameInGame.text = SaveGame.Instance.multiplayerMatchData.player2Name;
				NetworkWinPlayerName.text = SaveGame.Instance.multiplayerMatchData.player1Name;
				NetworkLoosePlayerName.text = SaveGame.Instance.multiplayerMatchData.player2Name;
			}
			SaveGame.Instance.IsMatchRestarted = false;
			SaveGame.Instance.multiplayerMatchData.player1Wins = 0;
			SaveGame.Instance.multiplayerMatchData.player2Wins = 0;
			SaveGame.Instance.multiplayerMatchData.playerChoice = 1;
			
			switch(SaveGame.Instance.currentMatchData.colorType)
			{
				case 1:
					ColorCZ1Btn();
				break;
				
				case 2:
					ColorCZ2Btn();
				break;
				
				case 3:
					ColorCZ3Btn();
				break;
			}
			
			controller.AIPlaysX(false);
			
			// Cells are still copied from multiplayerMatchData here, so a fresh match shows
			// whatever states that data holds.
			for(int i = 0;i<3;i++)
			{
				for(int j = 0;j<3;j++)
				{
					board.theBoard[i,j].GetComponent<BoardCellState>().cellState = SaveGame.Instance.multiplayerMatchData.states[i,j];
				}
			}
		}
	}
	
	/// <summary>
	/// Restores a local game from currentMatchData: mode, names, win counters, AI level (cast from
	/// the stored integer), colours, turn toggle and the 3x3 cells. It then shows the game screen,
	/// and SettingUpGame applies the saved turn one second later.
	/// </summary>
	public void LoadSavedGame()
	{
		IsOnePlayerMode = SaveGame.Instance.currentMatchData.onePlayer;
		PlayerNameInGame.text = SaveGame.Instance.currentMatchData.player1Name;
		OppPlayerNameInGame.text = SaveGame.Instance.currentMatchData.player2Name;
		WinPlayerName.text = SaveGame.Instance.currentMatchData.player1Name;
		LoosePlayerName.text = SaveGame.Instance.currentMatchData.player2Name;
		Debug.Log("\nLoading Save Game..!!" + SaveGame.Instance.currentMatchData.player1Name);
		Debug.Log("\nLoading Save Game..!!" + SaveGame.Instance.currentMatchData.player2Name);
		
		xWinCount.text = " : " + SaveGame.Instance.currentMatchData.player1Wins.ToString();
		oWinCount.text = " : " + SaveGame.Instance.currentMatchData.player2Wins.ToString();
		
		aiplayer.AIPlayLevel = (AIPlayLevels)SaveGame.Instance.currentMatchData.aiLevel;
		
		switch(SaveGame.Instance.currentMatchData.colorType)
		{
			case 1:
				ColorCZ1Btn();
			break;
			
			case 2:
				ColorCZ2Btn();
			break;
			
			case 3:
				ColorCZ3Btn();
			break;
		}
		
		controller.AIPlaysX(false);
		
		controller.toogleTurn = SaveGame.Instance.currentMatchData.toggleTurn;
		
		for(int i = 0;i<3;i++)
		{
			for(int j = 0;j<3;j++)
			{
				board.theBoard[i,j].GetComponent<BoardCellState>().cellState = SaveGame.Instance.currentMatchData.states[i,j];
			}
		}
		
		HomeButton_For_Game.SetActive(true);
		GamePlayScreen.SetActive(true);
		StartCoroutine(SettingUpGame());
		
	}
	
	/// <summary>
	/// Waits one second before restoring the saved game state, so the turn only resumes after the
	/// screen and board are shown.
	/// </summary>
	IEnumerator SettingUpGame()
	{
		yield return new WaitForSeconds(1.0f);
		controller.gameState = SaveGame.Instance.currentMatchData.gamestate;
	}
	
	IEnumerator SettingUpNetworkGame()
	{
		yield return new WaitForSeconds(1.0f);
		controller.gameState = SaveGame.Instance.multiplayerMatchData.gamestate;
	}
	
	
	/// <summary>
	/// Closes the loss dialogue and replays; NewGamebtnClick and NewgamebtnClick do the same for
	/// the win and draw dialogues.
	/// </summary>
	void NewGameClick()
	{
		IsGameOver = false;
		DialogueBoxLoose.SetActive(false);
		HomeButton_For_Game.SetActive(true);
		GamePlayScreen.SetActive(true);
		controller.Replay();
		LooseGameSprite.spriteName = "MS_BTN_Unpress";
	}
	
	void NewGamebtnClick()
	{
		IsGameOver = false;
		DialogueBoxWin.SetActive(false);
		HomeButton_For_Game.SetActive(true);
		GamePlayScreen.SetActive(true);
		controller.Replay();
		WinGameSprite.spriteName = "MS_BTN_Unpress";
	}
	
	void NewgamebtnClick()
	{
		IsGameOver = false;
		DialogueBoxDraw.SetActive(false);
		HomeButton_For_Game.SetActive(true);
		GamePlayScreen.SetActive(true);
		controller.Replay();
		DrawGameSprite.spriteName = "MS_BTN_Unpress";
	}
	
	/// <summary>
	/// Ends a network session: clears both flags, resets the dialogue sprites, hides the network
	/// dialogues and win lines, resets the board, idles the controller and reloads the scene.
	/// </summary>
	void SaveAndQuit()
	{
		IsGameModeNetworkPlay = false;
		IsGameOver = false;
		LooseGameSprite.spriteName = "MS_BTN_Unpress";
		WinGameSprite.spriteName = "MS_BTN_Unpress";
		DrawGameSprite.spriteName = "MS_BTN_Unpress";
		NetworkDialogueBox_XWin.SetActive(false);
		NetworkDialogueBox_OWin.SetActive(false);
		NetworkDialogueBoxDraw.SetActive(false);
		HomeButton_For_NetworkGame.SetActive(false);
		GamePlayScreen.SetActive(false);
		MainMenuScreen.SetActive(true);
		board.ResetBoard();
		controller.gameState = gameStates.Idling;
		DeactivateWinLines();
		Application.LoadLevel("TicTac");
		
	}
	
	void RemoveAndQuit()
	{
		IsGameModeNetworkPlay = false;
		IsGameOver = false;
		LooseGameSprite.spriteName = "MS_BTN_Unpress";
		WinGameSprite.spriteName = "MS_BTN_Unpress";
		DrawGameSprite.spriteName = "MS_BTN_Unpress";
		NetworkDialogueBox_XWin.SetActive(false);
		NetworkDialogueBox_OWin.SetActive(false);
		NetworkDialogueBoxDraw.SetActive(false);
		HomeButton_For_NetworkGame.SetActive(false);
		GamePlayScreen.SetActive(false);
		MainMenuScreen.SetActive(true);
		board.ResetBoard();
		controller.gameState = gameStates.Idling;
		DeactivateWinLines();
		Application.LoadLevel("TicTac");
	}
	
	/// <summary>
	/// Clears the finished network board. The side that won waits for the other side to restart (a
	/// draw counts as an X win). The other side records restart_user, deletes the match data and
	/// loads a fresh match.
	/// </summary>
	void Rematch()
	{
		NetworkDialogueBox_XWin.SetActive(false);
		NetworkDialogueBox_OWin.SetActive(false);
		NetworkDialogueBoxDraw.SetActive(false);
		LooseGameSprite.spriteName = "MS_BTN_Unpress";
		WinGameSprite.spriteName = "MS_BTN_Unpress";
		DrawGameSprite.spriteName = "MS_BTN_Unpress";
		board.ResetBoard();
		DeactivateWinLines();
		controller.gameState = gameStates.Idling;
		
		if(WinnerIs == "X")
		{
			if(SaveGame.Instance.multiplayerMatchData.playerChoice == 1)
			{
				WaitForRematchDialogueBox.SetActive(true);
			}
			else if(SaveGame.Instance.multiplayerMatchData.playerChoice == 2)
			{
				restart_user = "o";
				SaveGame.Instance.DeleteMatchData();
				SaveGame.Instance.LoadMatchData(SaveGame.Instance.GetMatchData());
			}
		}
		else if(WinnerIs == "O")
		{
			if(SaveGame.Instance.multiplayerMatchData.playerChoice == 2)
			{
				WaitForRematchDialogueBox.SetActive(true);
			}
			else if(SaveGame.Instance.multiplayerMatchData.playerChoice == 1)
			{
				restart_user = "x";
				SaveGame.Instance.DeleteMatchData();
				SaveGame.Instance.LoadMatchData(SaveGame.Instance.GetMatchData());
			}
		}
	}	
	
	void TwoPlayerUIHomeBtnClick()
	{
		IsGameOver = false;
		HomeButton_For_Game.SetActive(false);
		Application.LoadLevel("TicTac");
	}
	
	/// <summary>
	/// Two-player version of StartButtonClick: it reads the two-player setup widgets, needs only a
	/// piece and a colour, and sets the AI level to TwoPlayer so stats count only toward the total.
	/// </summary>
	void TwoPlayerUIStartButtonClick()
	{	
		if(TwoPlayerUIPlayerName.text == string.Empty)
		{
			TwoPlayerUIPlayerName.text = "Player1";
		}
		if(TwoPlayerUIOppPlayerName.text == string.Empty)
		{
			TwoPlayerUIOppPlayerName.text = "Player2";
		}
	
		if(TwoPlayerUIPlayerName.text != string.Empty && TwoPlayerUIOppPlayerName.text != string.Empty)
		{
			if(TwoPlayerUICross.spriteName.Equals("Small_Cross_glow")||
			TwoPlayerUIZero.spriteName.Equals("Small_Zero_glow")||
			TwoPlayerUICrossZero.spriteName.Equals("Piece2_glow"))
			{
				if(TwoPlayerUIColorCZ1.spriteName.Equals("Piece1_glow")||
				TwoPlayerUIColorCZ2.spriteName.Equals("Piece2_glow")||
				TwoPlayerUIColorCZ3.spriteName.Equals("Piece3_glow"))
				{
					aiplayer.AIPlayLevel = AIPlayLevels.TwoPlayer;
					xWinCount.text = " : 0";
					oWinCount.text = " : 0";
					SaveGame.Instance.currentMatchData.player1Wins = 0;
					SaveGame.Instance.currentMatchData.player2Wins = 0;
					
					PlayerNameInGame.text = TwoPlayerUIPlayerName.text;
					OppPlayerNameInGame.text = TwoPlayerUIOppPlayerName.text;
					WinPlayerName.text = TwoPlayerUIPlayerName.text;
					LoosePlayerName.text = TwoPlayerUIOppPlayerName.text;
					SaveGame.Instance.currentMatchData.player1Name = TwoPlayerUIPlayerName.text;
					SaveGame.Instance.currentMatchData.player2Name = TwoPlayerUIOppPlayerName.text;
					
					TwoPlayerUIScreen.SetActive(false);
					HomeButton_For_Game.SetActive(true);
					GamePlayScreen.SetActive(true);
					
					if(SaveGame.Instance.currentMatchData.playerChoice == 1)
					{
						controller.gameState = gameStates.PlayerX;
					}
					else if(SaveGame.Instance.currentMatchData.playerChoice == 2)
					{
						controller.gameState = gameStates.PlayerO;
					}
					else if(SaveGame.Instance.currentMatchData.playerChoice == 4)
					{
						controller.gameState = gameStates.PlayerX;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the setup defaults, hides the restart button and shows the network game screen. If
	/// the piece and colour checks pass, win counters are blanked and the turn comes from
	/// multiplayerMatchData.playerChoice (1 is X, 2 is O). The match is saved even when the checks
	/// fail.
	/// </summary>
	public void NetworkPlayerUIStartButtonClick()
	{
		RestartButtonAtGamePlay.SetActive(false);
		MainMenuScreen.SetActive(false);
		HomeButton_For_NetworkGame.SetActive(true);
		GamePlayScreen.SetActive(true);
		aiplayer.Easy();
		ColorCZ1Btn();
		PlayAsX();
		TwoPlayAsX();
		TwoPlayerUIColorCZ1Btn();
		
		IsOnePlayerMode = false;	
		
		if(PlayerNameInGame.text == string.Empty)
		{
			PlayerNameInGame.text = "Player1";
		}
		if(OppPlayerNameInGame.text == string.Empty)
		{
			OppPlayerNameInGame.text = "Player2";
		}
		
		if(PlayerNameInGame.text != string.Empty && OppPlayerNameInGame.text != string.Empty)
		{
			if(TwoPlayerUICross.spriteName.Equals("Small_Cross_glow")||
			TwoPlayerUIZero.spriteName.Equals("Small_Zero_glow")||
			TwoPlayerUICrossZero.spriteName.Equals("Piece2_glow"))
			{
				if(TwoPlayerUIColorCZ1.spriteName.Equals("Piece1_glow")||
				TwoPlayerUIColorCZ2.spriteName.Equals("Piece2_glow")||
				TwoPlayerUIColorCZ3.spriteName.Equals("Piece3_glow"))
				{
					aiplayer.AIPlayLevel = AIPlayLevels.TwoPlayer;
					xWinCount.text = string.Empty;
					oWinCount.text = string.Empty;
					WinPlayerName.text = NetworkWinPlayerName.text;
					LoosePlayerName.text = NetworkLoosePlayerName.text;
					if(SaveGame.Instance.multiplayerMatchData.playerChoice == 1)
					{
						controller.gameState = gameStates.PlayerX;
					}
					else if(SaveGame.Instance.multiplayerMatchData.playerChoice == 2)
					{
						controller.gameState = gameStates.PlayerO;
					}
				}
			}
		}
		SaveGame.Instance.SaveMatchData();
	}
	
	/// <summary>
	/// Same colours and colorType as ColorCZ1Btn, driven by the two-player setup buttons; both
	/// write the same board cells and preview sprites.
	/// </summary>
	void TwoPlayerUIColorCZ1Btn()
	{
		if(TwoPlayerUIColorCZ1.spriteName.Equals("Piece1_glow"))
		{
			TwoPlayerUIColorCZ2.spriteName = "Piece2";
			TwoPlayerUIColorCZ3.spriteName = "Piece3";
		}
		SaveGame.Instance.currentMatchData.colorType = 1;
		
		foreach(GameObject go in board.tempBoard)
		{
			go.GetComponent<BoardCellState>().ChangeColor(new Color(205,143,252,255),new Color(251,255,132,255));
		}
		
		CrossCol.GetComponent<UISprite>().color = new Color32(205,143,252,255);
		ZeroCol.GetComponent<UISprite>().color = new Color32(251,255,132,255);
	}
	
	void TwoPlayerUIColorCZ2Btn()
	{
		if(TwoPlayerUIColorCZ2.spriteName.Equals("Piece2_glow"))
		{
			TwoPlayerUIColorCZ1.spriteName = "Piece1";
			TwoPlayerUIColorCZ3.spriteName = "Piece3";
		}
		SaveGame.Instance.currentMatchData.colorType = 2;
		
		foreach(GameObject go in board.tempBoard)
		{
			go.GetComponent<BoardCellState>().ChangeColor(new Color(251,255,132,255),new Color(77,215,255,255));
		}
		
		CrossCol.GetComponent<UISprite>().color = new Color32(251,255,132,255);
		ZeroCol.GetComponent<UISprite>().color = new Color32(77,215,255,255);
	}
	
	void TwoPlayerUIColorCZ3Btn()
	{
		if(TwoPlayerUIColorCZ3.spriteName.Equals("Piece3_glow"))
		{
			TwoPlayerUIColorCZ1.spriteName = "Piece1";
			TwoPlayerUIColorCZ2.spriteName = "Piece2";
		}
		SaveGame.Instance.currentMatchData.colorType = 3;
		
		foreach(GameObject go in board.tempBoard)
		{
			go.GetComponent<BoardCellState>().ChangeColor(new Color(244,84,84,255),new Color(48,214,118,255));
		}
		
		CrossCol.GetComponent<UISprite>().color = new Color32(244,84,84,255);
		ZeroCol.GetComponent<UISprite>().color = new Color32(48,214,118,255);
	}
	
	/// <summary>
	/// Two-player counterpart of PlayAsX using the TP buttons; it writes the same playerChoice
	/// codes (1, 2, 4) as the one-player handlers.
	/// </summary>
	void TwoPlayAsX()
	{
		if(TPCrossButton.spriteName.Equals("Small_Cross_glow"))
		{
			TPZeroButton.spriteName = "Small_Zero";
			TPCrossZeroButton.spriteName = "Piece2";
			controller.AIPlaysX(false);
			SaveGame.Instance.currentMatchData.playerChoice = 1;
		}
	}
	
	void TwoPlayAsO()
	{
		if(TPZeroButton.spriteName.Equals("Small_Zero_glow"))
		{
			TPCrossButton.spriteName = "Small_Cross";
			TPCrossZeroButton.spriteName = "Piece2";
			controller.AIPlaysX(false);
			SaveGame.Instance.currentMatchData.playerChoice = 2;
		}
	}
	
	void TwoPlayAsXO()
	{
		if(TPCrossZeroButton.spriteName.Equals("Piece2_glow"))
		{
			TPCrossButton.spriteName = "Small_Cross";
			TPZeroButton.spriteName = "Small_Zero";
			controller.AIPlaysX(false);
			SaveGame.Instance.currentMatchData.playerChoice = 4;
		}
	}
	
	/// <summary>
	/// Loads the stored game so currentMatchData holds the saved stats before the screen opens;
	/// UpdateStatsUI then refreshes it every frame.
	/// </summary>
	void StatsBtnClick()
	{
		SaveGame.Instance.LoadPreviousGame();
		statsMenu.SetActive(true);
		MainMenuScreen.SetActive(false);
	}
	
	void StatsHomeButton()
	{
		Application.LoadLevel("TicTac");
	}
	
	/// <summary>
	/// Used for delayed moves: after 0.2 s input is re-enabled, and only in one-player mode is the
	/// move passed to the controller.
	/// </summary>
	public void AnimateMove(int x,int y,bool isX,AIPlayLevels level)
	{
		StartCoroutine(PlayMove(x,y,isX,level));
	}
	
	IEnumerator PlayMove(int x,int y,bool isX,AIPlayLevels level)
	{
		yield return new WaitForSeconds(0.2f);
		isGUIEnabled = true;
		if(IsOnePlayerMode)
		{
			controller.PlayMoveNow(x,y,isX);
		}
	}
	
	/// <summary>
	/// Blocks board input for two seconds. Only with isGameOver does it then reset the board;
	/// PlaySequence always passes false.
	/// </summary>
	IEnumerator DoSequence(Sequences seq, bool isGameOver = false)
	{
		isGUIEnabled = false;

		yield return new WaitForSeconds(2.0f);
		
		isGUIEnabled = true;
			
		if(isGameOver)
		{
			controller.ResetBoard();
		}
	}
	
	/// <summary>
	/// Network games get the per-side dialogues and sounds; local games update counters and stats.
	/// </summary>
	public void DoWinningSequence(Sequences sequence)
	{
		if(IsGameModeNetworkPlay)
		{
			StartCoroutine(NetworkPlayGameOverSequence(sequence));
		}
		else
		{
			StartCoroutine(GameOverSequence(sequence));
		}
	}
	
	/// <summary>
	/// After one second an O win counts as result 1 (a loss) and an X win as result 0 (a win), and
	/// a stalemate as 2. Each result updates the win counter labels and opens the matching
	/// dialogue. Values other than these three do nothing.
	/// </summary>
	IEnumerator GameOverSequence(Sequences sequence)
	{
		yield return new WaitForSeconds(1.0f);
		
		Debug.Log("GameOverSequence" + sequence);
		
		switch(sequence)
		{
			case Sequences.OWins:
				SaveGame.Instance.currentMatchData.player2Wins++;
				oWinCount.text = ": " + SaveGame.Instance.currentMatchData.player2Wins.ToString();
				WinPlayerName.text = SaveGame.Instance.currentMatchData.player1Name;
				LoosePlayerName.text = SaveGame.Instance.currentMatchData.player2Name;
				DialogueBoxLoose.SetActive(true);
				NGUITools.PlaySound(board.gameLoose);
				StatsSystemResults(1);
			break;
			
			case Sequences.XWins:
				SaveGame.Instance.currentMatchData.player1Wins++;
				xWinCount.text = ": " + SaveGame.Instance.currentMatchData.player1Wins.ToString();
				WinPlayerName.text = SaveGame.Instance.currentMatchData.player1Name;
				LoosePlayerName.text = SaveGame.Instance.currentMatchData.player2Name;
				DialogueBoxWin.SetActive(true);
				NGUITools.PlaySound(board.gameWin);
				StatsSystemResults(0);
			break;
			
			case Sequences.Stalemate:
				DialogueBoxDraw.SetActive(true);
				StatsSystemResults(2);
			break;
		}
	}
	
	/// <summary>
	/// Plays the win sound when the winning side matches the local playerChoice (1 for X, 2 for O)
	/// and the loss sound otherwise, then opens that side's dialogue. WinnerIs is stored for
	/// Rematch.
	/// </summary>
	public IEnumerator NetworkPlayGameOverSequence(Sequences sequence)
	{
		yield return new WaitForSeconds(1.0f);
		switch(sequence)
		{
			case Sequences.OWins:
				WinnerIs = "O";
			
				if(SaveGame.Instance.multiplayerMatchData.playerChoice == 2)
				{
					NGUITools.PlaySound(board.gameWin);
				}
				else
				{
					NGUITools.PlaySound(board.gameLoose);
				}
				NetworkDialogueBox_OWin.SetActive(true);
			break;
			
			case Sequences.XWins:
				WinnerIs = "X";
				
				if(SaveGame.Instance.multiplayerMatchData.playerChoice == 1)
				{
					NGUITools.PlaySound(board.gameWin);
				}
				else
				{
					NGUITools.PlaySound(board.gameLoose);
				}
				NetworkDialogueBox_XWin.SetActive(true);
			break;
			
			case Sequences.Stalemate:
				WinnerIs = "X";
				NetworkDialogueBoxDraw.SetActive(true);
			break;
		}
	}
	
	public void PlaySequence(Sequences sequence)
	{
		StartCoroutine(DoSequence(sequence, false));
	}
	
	void OnClickMoreapp()
	{
		Application.OpenURL(GameConstants.MORE_GAMES_URL);
	}	
		
	void OnClickrateUs()
	{
		Application.OpenURL("market://details?id=com.examplestudio.tictactoe");
	}
	
	void OnClickGameCenter()
	{
	}
	
	/// <summary>
	/// 0 is a win, 1 a loss and 2 a draw; each bumps the games-played counters first, then the
	/// total and per-level count for that result. Other values only count the game. Stats are saved
	/// at the end.
	/// </summary>
	public void StatsSystemResults(int results)
	{
		StatsSystemGameCount();
		Debug.Log("StatsSystemResults :: " +results);
		if(results == 0)
		{
			SaveGame.Instance.currentMatchData.stats.totalGamesWin++;
			switch(aiplayer.AIPlayLevel)
			{
				case AIPlayLevels.Easy:
					SaveGame.Instance.currentMatchData.stats.easyGamesWin++;
				break;
				
				case AIPlayLevels.Medium:
					SaveGame.Instance.currentMatchData.stats.mediumGamesWin++;
				break;
				
				case AIPlayLevels.Hard:
					SaveGame.Instance.currentMatchData.stats.hardGamesWin++;
				break;				
			}
		}
		else if(results == 1)
		{
			SaveGame.Instance.currentMatchData.stats.totalGamesLoose++;
			switch(aiplayer.AIPlayLevel)
			{
				case AIPlayLevels.Easy:
					SaveGame.Instance.currentMatchData.stats.easyGamesLoose++;
				break;
				
				case AIPlayLevels.Medium:
					SaveGame.Instance.currentMatchData.stats.mediumGamesLoose++;
				break;
				
				case AIPlayLevels.Hard:
					SaveGame.Instance.currentMatchData.stats.hardGamesLoose++;
				break;
			}
		}
		else if(results == 2)
		{
			SaveGame.Instance.currentMatchData.stats.totalGamesDraw++;
			switch(aiplayer.AIPlayLevel)
			{
				case AIPlayLevels.Easy:
					SaveGame.Instance.currentMatchData.stats.easyGamesDraw++;
				break;
				
				case AIPlayLevels.Medium:
					SaveGame.Instance.currentMatchData.stats.mediumGamesDraw++;
				break;
				
				case AIPlayLevels.Hard:
					SaveGame.Instance.currentMatchData.stats.hardGamesDraw++;
				break;
			}
		}
		
		SaveGame.Instance.SaveCurrentGame();
	}
	
	
	/// <summary>
	/// These button handlers start their coroutines by name, so the coroutine names must stay as
	/// written.
	/// </summary>
	void UnableToUpdateDialogueBox_OkeyButton()
	{
		StartCoroutine("unableToUpdateDialogueBox_OkeyButton");
	}
	
	void AttemptToSendMoveDialogueBox_CancelButton()
	{
		StartCoroutine("attemptToSendMoveDialogueBox_CancelButton");
	}
	
	void GoBackDialogueBox_OkeyButton()
	{
		StartCoroutine("goBackDialogueBox_OkeyButton");
	}
	
	void WaitForRematchDialogueBox_OkeyButton()
	{
		StartCoroutine("waitForRematchDialogueBox_OkeyButton");
	}
	
	/// <summary>
	/// Leaves network mode and saves the match, then closes the dialogue and reloads the scene half
	/// a second later.
	/// </summary>
	IEnumerator unableToUpdateDialogueBox_OkeyButton()
	{
		IsGameOver = false;
		IsGameModeNetworkPlay = false;
		SaveGame.Instance.SaveMatchData();
		UnableToUpdateDialogueBox.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("TicTac");
	}
	
	IEnumerator attemptToSendMoveDialogueBox_CancelButton()
	{
		IsGameOver = false;
		IsGameModeNetworkPlay = false;
		SaveGame.Instance.SaveMatchData();
		AttemptToSendMoveDialogueBox.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("TicTac");
	}
	
	/// <summary>
	/// Public so other code can start it; the dialogue appears 0.75 s after the start.
	/// </summary>
	public IEnumerator Open_goBackDialogueBox()
	{
		yield return new WaitForSeconds(0.75f);
		GoBackDialogueBox.SetActive(true);
	}
	
	IEnumerator goBackDialogueBox_OkeyButton()
	{
		yield return new WaitForSeconds(0.25f);
		GoBackDialogueBox.SetActive(false);
	}
	
	IEnumerator waitForRematchDialogueBox_OkeyButton()
	{
		yield return new WaitForSeconds(0.25f);
		WaitForRematchDialogueBox.SetActive(false);
	}

	/// <summary>
	/// Only Stalemate, XWins and OWins are handled by the game-over coroutines; the other values
	/// open no dialogue there.
	/// </summary>
	public enum Sequences
	{
		Stalemate = 0,
		XWins = 1,
		OWins = 2,
		TomThinking = 3,
		DickThinking = 4,
		HarryThinking = 5,
	}
}

/*
 * Keeps the tic-tac-toe grid and decides whether a game has been won, drawn or is still going.
 * Start copies the flat tempBoard list into the square array theBoard, and each cell's
 * BoardCellState component holds the mark. PlayMoveAt writes a mark, and CheckForVictoryCondition
 * reads all cells to set boardState and winningState. On a win, it tints the matching line sprite
 * in the palette chosen by SaveGame's colorType. GameController calls these methods and reads
 * boardState to choose what the UI does next.
 */
using UnityEngine;

public class GameBoard : MonoBehaviour 
{
	/// <summary>
	/// Side length of the grid. The win checks need boardSize matching marks in a line, and Start
	/// reads boardSize*boardSize entries from tempBoard.
	/// </summary>
	public int boardSize = 3;

	public GameController gc;
	
	/// <summary>
	/// Which line produced the last win. init (-1) means no line has been recorded;
	/// CheckForVictoryCondition sets the other values only for colorType 1 to 3.
	/// </summary>
	public enum winningline{
		init = -1,
		col1 = 0,
		col2 = 1,
		col3 = 2,
		row1 = 3,
		row2 = 4,
		row3 = 5,
		diag1 = 6,
		diag2 = 7
	};
	public winningline winningState;

	/// <summary>
	/// init is set in Start and changed to playing by GameController.LateUpdate, and ResetBoard
	/// also sets playing. CheckForVictoryCondition moves the state to one of the three end states.
	/// </summary>
	public enum boardStates{init, playing, winnerIsX,winnerIsO,stalemate};
	public boardStates boardState;


	/// <summary>
	/// Overlay sprites, one per possible winning line. CheckForVictoryCondition recolours the
	/// sprite of the line that won.
	/// </summary>
	public UISprite WinCol1;
	public UISprite WinCol2;
	public UISprite WinCol3;
	public UISprite WinRow1;
	public UISprite WinRow2;
	public UISprite WinRow3;
	public UISprite WinDiag1;
	public UISprite WinDiag2;
	
	float minWidth = 10.5f;
	float minHeight = 10.5f;
	/// <summary>
	/// theBoard is indexed [first, second] and filled from tempBoard, the flat list of cell objects
	/// assigned in the inspector.
	/// </summary>
	public GameObject[,] theBoard;
	public GameObject[] tempBoard;

	public AudioClip crossSound;
	public AudioClip zeroSound;

	public AudioClip lineSound;
	public AudioClip gameWin;
	public AudioClip gameLoose;

	/// <summary>
	/// Fills theBoard in row-major order. For boardSize 3, tempBoard[5] goes to theBoard[1,2],
	/// because temp reaches 1*3+2 there. tempBoard must hold at least boardSize*boardSize objects,
	/// and each needs a BoardCellState component for the other methods to work.
	/// </summary>
	void Start()
	{
		gc = GetComponent<GameController>();
		theBoard = new GameObject[boardSize,boardSize];
		
		//set the board using temp array
		
		int temp=0;
		for(int i = 0; i < boardSize; i++)
		{
			for(int j = 0; j < boardSize; j++)
			{
				theBoard[i,j]=tempBoard[temp];
				temp++;
			}
		}
		
		boardState = boardStates.init;
		winningState = winningline.init;
	}

	/// <summary>
	/// Copies each cell's state into the caller's array, which must be at least boardSize by
	/// boardSize or the indexing throws.
	/// </summary>
	public void GetBoard(ref cellStates[,] c)
	{
		for(int i = 0; i < boardSize; i++)
		{
			for(int j = 0; j < boardSize; j++)
			{
				c[i,j] = theBoard[i,j].GetComponent<BoardCellState>().cellState;
			}
		}
	}
	
	/// <summary>
	/// Marks every cell empty and sets boardState to playing so the win checks run again.
	/// winningState and the line sprite colours are left as they are.
	/// </summary>
	public void ResetBoard()
	{
		foreach( GameObject go in theBoard)
		{
			BoardCellState theCell = go.GetComponent<BoardCellState>();
			theCell.cellState = cellStates.isEmpty;
		}
		boardState = boardStates.playing;
	}
	
	
	/// <summary>
	/// Plays the sound for the side and then writes the mark, overwriting whatever the cell held.
	/// The indices use the same [first, second] order as theBoard.
	/// </summary>
	public void PlayMoveAt(int ix, int iy, bool isX)
	{
		cellStates c;
		if(isX)
		{
			c= cellStates.isX;
			NGUITools.PlaySound(crossSound);
		}
		else
		{
			c= cellStates.isO;
			NGUITools.PlaySound(zeroSound);
		}
		
		theBoard[ix,iy].GetComponent<BoardCellState>().cellState = c;
	}
	
	/// <summary>
	/// Runs up to four passes in order: lines along the first index, lines along the second index,
	/// the two diagonals, then a count of empty cells. The first pass runs in any boardState, but
	/// each later pass runs only while boardState is still playing. A win found earlier therefore
	/// skips the rest, and a stalemate is only reported when no win was found.
	/// </summary>
	public void CheckForVictoryCondition()
	{
		
		//Check for win
		GameObject go;
		BoardCellState theCell;
		
		int xRow = 0;
		int oRow = 0;
		// Each ix is a line of the first index, which this code names row1 to row3 in
		// winningState.
		for(int ix = 0; ix < boardSize; ix++)
		{
			xRow = 0;
			oRow = 0;
			
			for(int iy = 0; iy < boardSize; iy++)
			{
				go = theBoard[ix,iy];
				theCell = go.GetComponent<BoardCellState>();
				// Stops counting at the first empty cell. For X, empty, X the pass ends with xRow
				// 1, so that line cannot reach boardSize.
				if(theCell.cellState==cellStates.isEmpty) break;
				if(theCell.cellState==cellStates.isO)
				{
					oRow++;
				}
				else
				{
					xRow++;
				}
			}
			// A full line needs boardSize marks of one side. A line of X, O, X leaves xRow 2 and
			// oRow 1, so neither branch is taken.
			if(xRow >= boardSize ) //for rows winning is updated
			{
				switch (ix)
				{
				// colorType 1, 2 and 3 each pick the tint used for X. For any other value, no
				// sprite changes and winningState keeps its old value, but boardState is still set
				// to winnerIsX below.
				case 0:
					if(SaveGame.Instance.currentMatchData.colorType == 1)
					{
						WinRow1.GetComponent<UISprite>().color = new Color32(205, 143, 252, 255);
						winningState = GameBoard.winningline.row1;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 2)
					{
						WinRow1.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
						winningState = GameBoard.winningline.row1;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 3)
					{
						WinRow1.GetComponent<UISprite>().color = new Color32(244, 84, 84, 255);
						winningState = GameBoard.winningline.row1;
					}
					break;
				case 1:
					if(SaveGame.Instance.currentMatchData.colorType == 1)
					{
						WinRow2.GetComponent<UISprite>().color = new Color32(205, 143, 252, 255);
						winningState = GameBoard.winningline.row2;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 2)
					{
						WinRow2.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
						winningState = GameBoard.winningline.row2;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 3)
					{
						WinRow2.GetComponent<UISprite>().color = new Color32(244, 84, 84, 255);
						winningState = GameBoard.winningline.row2;
					}
					break;
				case 2:
					if(SaveGame.Instance.currentMatchData.colorType == 1)
					{
						WinRow3.GetComponent<UISprite>().color = new Color32(205, 143, 252, 255);
						winningState = GameBoard.winningline.row3;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 2)
					{
						WinRow3.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
						winningState = GameBoard.winningline.row3;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 3)
					{
						WinRow3.GetComponent<UISprite>().color = new Color32(244, 84, 84, 255);
						winningState = GameBoard.winningline.row3;
					}
					break;
					
				default:break;
				}
				boardState = boardStates.winnerIsX;
				// Leaves the loop so the first full line found decides the result.
				break;
			}
			else if(oRow >= boardSize)
			{
				
				// Same case layout as for X, but with the colours used for O under each colorType.
				switch (ix)
				{
				case 0:
					if(SaveGame.Instance.currentMatchData.colorType == 1)
					{
						WinRow1.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
						winningState = GameBoard.winningline.row1;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 2)
					{
						WinRow1.GetComponent<UISprite>().color = new Color32(77, 215, 255, 255);
						winningState = GameBoard.winningline.row1;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 3)
					{
						WinRow1.GetComponent<UISprite>().color = new Color32(48, 214, 118, 255);
						winningState = GameBoard.winningline.row1;
					}
					break;
				case 1:
					if(SaveGame.Instance.currentMatchData.colorType == 1)
					{
						WinRow2.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
						winningState = GameBoard.winningline.row2;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 2)
					{
						WinRow2.GetComponent<UISprite>().color = new Color32(77, 215, 255, 255);
						winningState = GameBoard.winningline.row2;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 3)
					{
						WinRow2.GetComponent<UISprite>().color = new Color32(48, 214, 118, 255);
						winningState = GameBoard.winningline.row2;
					}
					break;
				case 2:
					if(SaveGame.Instance.currentMatchData.colorType == 1)
					{
						WinRow3.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
						winningState = GameBoard.winningline.row3;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 2)
					{
						WinRow3.GetComponent<UISprite>().color = new Color32(77, 215, 255, 255);
						winningState = GameBoard.winningline.row3;
					}
					else if(SaveGame.Instance.currentMatchData.colorType == 3)
					{
						WinRow3.GetComponent<UISprite>().color = new Color32(48, 214, 118, 255);
						winningState = GameBoard.winningline.row3;
					}
					break;
					
				default:break;
				}
				boardState = boardStates.winnerIsO;
				break;
			}
		}
		
		// Second pass, over lines of the second index, named col1 to col3. It counts with the same
		// break on empty and uses the same palettes.
		if(boardState == boardStates.playing){
			for(int iy = 0; iy < boardSize; iy++)
			{
				xRow = 0;
				oRow = 0;
				for(int ix = 0; ix < boardSize; ix++)
				{
					go = theBoard[ix,iy];
					theCell = go.GetComponent<BoardCellState>();
					if(theCell.cellState==cellStates.isEmpty) break;
					if(theCell.cellState==cellStates.isO)
					{
						oRow++;
					}
					else
					{
						xRow++;
					}
				}
				if(xRow >= boardSize )
				{
					switch (iy)
					{
					case 0:
						if(SaveGame.Instance.currentMatchData.colorType == 1)
						{
							WinCol1.GetComponent<UISprite>().color = new Color32(205, 143, 252, 255);
							winningState = GameBoard.winningline.col1;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 2)
						{
							WinCol1.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
							winningState = GameBoard.winningline.col1;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 3)
						{
							WinCol1.GetComponent<UISprite>().color = new Color32(244, 84, 84, 255);
							winningState = GameBoard.winningline.col1;
						}
						break;
					case 1:
						if(SaveGame.Instance.currentMatchData.colorType == 1)
						{
							WinCol2.GetComponent<UISprite>().color = new Color32(205, 143, 252, 255);
							winningState = GameBoard.winningline.col2;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 2)
						{
							WinCol2.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
							winningState = GameBoard.winningline.col2;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 3)
						{
							WinCol2.GetComponent<UISprite>().color = new Color32(244, 84, 84, 255);
							winningState = GameBoard.winningline.col2;
						}
						break;
					case 2:
						if(SaveGame.Instance.currentMatchData.colorType == 1)
						{
							WinCol3.GetComponent<UISprite>().color = new Color32(205, 143, 252, 255);
							winningState = GameBoard.winningline.col3;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 2)
						{
							WinCol3.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
							winningState = GameBoard.winningline.col3;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 3)
						{
							WinCol3.GetComponent<UISprite>().color = new Color32(244, 84, 84, 255);
							winningState = GameBoard.winningline.col3;
						}
						break;
						
					default:break;
					}
					boardState = boardStates.winnerIsX;
					break;
				}
				else if(oRow >= boardSize)
				{
					switch (iy)
					{
					case 0:
						if(SaveGame.Instance.currentMatchData.colorType == 1)
						{
							WinCol1.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
							winningState = GameBoard.winningline.col1;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 2)
						{
							WinCol1.GetComponent<UISprite>().color = new Color32(77, 215, 255, 255);
							winningState = GameBoard.winningline.col1;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 3)
						{
							WinCol1.GetComponent<UISprite>().color = new Color32(48, 214, 118, 255);
							winningState = GameBoard.winningline.col1;
						}
						break;
					case 1:
						if(SaveGame.Instance.currentMatchData.colorType == 1)
						{
							WinCol2.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
							winningState = GameBoard.winningline.col2;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 2)
						{
							WinCol2.GetComponent<UISprite>().color = new Color32(77, 215, 255, 255);
							winningState = GameBoard.winningline.col2;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 3)
						{
							WinCol2.GetComponent<UISprite>().color = new Color32(48, 214, 118, 255);
							winningState = GameBoard.winningline.col2;
						}
						break;
					case 2:
						if(SaveGame.Instance.currentMatchData.colorType == 1)
						{
							WinCol3.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
							winningState = GameBoard.winningline.col3;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 2)
						{
							WinCol3.GetComponent<UISprite>().color = new Color32(77, 215, 255, 255);
							winningState = GameBoard.winningline.col3;
						}
						else if(SaveGame.Instance.currentMatchData.colorType == 3)
						{
							WinCol3.GetComponent<UISprite>().color = new Color32(48, 214, 118, 255);
							winningState = GameBoard.winningline.col3;
						}
						break;
						
					default:break;
					}
					boardState = boardStates.winnerIsO;
					break;
				}
			}
		}
		
		// Both diagonals are counted in one loop. These counts do not stop at an empty cell, so a
		// diagonal wins only when all boardSize cells hold the same mark.
		if(boardState == boardStates.playing){ // for diagonals
			int ix=0;
			int iy=0;
			int xDiag1=0;
			int oDiag1=0;
			int xDiag2=0;
			int oDiag2=0;
			for(int ic=0;ic<boardSize;ic++)
			{
				ix=ic;
				iy=ic;
				go = theBoard[ix,iy];
				theCell = go.GetComponent<BoardCellState>();
				if(theCell.cellState == cellStates.isO){
					oDiag1++;
				}
				if(theCell.cellState == cellStates.isX){
					xDiag1++;
				}
				
				//for win line 2
				ix=ic;
				// iy was set to ic two lines above, so this gives boardSize-1-ic. With boardSize
				// 3, ic 0, 1 and 2 visit [0,2], [1,1] and [2,0].
				iy=boardSize-1-iy;
				go = theBoard[ix,iy];
				theCell = go.GetComponent<BoardCellState>();
				if(theCell.cellState == cellStates.isO){
					oDiag2++;
				}
				if(theCell.cellState == cellStates.isX){
					xDiag2++;
				}
			}
			// These four checks are not chained with else. If more than one matches, the later
			// check overwrites winningState and boardState.
			if(oDiag1 == boardSize)
			{
				if(SaveGame.Instance.currentMatchData.colorType == 1)
				{
					WinDiag1.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
					winningState = GameBoard.winningline.diag1;
				}
				else if(SaveGame.Instance.currentMatchData.colorType == 2)
				{
					WinDiag1.GetComponent<UISprite>().color = new Color32(77, 215, 255, 255);
					winningState = GameBoard.winningline.diag1;
				}
				else if(SaveGame.Instance.currentMatchData.colorType == 3)
				{
					WinDiag1.GetComponent<UISprite>().color = new Color32(48, 214, 118, 255);
					winningState = GameBoard.winningline.diag1;
				}
				
				boardState = boardStates.winnerIsO;
			}
			if(xDiag1 == boardSize)
			{
				if(SaveGame.Instance.currentMatchData.colorType == 1)
				{
					WinDiag1.GetComponent<UISprite>().color = new Color32(205, 143, 252, 255);
					winningState = GameBoard.winningline.diag1;
				}
				else if(SaveGame.Instance.currentMatchData.colorType == 2)
				{
					WinDiag1.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
					winningState = GameBoard.winningline.diag1;
				}
				else if(SaveGame.Instance.currentMatchData.colorType == 3)
				{
					WinDiag1.GetComponent<UISprite>().color = new Color32(244, 84, 84, 255);
					winningState = GameBoard.winningline.diag1;
				}
				boardState = boardStates.winnerIsX;
			}
			if(oDiag2 == boardSize)
			{
				if(SaveGame.Instance.currentMatchData.colorType == 1)
				{
					WinDiag2.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
					winningState = GameBoard.winningline.diag2;
				}
				else if(SaveGame.Instance.currentMatchData.colorType == 2)
				{
					WinDiag2.GetComponent<UISprite>().color = new Color32(77, 215, 255, 255);
					winningState = GameBoard.winningline.diag2;
				}
				else if(SaveGame.Instance.currentMatchData.colorType == 3)
				{
					WinDiag2.GetComponent<UISprite>().color = new Color32(48, 214, 118, 255);
					winningState = GameBoard.winningline.diag2;
				}
				boardState = boardStates.winnerIsO;
			}
			if(xDiag2 == boardSize)
			{
				if(SaveGame.Instance.currentMatchData.colorType == 1)
				{
					WinDiag2.GetComponent<UISprite>().color = new Color32(205, 143, 252, 255);
					winningState = GameBoard.winningline.diag2;
				}
				else if(SaveGame.Instance.currentMatchData.colorType == 2)
				{
					WinDiag2.GetComponent<UISprite>().color = new Color32(251, 255, 132, 255);
					winningState = GameBoard.winningline.diag2;
				}
				else if(SaveGame.Instance.currentMatchData.colorType == 3)
				{
					WinDiag2.GetComponent<UISprite>().color = new Color32(244, 84, 84, 255);
					winningState = GameBoard.winningline.diag2;
				}
				boardState = boardStates.winnerIsX;
			}
		}
		// Reached only with no winner. With zero empty cells the game is a stalemate, otherwise
		// boardState stays playing.
		if(boardState == boardStates.playing)
		{
			int blankCount = 0;
			foreach(GameObject go1 in theBoard)
			{
				if(go1.GetComponent<BoardCellState>().cellState == cellStates.isEmpty)
				{
					blankCount++;
				}
			}
			
			if(blankCount == 0)
			{
				boardState = boardStates.stalemate;
			}
		}
	}
}

/*
 * Chooses and plays the computer's move: PlayAITurn copies the board into a flat array indexed row
 * * 3 + column, picks a cell by the current level and passes it to the controller's PlayMoveAt.
 * Easy plays a random empty cell; Medium completes its own line, else blocks the other mark's,
 * else plays at random; Hard runs a full search. The level buttons set AIPlayLevel, whose setter
 * also stores the level in SaveGame's match data.
 */
using UnityEngine;

public class AIPlayers : MonoBehaviour 
{
	public bool isX;

	public GameController controller;
	public GameBoard board;
	public GameUI gameUI;

	// The cells of each line, numbered row * 3 + column.
	private static readonly int[,] lines = {{0,3,6},{1,4,7},{2,5,8},{0,1,2},{3,4,5},{6,7,8},{0,4,8},{2,4,6}};

	private AIPlayLevels _AIPlayLevel;

	#region properties
	public AIPlayLevels AIPlayLevel
	{
		get
		{
			return _AIPlayLevel;
		}
		set
		{
			_AIPlayLevel = value;
			// Needs SaveGame.Instance to exist, since every set writes the level there too.
			SaveGame.Instance.currentMatchData.aiLevel = (int)value;
		}
	}
	#endregion

	#region level buttons
	public void Easy()
	{
		AIPlayLevel = AIPlayLevels.Easy;
		if(gameUI.Easy.spriteName.Equals("HUD_BTN_Press"))
		{
			gameUI.Medium.spriteName = "HUD_BTN_Unpress";
			gameUI.Hard.spriteName = "HUD_BTN_Unpress";
		}
	}

	public void Medium()
	{
		AIPlayLevel = AIPlayLevels.Medium;
		if(gameUI.Medium.spriteName.Equals("HUD_BTN_Press"))
		{
			gameUI.Easy.spriteName = "HUD_BTN_Unpress";
			gameUI.Hard.spriteName = "HUD_BTN_Unpress";
		}
	}

	public void Hard()
	{
		AIPlayLevel = AIPlayLevels.Hard;
		if(gameUI.Hard.spriteName.Equals("HUD_BTN_Press"))
		{
			gameUI.Easy.spriteName = "HUD_BTN_Unpress";
			gameUI.Medium.spriteName = "HUD_BTN_Unpress";
		}
	}
	#endregion

	public void PlayAITurn()
	{
		cellStates[,] states = new cellStates[3,3];
		board.GetBoard(ref states);
		cellStates[] cells = new cellStates[9];
		for(int i = 0; i < 9; i++)
		{
			cells[i] = states[i / 3, i % 3];
		}

		cellStates own = isX ? cellStates.isX : cellStates.isO;
		cellStates other = isX ? cellStates.isO : cellStates.isX;
		int move = -1;

		// Easy picks nothing here; move stays -1 and falls to the random cell.
		if(AIPlayLevel == AIPlayLevels.Medium)
		{
			move = CellThatCompletesLine(cells, own);
			if(move < 0)
			{
				move = CellThatCompletesLine(cells, other);
			}
		}
		else if(AIPlayLevel == AIPlayLevels.Hard)
		{
			BestMove(cells, own, out move);
		}

		if(move < 0)
		{
			move = RandomEmptyCell(cells);
		}
		controller.PlayMoveAt(move / 3, move % 3, isX, AIPlayLevel);
	}

	/// <summary>
	/// Returns the empty cell of the first line, in table order, holding two of mark and one empty
	/// cell, else -1: with X on 0 and 1 and cell 2 empty, X gets 2.
	/// </summary>
	private int CellThatCompletesLine(cellStates[] cells, cellStates mark)
	{
		for(int l = 0; l < 8; l++)
		{
			int marks = 0;
			int empty = -1;
			for(int k = 0; k < 3; k++)
			{
				if(cells[lines[l,k]] == mark)
				{
					marks++;
				}
				else if(cells[lines[l,k]] == cellStates.isEmpty)
				{
					empty = lines[l,k];
				}
			}
			if(marks == 2 && empty >= 0)
			{
				return empty;
			}
		}
		return -1;
	}

	private bool HasLine(cellStates[] cells, cellStates mark)
	{
		for(int l = 0; l < 8; l++)
		{
			if(cells[lines[l,0]] == mark && cells[lines[l,1]] == mark && cells[lines[l,2]] == mark)
			{
				return true;
			}
		}
		return false;
	}

	// Full search: the score for the mark to move, higher for a quicker win, 0 for a draw.
	private int BestMove(cellStates[] cells, cellStates mark, out int move)
	{
		cellStates other = mark == cellStates.isX ? cellStates.isO : cellStates.isX;
		int best = int.MinValue;
		move = -1;
		for(int i = 0; i < 9; i++)
		{
			if(cells[i] != cellStates.isEmpty)
			{
				continue;
			}
			// The board is changed in place and restored below, so the caller's array ends as it
			// began.
			cells[i] = mark;
			int score;
			if(HasLine(cells, mark))
			{
				// A win with 4 cells left scores 5 and one with none left scores 1, so quicker
				// wins rank higher; the opponent's best score is negated.
				score = 1 + EmptyCount(cells);
			}
			else
			{
				int reply;
				score = EmptyCount(cells) == 0 ? 0 : -BestMove(cells, other, out reply);
			}
			cells[i] = cellStates.isEmpty;
			// Ties keep the lower cell, so one board always gives one move.
			if(score > best)
			{
				best = score;
				move = i;
			}
		}
		return best;
	}

	private int EmptyCount(cellStates[] cells)
	{
		int count = 0;
		foreach(cellStates c in cells)
		{
			if(c == cellStates.isEmpty)
			{
				count++;
			}
		}
		return count;
	}

	private int RandomEmptyCell(cellStates[] cells)
	{
		int[] empty = new int[9];
		int count = 0;
		for(int i = 0; i < 9; i++)
		{
			if(cells[i] == cellStates.isEmpty)
			{
				empty[count++] = i;
			}
		}
		return empty[Random.Range(0, count)];
	}
}

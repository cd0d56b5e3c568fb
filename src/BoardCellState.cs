/*
 * Shows one board cell's mark, with display work deferred to Update. Setting cellState to a
 * different value only raises a flag. The next Update then hides both sprites for isEmpty, or
 * activates and restarts the matching animation for isX or isO, and clears the flag.
 */
using UnityEngine;

public class BoardCellState : MonoBehaviour {

	public UISpriteAnimation spriteX;
	public UISpriteAnimation spriteO;

	public UISprite spriteXColor;
	public UISprite spriteOColor;

	private bool stateHasChanged;
	private cellStates _cellState;
	public cellStates cellState
	{
		get{
			return _cellState;
		}
		set{
			if(_cellState != value)
			{
				_cellState = value;
				stateHasChanged = true;
			}
		}
	}

	public void ChangeColor (Color x, Color o) {
		// Divides all four channels, alpha included, by 255, so 0–255 input becomes Unity's 0–1
		// range; for example, (255,128,0,255) becomes (1, about 0.5, 0, 1).
		spriteXColor.color = x/255;
		spriteOColor.color = o/255;
	}

	void Update () {
		if(stateHasChanged)
		{
			switch (cellState) {
			case cellStates.isEmpty:
					this.spriteX.gameObject.SetActive(false);
					this.spriteO.gameObject.SetActive(false);
				break;
			case cellStates.isX:
					this.spriteX.gameObject.SetActive(true);
					this.spriteX.Reset();
				break;
			case cellStates.isO:
					this.spriteO.gameObject.SetActive(true);
					this.spriteO.Reset();
				break;
			}
			stateHasChanged = false;
		}
	}

}

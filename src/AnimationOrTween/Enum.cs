namespace AnimationOrTween
{
	/// <summary>
	/// Whether the tweening group should be played forwards or in reverse.
	/// </summary>

	public enum Direction
	{
		Reverse	= -1,
		Toggle	=  0,
		Forward	=  1,
	}

	/// <summary>
	/// Behavior to use when enabling an object.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing		= 0,
		/// <summary>
		/// Enable it when playing in a forward direction.
		/// </summary>
		EnableThenPlay	= 1,
	}

	/// <summary>
	/// Behavior to use when disabling an object.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse	= -1,
		DoNotDisable		=  0,
		/// <summary>
		/// Disable it when playing in a forward direction.
		/// </summary>
		DisableAfterForward =  1,
	}

	/// <summary>
	/// What to animate when the condition is met.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// If there is a collider, on click will forward the event to what tweens to 'is pressed' state.
		/// </summary>

		OnClick					= 0,

		/// <summary>
		/// If there is a collider, on hover will forward the event to what tweens to 'is pressed' state.
		/// </summary>

		OnHover					= 1,

		/// <summary>
		/// If there is a collider, on press will forward the event to what tweens to 'is pressed' state.
		/// </summary>

		OnPress					= 2,

		/// <summary>
		/// If there is a collider, on hover (true) will forward the event to what tweens to 'is hovering over' state.
		/// </summary>

		OnHoverTrue				= 3,

		/// <summary>
		/// If there is a collider, on hover (false) will forward the event to what tweens to 'is not touching' state.
		/// </summary>

		OnHoverFalse			= 4,

		/// <summary>
		/// If there is a collider, on press (true) will forward the event to what tweens to 'is hovering over' state.
		/// </summary>

		OnPressTrue				= 5,

		/// <summary>
		/// If there is a collider, on press (false) will forward the event to what tweens to 'is not touching' state.
		/// </summary>

		OnPressFalse			= 6,

		/// <summary>
		/// If there is a collider, OnActivate
		/// </summary>
		OnActivate				= 7,

		/// <summary>
		/// If there is a collider, OnActivate true
		/// </summary>
		OnActivateTrue			= 8,

		/// <summary>
		/// If there is a collider, OnActivate false
		/// </summary>
		OnActivateFalse			= 9,

		/// <summary>
		/// If there is a collider, OnDoubleClick
		/// </summary>
		OnDoubleClick			= 10,

		/// <summary>
		/// If there is a collider, OnSelect
		/// </summary>
		OnSelect				= 11,

		/// <summary>
		/// If there is a collider, OnSelect true
		/// </summary>
		OnSelectTrue			= 12,

		/// <summary>
		/// If there is a collider, OnSelect false
		/// </summary>
		OnSelectFalse			= 13,
	}
}

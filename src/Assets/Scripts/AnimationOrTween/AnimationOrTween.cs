namespace AnimationOrTween
{
	/// <summary>
	/// Where the tween should be triggered from.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Play on click.
		/// </summary>

		OnClick,

		/// <summary>
		/// Play on hover.
		/// </summary>

		OnHover,

		/// <summary>
		/// Play on press.
		/// </summary>

		OnPress,

		/// <summary>
		/// Play the forward tween on hover, reverse on unhover.
		/// </summary>

		OnHoverTrue,

		/// <summary>
		/// Play the reverse tween on hover, reverse on hover.
		/// </summary>

		OnHoverFalse,

		/// <summary>
		/// Play the forward tween on press, reverse on release.
		/// </summary>

		OnPressTrue,

		/// <summary>
		/// Play the reverse tween on press, forward on release.
		/// </summary>

		OnPressFalse,

		/// <summary>
		/// Play the forward tween when the object is enabled.
		/// </summary>

		OnActivate,

		/// <summary>
		/// Play the forward tween when the object is enabled, and reverse when disabled.
		/// </summary>

		OnActivateTrue,

		/// <summary>
		/// Play the reverse tween when the object is disabled, and forward when enabled.
		/// </summary>

		OnActivateFalse,

		/// <summary>
		/// Play on double click.
		/// </summary>

		OnDoubleClick,

		/// <summary>
		/// Play the forward tween when the object is selected.
		/// </summary>

		OnSelect,

		/// <summary>
		/// Play the forward tween when the object is selected, and reverse when deselected.
		/// </summary>

		OnSelectTrue,

		/// <summary>
		/// Play the reverse tween when the object is selected, and forward when deselected.
		/// </summary>

		OnSelectFalse,
	}

	/// <summary>
	/// Which direction to tween.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Play in reverse.
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// Normal reversal behavior.
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Play forward.
		/// </summary>

		Forward = 1,
	}

	/// <summary>
	/// What to do when the 'enable' property of the EventHandler changes.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Immediately enable the target object.
		/// </summary>

		DoNothing,

		/// <summary>
		/// Enable or disable the target object, then play the animation.
		/// </summary>

		EnableThenPlay,
	}

	/// <summary>
	/// When to disable the game object.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Disable the object after the animation completes if the direction is set to "reverse".
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Leave the object enabled when the animation completes.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the object after the animation completes if the direction is set to "forward".
		/// </summary>

		DisableAfterForward = 1,
	}
}

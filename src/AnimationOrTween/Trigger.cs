namespace AnimationOrTween
{
	/// <summary>
	/// When the animation should be played.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Play the tween when the collider gets clicked on.
		/// </summary>

		OnClick,

		/// <summary>
		/// Play the tween when the cursor/touch hovers over the collider.
		/// </summary>

		OnHover,

		/// <summary>
		/// Play the tween when the collider gets pressed.
		/// </summary>

		OnPress,

		/// <summary>
		/// Play the tween when the collider gets hovered over.
		/// </summary>

		OnHoverTrue,

		/// <summary>
		/// Play the tween when the collider stops being hovered over.
		/// </summary>

		OnHoverFalse,

		/// <summary>
		/// Play the tween when the collider gets pressed.
		/// </summary>

		OnPressTrue,

		/// <summary>
		/// Play the tween when the collider gets released.
		/// </summary>

		OnPressFalse,

		/// <summary>
		/// Play the tween when the tooltip gets shown.
		/// </summary>

		OnActivate,

		/// <summary>
		/// Play the tween when the tooltip gets shown.
		/// </summary>

		OnActivateTrue,

		/// <summary>
		/// Play the tween when the tooltip disappears.
		/// </summary>

		OnActivateFalse,

		/// <summary>
		/// Play the tween when the collider gets double-clicked on.
		/// </summary>

		OnDoubleClick,

		/// <summary>
		/// Play the tween when the selection changes.
		/// </summary>

		OnSelect,

		/// <summary>
		/// Play the tween when the widget receives selection.
		/// </summary>

		OnSelectTrue,

		/// <summary>
		/// Play the tween when the widget's selection is cleared.
		/// </summary>

		OnSelectFalse,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the animation isn't enabled?
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the animation before playing it.
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// Just play the animation, ignoring the current enabled state.
		/// </summary>

		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Whether to disable the animation when the playback is complete?
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Disable the animation when animation completes playback in the reverse direction.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Leave the animation enabled.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the animation when animation completes playback in the forward direction.
		/// </summary>

		DisableAfterForward = 1,
	}
}

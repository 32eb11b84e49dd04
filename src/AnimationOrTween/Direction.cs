namespace AnimationOrTween
{
	/// <summary>
	/// What direction should the animation play?
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse the animation.
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// Toggle the animation based on whether the tween is playing forward or not.
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Play the animation forward.
		/// </summary>

		Forward = 1,
	}
}

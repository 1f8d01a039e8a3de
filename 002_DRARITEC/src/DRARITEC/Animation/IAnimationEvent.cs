namespace DRARITEC.Animation
{
	/// <summary>
	/// Interface representation of animation event.
	/// </summary>
	public interface IAnimationEvent
	{
		/// <summary>
		/// Name of whole animation.
		/// </summary>
		string AnimationName { get; set; }

		/// <summary>
		/// Time in seconds when event should play.
		/// </summary>
		float TimeToPlay { get; set; }

		/// <summary>
		/// Time in seconds when event should stop.
		/// </summary>
		/// <remarks>If event shouldn't stop this parameter must be set to -1.</remarks>
		float TimeToStop { get; set; }

		/// <summary>
		/// This method should be called when event enters in animation sequence (but it may be not played).
		/// </summary>
		void Enter();

		/// <summary>
		/// This method shoud be called when event starts.
		/// </summary>
		void Play();

		/// <summary>
		/// This mthod should be called when event stops.
		/// </summary>
		void Stop();

		/// <summary>
		/// This method should be called when event leaves animation sequense.
		/// </summary>
		void Leave();
	}
}

using UnityEngine;

namespace PrivaNia
{


	/// <summary>
	/// Parameter Class for animation coroutine
	/// </summary>
	internal class AnimationCoroutineParameter
	{
		/// <summary>
		/// An reference of a GameObject
		/// </summary>
		public GameObject gameObject;

		/// <summary>
		/// The sprite renderer.
		/// </summary>
		public SpriteRenderer spriteRenderer;

		/// <summary>
		/// The animation frame
		/// </summary>
		public int frame;

		/// <summary>
		/// The animation loop
		/// </summary>
		public AnimationLoop Loop;

		/// <summary>
		/// Indicate whatevery this animation coroutine has been removed or not
		/// </summary>
		public bool removed;

		/// <summary>
		/// The animation time
		/// </summary>
		public float time;

		/// <summary>
		/// The animation step
		/// </summary>
		public int step = 1;

		/// <summary>
		/// Return string representation of AnimationCoroutineParameter
		/// </summary>
		/// <returns>String representation string.</returns>
		public override string ToString()
		{
			// gameObject must be non-null. time is formatted with the current culture, and step
			// defaults to 1.
			return string.Format("[Object = {0}, Current Frame =  {1}, Current Time = {2}, Loop = {3}, Step = {4}]",
				gameObject.name,
				frame,
				time,
				Loop,
				step);
		}
	}
}

/*
 * Abstract slot behaviour whose subclasses supply an animation to run as a coroutine through Play.
 */
using System.Collections;

public abstract class CustomSlotAnimation : BaseSlotBehaviour
{
	public abstract IEnumerator Play();
}

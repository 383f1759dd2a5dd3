/*
 * Places a win label over a target, raised half a unit in local space, and sets its text and frame
 * sprite.
 */
using UnityEngine;

public class LineScore : MonoBehaviour
{
	[SerializeField]
	private UI2DSprite frameRenderer;
	[SerializeField]
	private UILabel label;

	public void Set(Sprite frame, string text, Transform target)
	{
		transform.position = target.position;
		Vector3 pos = transform.localPosition;
		pos.y += 0.5f;
		transform.localPosition = pos;
		label.text = text;
		frameRenderer.sprite2D = frame;
	}
}

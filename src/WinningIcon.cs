/*
 * Per-cell overlay that plays a symbol's win or free-game clip and shows a frame sprite behind it.
 * Sorting orders set the layering: clips use back 5 and icon 6, framing raises them to 11 and 12,
 * and Hide drops them to 2 and 4 before deactivating.
 */
using UnityEngine;

public class WinningIcon : MonoBehaviour
{
  [SerializeField]
  SpriteRenderer frameRenderer;

  [SerializeField]
  SlotAnimationPlayer iconAnimationPlayer;

  [SerializeField] SpriteRenderer blackBack;
  [SerializeField] SpriteRenderer icon;

  public void PlayWinClip(int symbol)
  {
    PlayClip(symbol + ":win:overlay");
  }

  public void PlayClip(string clipName)
  {
    gameObject.SetActive(true);

    iconAnimationPlayer.TryPlayClip(clipName);
    blackBack.sortingOrder = 5;
    icon.sortingOrder = 6;
  }

  public void Show()
  {
    icon.enabled = true;
    blackBack.enabled = true;
  }

  public void PlayFreeGameClip(int symbol)
  {
    gameObject.SetActive(true);

    iconAnimationPlayer.TryPlayClip(symbol + ":freegame");

    icon.enabled = false;
    blackBack.enabled = false;
  }


  public void ShowFrame(Sprite frame)
  {
    gameObject.SetActive(true);

    frameRenderer.sprite = frame;
    blackBack.sortingOrder = 11;
    icon.sortingOrder = 12;

  }
  public void HideFrame()
  {
    frameRenderer.sprite = null;
    // Min lowers only raised orders, so a cell already reset by Hide keeps 2 and 4.
    blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
    icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
  }

  public void Hide()
  {
    HideFrame();
    blackBack.sortingOrder = 2;
    icon.sortingOrder = 4;
    iconAnimationPlayer.Animate = false;
    // Clearing the animation sprite keeps a stale frame from showing on reactivation.
    iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
    gameObject.SetActive(false);
  }
}

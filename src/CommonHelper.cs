/*
 * Looks up the slot controller and the slot-menu info bar by scene tag on each access. Each
 * returns null when no object carries the tag. Nothing is cached, so every read searches the scene
 * again.
 */
using UnityEngine;

public static class CommonHelper
{
    public static SlotController SlotController
    {
        get
        {
            var gameContainer = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");

            if (gameContainer != null)
            {
                return gameContainer.GetComponent<SlotController>();
            }

            return null;
        }
    }
    public static SlotMenuInfoBar SlotMenuInfoBar
    {
        get
        {
            var infoBar = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");

            if (infoBar != null)
            {
                return infoBar.GetComponent<SlotMenuInfoBar>();
            }

            return null;
        }
    }
}

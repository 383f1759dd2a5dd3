/*
 * Shows the shovel sprite only while the total bet is at least the session life bet, checking
 * every frame and playing a sound only on the frame it appears.
 */
using UnityEngine;
using DalveRa;

public class Shovel : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        var shovelExists = GameState.CurrentGame.TotalBet >= SessionData.Instance.LifeBet;
        if (spriteRenderer.enabled != shovelExists)
        {
            spriteRenderer.enabled = shovelExists;
            if (shovelExists)
            {
                SoundManager.Instance.Play("main:shovel");
            }
        }
    }
}

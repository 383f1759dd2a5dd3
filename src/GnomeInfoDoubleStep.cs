/*
 * Each frame sets the sprite to sprites[step], where step comes from RiskStepController, so step
 * must stay within the sprites array.
 */
using UnityEngine;

public class GnomeInfoDoubleStep : RiskStepController {
    public Sprite[] sprites;

    private UI2DSprite _sprite;

    void Start () {
        _sprite = GetComponent<UI2DSprite>();
    }

    override protected void Update () {
        if (_sprite == null) return;
        _sprite.sprite2D = sprites[step];
    }
}

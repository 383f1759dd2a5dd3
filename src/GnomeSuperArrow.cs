/*
 * Moves a sprite between leftPosition and rightPosition every delayTime seconds while its
 * SpriteRenderer is enabled, and ExecuteInEditMode makes this run in the editor too. Choosing a
 * chest hides the sprite, which stops the movement. A bonus start or a super game reset shows it
 * again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GnomeSuperArrow : MonoBehaviour {
        
    public float delayTime = 0.5f;
    
    public Transform leftPosition;
    public Transform rightPosition;

    private float timer;
    private bool isLeft = true;
    private SpriteRenderer _sprite;

    void Start () {
        _sprite = GetComponent<SpriteRenderer>();
        ResetStartPosition();
    }

    void Update () {
        if (_sprite != null && _sprite.enabled) {
            // The timer advances only while the sprite is visible, so hiding pauses it and showing
            // again resumes from the same value.
            timer += Time.deltaTime;
            if (timer >= delayTime) {
                timer = 0;
                if (isLeft) {
                    gameObject.transform.localPosition = rightPosition.localPosition;
                    isLeft = false;
                } else {                    
                    // Moving back left also sets isLeft, so one full left-right cycle takes two
                    // delayTime periods, 1 second at the default 0.5.
                    ResetStartPosition();
                }
            }   
        }     
    }

    private void ResetStartPosition() {
        isLeft = true;
        gameObject.transform.localPosition = leftPosition.localPosition;
    }

    // Bonus Game

    public void BonusGameStart() {
        ResetState();
    }

    public void SuperGameResetMessage() {
        ResetState();
    }

    private void ResetState() {
        if (_sprite != null) {
            _sprite.enabled = true;
        }
    }

    // Super Game

    public void SuperGameChooseChestMessage(int chestId) {
        if (_sprite != null) {
            _sprite.enabled = false;
        }
    }
}

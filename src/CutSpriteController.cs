/*
 * When enabled, waits for the end of two frames, then sets the sprite material's _xMax (or _xMin
 * when max is true) to this object's world x.
 */
using UnityEngine;
using System.Collections;

public class CutSpriteController : MonoBehaviour {

    public SpriteRenderer sr; 
    public bool max;

    void OnEnable()
    {
        StartCoroutine(cut());
    }

    IEnumerator cut()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Material m = sr.material;
        m.SetFloat(!max ? "_xMax" : "_xMin", transform.position.x);
        sr.material = m;
    }
}

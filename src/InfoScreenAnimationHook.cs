/*
 * Each frame, copies thisRenderer's enabled flag onto helpAnimation's active state, calling
 * SetActive only when the two differ.
 */
using UnityEngine;

public class InfoScreenAnimationHook : MonoBehaviour
{
    [SerializeField] SpriteRenderer thisRenderer;
    [SerializeField] GameObject helpAnimation;

    void Update()
    {
        if ( helpAnimation.activeSelf != thisRenderer.enabled )
        {
            helpAnimation.SetActive( thisRenderer.enabled );
        }
    }
}

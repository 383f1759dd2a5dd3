/*
 * Activates InnerRoot every time this component is enabled, not only on the first start.
 */
using UnityEngine;

public class EnableOnStart : MonoBehaviour
{
    public GameObject InnerRoot;

    private void OnEnable()
    {
        InnerRoot.SetActive(true);
    }
}

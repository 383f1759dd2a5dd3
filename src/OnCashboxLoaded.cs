/*
 * Adds no behavior: its Start and OnDestroy handlers are both empty.
 */
using UnityEngine;
using DalveRa;

public class OnCashboxLoaded : MonoBehaviour
{
    void Start()
    {
    }

    void OnDestroy()
    {
    }
}

/*
 * On every enable, puts the bottom transform back under this object, wherever it had been placed.
 */
using UnityEngine;

public class CarRoot : MonoBehaviour
{
    [SerializeField] private Transform bottom;

    private void OnEnable() 
    {
        bottom.SetParent(this.transform);
    }
}

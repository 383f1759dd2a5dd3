/*
 * A component whose enable and disable handlers have empty bodies.
 */
using UnityEngine;
using DalveRa;

namespace SizzlingHotDeluxe
{
    public class InfoSound : MonoBehaviour
    {
        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }
    }
}

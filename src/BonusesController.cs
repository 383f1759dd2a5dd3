/*
 * Each time the object is enabled, activates Bonus1 and deactivates Bonus2 and Bonus3.
 */
using UnityEngine;

public class BonusesController : MonoBehaviour
{
    [SerializeField] GameObject Bonus1;
    [SerializeField] GameObject Bonus2;
    [SerializeField] GameObject Bonus3;

    void OnEnable()
    {
        Bonus1.SetActive(true);
        Bonus2.SetActive(false);
        Bonus3.SetActive(false);
    }
}

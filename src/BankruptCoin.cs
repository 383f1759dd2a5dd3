/*
 * Each frame, shows the top-up background only while the session balance is exactly zero and hides
 * it otherwise; the blink flag only mirrors that same state.
 */
using UnityEngine;

public class BankruptCoin : MonoBehaviour
{

    /// <summary>
    /// Btn top up bg!
    /// </summary>
    public GameObject Background;

    private bool IsShowBlink;

    void Update()
    {
        if (SessionData.Instance.Balance.Equals(0.0))
        {
            Background.SetActive(true);
            if (!IsShowBlink)
            {
                IsShowBlink = true;
            }
        }
        else
        {
            Background.SetActive(false);
            if (IsShowBlink)
            {
                IsShowBlink = false;
            }
        }
    }
}

using System;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// A word in the form that agrees with a number, by the Russian rule: one (1, 21, 101 ...),
    /// few (2-4, 22-24 ..., and any fraction) and many (0, 5-20, 25-30 ...), e.g. "кредит",
    /// "кредита", "кредитов".
    /// </summary>
    public class WordEnding : MonoBehaviour
    {
        [SerializeField] private string one = "кредит";
        [SerializeField] private string few = "кредита";
        [SerializeField] private string many = "кредитов";

        public string GetAgreedWord(double number)
        {
            double whole = Math.Floor(Math.Abs(number));
            if (whole != Math.Abs(number))
            {
                return few;
            }
            long lastTwo = (long)(whole % 100);
            long last = lastTwo % 10;
            if (lastTwo >= 11 && lastTwo <= 14)
            {
                return many;
            }
            if (last == 1)
            {
                return one;
            }
            if (last >= 2 && last <= 4)
            {
                return few;
            }
            return many;
        }
    }
}

using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// A slot item's download bar: a value from 0 to MaxValue shown on the UIProgressBar of the
    /// same object as the filled share (e.g. 25 of 100 fills a quarter).
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        public float MaxValue { get; set; } = 100f;

        /// <summary>
        /// Shows the value; a value past MaxValue shows a full bar.
        /// </summary>
        public void UpdateValue(float value)
        {
            UIProgressBar bar = GetComponent<UIProgressBar>();
            if (bar != null && MaxValue > 0f)
            {
                bar.value = value / MaxValue;
            }
        }

        /// <summary>
        /// Empties the bar.
        /// </summary>
        public void Reset()
        {
            UpdateValue(0f);
        }
    }
}

using System;
using System.Globalization;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// A number drawn with digit sprites, right-aligned in its places (the last place holds the
    /// last character); places to the left of the number stay empty. Whole units, or with two
    /// decimals after a point sprite when the format says so.
    /// </summary>
    public class SpriteNumber : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] digits;
        [SerializeField]
        private Sprite point;
        [SerializeField]
        private SpriteRenderer[] places;

        private double value;
        private bool wholeUnits = true;

        public double Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Draw();
            }
        }

        /// <summary>
        /// True: whole units (e.g. 150); false: two decimals (e.g. 1.50).
        /// </summary>
        public void SetFormat(bool format)
        {
            wholeUnits = format;
            Draw();
        }

        private void Draw()
        {
            string text = wholeUnits
                ? Math.Floor(value).ToString("0", CultureInfo.InvariantCulture)
                : value.ToString("0.00", CultureInfo.InvariantCulture);
            for (int i = 0; i < places.Length; i++)
            {
                int at = text.Length - places.Length + i;
                if (at < 0)
                {
                    places[i].sprite = null;
                }
                else
                {
                    places[i].sprite = text[at] == '.' ? point : digits[text[at] - '0'];
                }
            }
        }
    }
}

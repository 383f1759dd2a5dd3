/*
 * Animates a column of tree parts in fixed one-second steps and scrolls their sprites. Each part
 * starts with a random sprite. After each move the first sprite is dropped, the rest shift one
 * renderer over, and a new random sprite fills the last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace SweetLife
{
    public class DoubleTreeAnimator : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer[] treePartRenderers;
        [SerializeField]
        private Sprite[] treePartSprites;

        private List<Sprite> activeSprites = new List<Sprite>();

        private void Start()
        {
            for (int i = 0; i < treePartRenderers.Length; i++)
            {
                Sprite sprite = treePartSprites[Random.Range(0, treePartSprites.Length)];
                treePartRenderers[i].sprite = sprite;
                activeSprites.Add(sprite);
            }
        }

        public void Move()
        {
            StartCoroutine(cMove());
        }

        /// <summary>
        /// Resting position, the same one cMove returns to.
        /// </summary>
        public void SetStartPosition()
        {
            transform.localPosition = new Vector3(0f, 0.7f, 0f);
        }

        private IEnumerator cMove()
        {
            // Three downward steps of 0.64 units (0.06, -0.58, -1.22) one second apart, then a
            // jump back to 0.7 before the sprites shift.
            transform.localPosition = new Vector3(0f, 0.06f, 0f);
            yield return new WaitForSeconds(1);
            transform.localPosition = new Vector3(0f, -0.58f, 0f);
            yield return new WaitForSeconds(1);
            transform.localPosition = new Vector3(0f, -1.22f, 0f);
            yield return new WaitForSeconds(1);
            transform.localPosition = new Vector3(0f, 0.7f, 0f);

            ChangeSprites();
        }

        private void ChangeSprites()
        {
            // One removal and one addition keep one entry per renderer, so entry i always maps to
            // renderer i.
            activeSprites.RemoveAt(0);
            activeSprites.Add(treePartSprites[Random.Range(0, treePartSprites.Length)]);
            for (int i = 0; i < treePartRenderers.Length; i++)
            {
                treePartRenderers[i].sprite = activeSprites[i];
            }
        }
    }
}

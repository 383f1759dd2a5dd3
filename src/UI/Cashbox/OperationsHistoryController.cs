namespace UI.Cashbox
{
    using UnityEngine;

    public class OperationsHistoryController : MonoBehaviour
    {
        private const int PageSize = 7;
        
        /// <summary>
        /// Sprites for alternating odd and even rows, set in the inspector.
        /// </summary>
        public Sprite OddRowBackground;
        public Sprite EvenRowBackground;
        
        void Start()
		{
        }
    }
}

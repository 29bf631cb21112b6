using UnityEngine;

namespace Belsadex.Bravetor.Lessons 
{
    // Set the sorting order of anything with a render.
    [ExecuteInEditMode]
    public class RendererSort : MonoBehaviour
    {

        // Default value 1.
        public int sortingOrder = 1;

        // Use this for initialization
        void Start ()
        {
            setRenderOrder();
        }

        /// <summary>
        /// The value is stored first, so a later Start, including in edit mode, reapplies the same
        /// order.
        /// </summary>
        public void setRenderOrder(int order)
        {
            sortingOrder = order;
            setRenderOrder ();
        }

        private void setRenderOrder ()
        {
            // Needs a Renderer on this same GameObject.
            GetComponent<Renderer> ().sortingOrder = sortingOrder;
        }
    }
}

using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    /// <summary>
    /// Per-food layering values set in the Inspector. The summaries below give the meaning of each
    /// field's sign.
    /// </summary>
    public class FoodConfig : MonoBehaviour
    {
        /// <summary>
        /// Si el comida que se inicializa sobre esta debe estar delante (en caso positivo)
        /// o detras (en caso negativo)
        /// </summary>
        public int sortingOrder;

        /// <summary>
        /// Añadido que se le pone al depth de la comida final (el instanciado) para que la
        /// comida inical que talvez estaba solapada detrás se quede en su profundidad
        /// </summary>
        public float depth;
    }
}

/*
 * Ties this reed emitter's emission rate to the speed of the Rigidbody2D two levels up the
 * hierarchy.
 */
namespace Belsadex.Bravetor.Lessons.L13 {
    using UnityEngine;

    public class ReedparticleSystem : MonoBehaviour {
        private Rigidbody2D rb;

        private ParticleEmitter particleSystem;

        private void Awake() {
            this.rb = this.transform.parent.parent.GetComponent<Rigidbody2D>();
            this.particleSystem = this.GetComponent<ParticleEmitter>();
        }

        private void Update() {
            // Min and max get the same value, so the rate is fixed each frame; for example, speed
            // 2 gives 30.
            this.particleSystem.maxEmission = this.particleSystem.minEmission = Mathf.Abs(this.rb.velocity.magnitude * 15);
        }
    }
}

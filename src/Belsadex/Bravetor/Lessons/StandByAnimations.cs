/*
 * Cycles idle animations for four fixed character slots, each with its own animator, pause table
 * and timers. Awake builds the pause tables. Each Update runs one routine per slot. Once the
 * slot's next time is reached, the routine advances its index, sets standBy to index + 1 and
 * clears it to 0 again 0.2 seconds later. setAnimal replaces the animator for a slot while its
 * timers keep running.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Belsadex.Bravetor.Lessons 
{
    public class StandByAnimations : MonoBehaviour {

        /// <summary>
        /// Read only in Awake, so changing it later does not swap Bobby's pause table.
        /// </summary>
        public bool bobbyJacket = true;
	
        /// <summary>
        /// Seconds to wait after each animation index before the next one; keys run from 0 to the
        /// table size minus one.
        /// </summary>
        private Dictionary<int, float> dicTimeBetweenAnimationsCowy;
        private Dictionary<int, float> dicTimeBetweenAnimationsBilly;
        private Dictionary<int, float> dicTimeBetweenAnimationsLisa;
        private Dictionary<int, float> dicTimeBetweenAnimationsBobby;

        void Awake()
        {
            dicTimeBetweenAnimationsCowy = new Dictionary<int, float>();
            dicTimeBetweenAnimationsCowy.Add(0, 2);
            dicTimeBetweenAnimationsCowy.Add(1, 4);
            dicTimeBetweenAnimationsCowy.Add(2, 4);
            dicTimeBetweenAnimationsCowy.Add(3, 8);
            dicTimeBetweenAnimationsCowy.Add(4, 8);
            dicTimeBetweenAnimationsCowy.Add(5, 4);
            dicTimeBetweenAnimationsCowy.Add(6, 4);
        
            dicTimeBetweenAnimationsBilly = new Dictionary<int, float>();
            dicTimeBetweenAnimationsBilly.Add(0, 5);
            dicTimeBetweenAnimationsBilly.Add(1, 4);
            dicTimeBetweenAnimationsBilly.Add(2, 2);
            dicTimeBetweenAnimationsBilly.Add(3, 6);
            dicTimeBetweenAnimationsBilly.Add(4, 6);

            dicTimeBetweenAnimationsLisa = new Dictionary<int, float>();
            dicTimeBetweenAnimationsLisa.Add(0, 5);
            dicTimeBetweenAnimationsLisa.Add(1, 3);
            dicTimeBetweenAnimationsLisa.Add(2, 6);
            dicTimeBetweenAnimationsLisa.Add(3, 6);

            if (bobbyJacket)
            {
                dicTimeBetweenAnimationsBobby = new Dictionary<int, float>();
                dicTimeBetweenAnimationsBobby.Add(0, 4);
                dicTimeBetweenAnimationsBobby.Add(1, 3);
                dicTimeBetweenAnimationsBobby.Add(2, 2);
                dicTimeBetweenAnimationsBobby.Add(3, 6);
                dicTimeBetweenAnimationsBobby.Add(4, 6);
            }
            else // without jacket
            {
                dicTimeBetweenAnimationsBobby = new Dictionary<int, float>();
                dicTimeBetweenAnimationsBobby.Add(0, 4.5f);
                dicTimeBetweenAnimationsBobby.Add(1, 3.75f);
                dicTimeBetweenAnimationsBobby.Add(2, 3);
                dicTimeBetweenAnimationsBobby.Add(3, 4.5f);
                dicTimeBetweenAnimationsBobby.Add(4, 1.25f);
            }
        }

        /// <summary>
        /// Per-slot state: the Time.time of the next animation, the time standBy goes back to 0,
        /// and the last index used. All start at 0, so each slot fires on its first update.
        /// </summary>
        private float _nextStandByCowy;
        private float _timeSetStandBy0Cowy;
        private int _currentStandByCowy;
	
        private float _nextStandByBilly;
        private float _timeSetStandBy0Billy;
        private int _currentStandByBilly;

        private float _nextStandByLisa;
        private float _timeSetStandBy0Lisa;
        private int _currentStandByLisa;

        private float _nextStandByBobby;
        private float _timeSetStandBy0Bobby;
        private int _currentStandByBobby;

        public Animator cowy;
        public Animator lisa;
        public Animator billy;
        public Animator bobby;

        void Update() {
            cowyStandBy();
            billyStandBy();
            lisaStandBy();
            bobbyStandBy();
        }

        private void cowyStandBy() {
            // A missing or inactive animator skips the slot without advancing its timers, so it
            // fires at once when reactivated if its next time has passed.
            if (cowy == null || !cowy.gameObject.activeInHierarchy) return;

            // Once 0.2 s have passed since the last animation, standBy is cleared to 0; Infinity
            // stops this from repeating every frame.
            if (Time.time > _timeSetStandBy0Cowy) {
                cowy.SetInteger("standBy", 0);
                _timeSetStandBy0Cowy = Mathf.Infinity;
            }
            if (Time.time < _nextStandByCowy) return;
            // The modulo 7 must match the size of Cowy's table, or the lookup below throws
            // KeyNotFoundException. The index advances before use: 0 becomes 1, which waits 4 s
            // with standBy 2.
            _currentStandByCowy = ++_currentStandByCowy % 7 ;               
            _nextStandByCowy = Time.time + dicTimeBetweenAnimationsCowy[_currentStandByCowy];
            _timeSetStandBy0Cowy = Time.time + 0.2f;
            cowy.SetInteger("standBy", _currentStandByCowy + 1);
        }
    
        private void billyStandBy() {
            if (billy == null || !billy.gameObject.activeInHierarchy) return;

            if (Time.time > _timeSetStandBy0Billy) {
                billy.SetInteger("standBy", 0);
                _timeSetStandBy0Billy = Mathf.Infinity;
            }
            if (Time.time < _nextStandByBilly) return;
            // Modulo 5 matches Billy's five entries; index 4 waits 6 s, then wraps to 0, which
            // waits 5 s with standBy 1.
            _currentStandByBilly = ++_currentStandByBilly % 5 ;               
            _nextStandByBilly = Time.time + dicTimeBetweenAnimationsBilly[_currentStandByBilly];
            _timeSetStandBy0Billy = Time.time + 0.2f;
            billy.SetInteger("standBy", _currentStandByBilly + 1);
        }

        private void lisaStandBy() {
            if (lisa == null || !lisa.gameObject.activeInHierarchy) return;

            if (Time.time > _timeSetStandBy0Lisa) {
                lisa.SetInteger("standBy", 0);
                _timeSetStandBy0Lisa = Mathf.Infinity;
            }
            if (Time.time < _nextStandByLisa) return;
            // Modulo 4 matches Lisa's four entries; the waits from index 1 onward are 3, 6, 6 and
            // 5 seconds, 20 s per cycle.
            _currentStandByLisa = ++_currentStandByLisa % 4 ;               
            _nextStandByLisa = Time.time + dicTimeBetweenAnimationsLisa[_currentStandByLisa];
            _timeSetStandBy0Lisa = Time.time + 0.2f;
            lisa.SetInteger("standBy", _currentStandByLisa + 1);
        }

        private void bobbyStandBy() {
            if (bobby == null || !bobby.gameObject.activeInHierarchy) return;

            if (Time.time > _timeSetStandBy0Bobby) {
                bobby.SetInteger("standBy", 0);
                _timeSetStandBy0Bobby = Mathf.Infinity;
            }
            if (Time.time < _nextStandByBobby) return;
            // Modulo 5 fits both Bobby tables, which have five entries each.
            _currentStandByBobby = ++_currentStandByBobby % 5 ;               
            _nextStandByBobby = Time.time + dicTimeBetweenAnimationsBobby[_currentStandByBobby];
            _timeSetStandBy0Bobby = Time.time + 0.2f;
            bobby.SetInteger("standBy", _currentStandByBobby + 1);
        }

        /// <summary>
        /// Only the first Animator found on animalObj or its children is used; other Character
        /// values are ignored.
        /// </summary>
        public void setAnimal(Character animalType, GameObject animalObj)
        {
            Animator animalAnimator = animalObj.GetComponentInChildren<Animator>();
            switch( animalType) {
                case Character.Cowy:
                    cowy = animalAnimator;
                    break;

                case Character.Lisa:
                    lisa = animalAnimator;
                    break;

                case Character.Billy:
                    billy = animalAnimator;
                    break;

                case Character.Bobby:
                    bobby = animalAnimator;
                    break;

            }
        }
    }
}

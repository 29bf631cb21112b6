/*
 * Makes a UI element wobble now and then with a three-state machine run from Update. After a wait
 * of _time_to_wait seconds, picked once at Start, SHAKE swings z rotation between +max_rot and
 * -max_rot until time_enhancing seconds pass, then ROTATETO0 keeps swinging until a swing passes
 * within 1 degree of zero and returns to WAIT. OnEnable records the starting rotation and resets
 * timers; OnDisable restores that rotation.
 */
using UnityEngine;


public class ShakeUI : MonoBehaviour {

    public float max_rot = 45f;
    public float time_enhancing = 2f;
    public float speed = 2f;

    public float time_wait_max = 4f;
    public float time_wait_min = 1f;

    /// <summary>
    /// Time into the current swing; it drives the Lerp factor.
    /// </summary>
    private float _time;
    /// <summary>
    /// Time spent in the current state, checked against the wait and shake limits.
    /// </summary>
    private float _totalTime;
    private bool _right = true;

    private Vector3 _initialRot;
    /// <summary>
    /// Angle the current swing starts from.
    /// </summary>
    private float _previousZ;

    private States m_state;

    private float _time_to_wait;

    // Use this for initialization
    void Start() {
        _time_to_wait = Random.Range(time_wait_min, time_wait_max);
    }

    void OnEnable() {
        _right = true;
        _initialRot = transform.eulerAngles;
        _previousZ = _initialRot.z;

        _time = 0;
        _totalTime = 0;

        m_state = States.WAIT;
    }

    void OnDisable() {
        transform.eulerAngles = _initialRot;
        m_state = States.WAIT;
    }

    void Update() {

        _totalTime += Time.deltaTime;
        _time += Time.deltaTime;

        switch (m_state) {
            case States.SHAKE:
                ManageStateShake();
                break;

            case States.WAIT:
                ManageStateWait();
                break;

            case States.ROTATETO0:
                ManageStateRotateTo0();
                break;

            default:
                break;
        }
    }


    private void ManageStateShake() {

        Vector3 vecToSet = Vector3.zero;

        if (_right) {
            // The factor speed * _time reaches 1 after 1/speed seconds, so with speed 2 each swing
            // takes 0.5 s and ends exactly on max_rot, which the check below relies on.
            vecToSet = Vector3.Lerp(new Vector3(0, 0, _previousZ), new Vector3(0, 0, max_rot), Mathf.Clamp01(speed * _time));
            if (vecToSet.z >= max_rot) {
                vecToSet.z = max_rot;
                _right = false;
                _time = 0;
                _previousZ = vecToSet.z;
            }
        } else {
            vecToSet = Vector3.Lerp(new Vector3(0, 0, _previousZ), new Vector3(0, 0, -max_rot), Mathf.Clamp01(speed * _time));
            if (vecToSet.z <= -max_rot) {
                vecToSet.z = -max_rot;
                _right = true;
                _time = 0;
                _previousZ = vecToSet.z;
            }
        }

        transform.eulerAngles = vecToSet;


        // The state switches mid-swing; ROTATETO0 continues from the same _previousZ and
        // direction.
        if (_totalTime >= time_enhancing) {
            m_state = States.ROTATETO0;
        }
    }


    private void ManageStateWait() {
        // Both timers restart so the first swing starts at factor 0 and the shake length counts
        // from here.
        if (_totalTime >= _time_to_wait) {
            _totalTime = 0;
            _time = 0;
            m_state = States.SHAKE;

        }
    }

    private void ManageStateRotateTo0() {

        Vector3 vecToSet = Vector3.zero;

        if (_right) {
            vecToSet = Vector3.Lerp(new Vector3(0f, 0f, _previousZ), new Vector3(0f, 0f, max_rot), Mathf.Clamp01(speed * _time));
            // A swing from -45 toward 45 passes 0 halfway, so the return ends once the angle is
            // within 1 degree of zero and snaps to 0.
            if (Mathf.Abs(vecToSet.z) <= 1f) {
                vecToSet.z = 0;
                _time = 0;
                _totalTime = 0;
                _previousZ = vecToSet.z;
                m_state = States.WAIT;
            }
            // A swing that ends without crossing zero reverses like SHAKE, so the element keeps
            // swinging until one swing passes zero.
            if (vecToSet.z >= max_rot) {
                vecToSet.z = max_rot;
                _right = false;
                _time = 0;
                _previousZ = vecToSet.z;
            }
        } else {
            vecToSet = Vector3.Lerp(new Vector3(0, 0, _previousZ), new Vector3(0, 0, -max_rot), Mathf.Clamp01(speed * _time));
            if (Mathf.Abs(vecToSet.z) <= 1f) {
                vecToSet.z = 0;
                _time = 0;
                _totalTime = 0;
                _previousZ = vecToSet.z;
                m_state = States.WAIT;
            }
            if (vecToSet.z <= -max_rot) {
                vecToSet.z = -max_rot;
                _right = true;
                _time = 0;
                _previousZ = vecToSet.z;
            }
        }

        transform.eulerAngles = vecToSet;
    }

    enum States {
        WAIT,
        SHAKE,
        ROTATETO0
    }
}

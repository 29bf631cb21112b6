/*
 * Moves two cubes back and forth forever: each tween shifts by (-2, 2, 0) over one second, then
 * reverses.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour {

    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        // configload : (Safe Mode. Logs: Errors)
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        // Same relative yoyo motion as cubeA, built from a generic getter and setter.
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

    }

}

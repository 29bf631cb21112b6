/*
 * Plays a queue of DOTween local-position moves one after another. ShowUp snaps the object to
 * InitialPosition and calls ShowUpTweens. ShowUpTweens takes the first TweenAction, removes it
 * from the list and starts its tween, whose OnComplete calls ShowUpTweens again until the list is
 * empty. Because entries are removed as they play, the sequence runs only once unless TweenActions
 * is refilled.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

public class AnimalTween : MonoBehaviour
{
    public Vector3 InitialPosition;

    [System.Serializable]
    public class TweenAction
    {
        public Vector3 direction;
        public float time;
        public Ease typeEase;
        public bool MoveX;
        public bool MoveY;
    }

    public List<TweenAction> TweenActions;

    public void ShowUp()
    {
        transform.localPosition = InitialPosition;
        ShowUpTweens();
    }

    public void ShowUpTweens()
    {
        if (TweenActions.Count > 0)
        {
            TweenAction tweenAction = TweenActions[0];

            TweenActions.Remove(tweenAction);


            // MoveX takes priority over MoveY. With neither set, direction is tweened on all three
            // axes.
            if (tweenAction.MoveX)
            {
                transform.DOLocalMoveX(tweenAction.direction.x, tweenAction.time).SetEase(tweenAction.typeEase).OnComplete(ShowUpTweens);
            }
            else
            {
                if (tweenAction.MoveY)
                {
                    transform.DOLocalMoveY(tweenAction.direction.y, tweenAction.time).SetEase(tweenAction.typeEase).OnComplete(ShowUpTweens);
                }
                else
                {
                    transform.DOLocalMove(tweenAction.direction, tweenAction.time).SetEase(tweenAction.typeEase).OnComplete(ShowUpTweens);
                }
            }


        }
    }
}

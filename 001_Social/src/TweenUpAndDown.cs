/*
 * Makes the object bob forever along one local axis, starting from wherever it sits when Start
 * runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenUpAndDown : MonoBehaviour
{
    public float amount;
    public float duration;

    public Ease easeType = Ease.InOutCubic;

    public enum TweenAxis
    {
        X,
        Y
    };

    public TweenAxis tweenAxis = TweenAxis.Y;
    
    // Start is called before the first frame update
    void Start()
    {
        switch (tweenAxis)
        {
            case TweenAxis.X:
                // Loops of -1 with Yoyo repeat endlessly out and back. With x at 2, amount 0.5 and
                // duration 1, it swings between 2 and 2.5, one second per leg.
                transform.DOLocalMoveX(transform.localPosition.x + amount, duration).SetEase(easeType).SetLoops(-1, LoopType.Yoyo);
                break;
            case TweenAxis.Y:
                transform.DOLocalMoveY(transform.localPosition.y + amount, duration).SetEase(easeType).SetLoops(-1, LoopType.Yoyo);
                break;
            default:
                break;
        }
    }
}

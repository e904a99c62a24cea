// Stand-in for LeanTween: tweens of scale, place, alpha, rotation and plain values, and delayed
// calls, run over the frames by a LeanTween behaviour of its own on a "~LeanTween" object, as the
// real one is. Easing is linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        if (!runner)
        {
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        var tween = new LTDescr { target = target, time = time, begin = begin };
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tweens.Contains(tween)) continue;
            if (!ReferenceEquals(tween.target, null) && !tween.target)
            {
                tweens.Remove(tween);
            }
            else if (tween.Advance(Time.deltaTime))
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    public static void cancel(GameObject gameObject)
    {
        if (runner) runner.tweens.RemoveAll(t => t.target == gameObject);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, () =>
    {
        Vector3 from = gameObject.transform.localScale;
        return t => gameObject.transform.localScale = Vector3.Lerp(from, to, t);
    });

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, () =>
    {
        Vector3 from = gameObject.transform.position;
        return t => gameObject.transform.position = Vector3.Lerp(from, to, t);
    });

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, () =>
    {
        Vector3 from = gameObject.transform.localPosition;
        return t => gameObject.transform.localPosition = Vector3.Lerp(from, to, t);
    });

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) => Add(gameObject, time, () =>
    {
        float from = gameObject.transform.localPosition.x;
        return t => gameObject.transform.localPosition.x = Mathf.Lerp(from, to, t);
    });

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Add(gameObject, time, () =>
    {
        float from = gameObject.transform.localPosition.y;
        return t => gameObject.transform.localPosition.y = Mathf.Lerp(from, to, t);
    });

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, time, () => t => callOnUpdate(Mathf.Lerp(from, to, t)));

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) => Add(canvasGroup.gameObject, time, () =>
    {
        float from = canvasGroup.alpha;
        return t => canvasGroup.alpha = Mathf.Lerp(from, to, t);
    });

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time) => Add(gameObject, time, () =>
    {
        Vector3 from = gameObject.transform.localRotation.eulerAngles;
        return t => gameObject.transform.localRotation = new Quaternion { eulerAngles = from + axis * add * t };
    });

    public static LTDescr delayedCall(float delayTime, Action callback) => delayedCall(null, delayTime, callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) =>
        Add(gameObject, delayTime, () => t => { }).setOnComplete(callback);
}

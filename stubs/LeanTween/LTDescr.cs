// Stand-in for LeanTween's LTDescr: one tween. It starts after its delay from where its target is
// then, ends on its goal (or, ping-ponged, back on its start) and then calls its onComplete.
using System;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time;
    internal Func<Action<float>> begin;
    internal Action onComplete;
    Action<float> apply;
    float delay;
    float passed;
    int pingPongs;

    internal bool Advance(float deltaTime)
    {
        passed += deltaTime;
        if (passed < delay) return false;
        apply ??= begin();
        float elapsed = passed - delay;
        float total = pingPongs > 0 ? time * 2 * pingPongs : time;
        if (elapsed >= total)
        {
            apply(pingPongs > 0 ? 0f : 1f);
            return true;
        }
        float phase = elapsed / time % 2f;
        apply(phase <= 1f ? phase : 2f - phase);
        return false;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setLoopPingPong(int loops)
    {
        pingPongs = loops;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setEaseInOutBounce() => this;
    public LTDescr setEaseOutBounce() => this;
    public LTDescr setEaseInSine() => this;
    public LTDescr setEaseOutSine() => this;
    public LTDescr setEaseInOutSine() => this;
}

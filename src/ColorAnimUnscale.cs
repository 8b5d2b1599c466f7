/*
 * Extension coroutine that plays an Animation clip either normally or, when the time scale is to
 * be ignored, by stepping the clip by hand from real time each frame and sampling it. In the
 * hand-stepped mode, onComplete is called once a non-looping clip has run its full length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ColorAnimUnscale
{
    public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
    {
        if (useTimeScale == false)
        {
            // Setup
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _progressTime = 0F;
            float _timeAtLastFrame = 0F;
            float _timeAtCurrentFrame = 0F;
            float _deltaTime = 0f;

            animation.Play(clipName);
            // Time.realtimeSinceStartup is unaffected by Time.timeScale, so the clip keeps moving
            // while the game is paused or slowed.
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                _deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += _deltaTime;
                // Example: a 0.5 s clip after 0.1 s of real time gets normalizedTime 0.2.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        // A looping clip restarts from zero and never leaves the loop, so
                        // onComplete is not called for it.
                        _progressTime = 0.0f;
                    }
                }

                yield return new WaitForEndOfFrame();
            }
            yield return null;
            onComplete?.Invoke();
        }
        else
            animation.Play(clipName);
    }
}

/*
 * Bobs an icon up and down along local y with a sine wave, and plays a short press bounce that
 * pauses the bobbing. PlayPressAnimation turns floating off and starts a named ping-pong iTween
 * move. A coroutine then stops that tween by name after 0.3 s and turns floating back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Tortavel.Kubiko.UserInterface.Home.Elements
{
    public class UIVoxelIcon : MonoBehaviour
    {
        const string pressAnimation = "pressAnimation";
        const float pressAnimationDuration = 0.3f;
        const float floatingSpeed = 2f;

        #region TWEAKABLE PARAMETERS
        [SerializeField]
        private bool _floating = true;
        [SerializeField]
        private float _floatingDistance = 0.4f;
        #endregion

        #region PRIVATE PARAMETERS
        private Transform _transform;
        private float _floatingCounter;
        #endregion

        private void Start()
        {
            _transform = transform;
        }

        private void Update()
        {
            if (_floating)
            {
                // The counter advances 2 radians per second, so one full bob takes about 3.14 s. y
                // swings within ±_floatingDistance and overwrites any other y offset on the
                // transform.
                _floatingCounter += floatingSpeed * Time.deltaTime;
                float floatCoef = Mathf.Sin(_floatingCounter);
                Vector3 pos = _transform.localPosition;
                pos.y = floatCoef * _floatingDistance;
                _transform.localPosition = pos;
            }
        }

        public void PlayPressAnimation()
        {
            _floating = false;

            // Moves 0.6 units down over 0.15 s and ping-pongs back, so the 0.3 s stop delay covers
            // one down-and-up cycle.
            iTween.MoveBy(gameObject, iTween.Hash("name", pressAnimation, "amount", Vector3.down * 0.6f, "time", 0.15f, "looptype", iTween.LoopType.pingPong, "islocal", true, "easetype", iTween.EaseType.linear));
            StartCoroutine(StopPressAnimation(pressAnimationDuration));
        }

        IEnumerator StopPressAnimation(float delay)
        {
            yield return new WaitForSeconds(delay);
            iTween.StopByName(gameObject, pressAnimation);
            // The counter did not advance while paused, so bobbing resumes from the phase where it
            // stopped.
            _floating = true;
        }
    }
}

/*
 * Spawns count crystal sprites, one every _interval seconds. Each tweens from the given point to
 * the coins target, both taken as offsets from this manager's position. After the last spawn it
 * waits one flight time, destroys the crystals, adds value coins through GUIController and calls
 * done. With count 5, five spawns 0.04 s apart take 0.2 s, plus 0.8 s of flight, so coins arrive
 * after about 1 s. With count 0 only the flight wait happens.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Кристаллы награды летят к лейблу монет, потом монеты прибавляются
    /// </summary>
    public class CrystallManager : MonoSingleton<CrystallManager>
    {
        [SerializeField] private Transform _target;
        [SerializeField] private string _crystallSpriteName = "crystall";
        [SerializeField] private float _flightDuration = 0.8f;
        [SerializeField] private float _interval = 0.04f;

        public void CreateCrystalls(Action done, int value, Vector3 from, int count)
        {
            StartCoroutine(FlyCrystalls(done, value, from, count));
        }

        private IEnumerator FlyCrystalls(Action done, int value, Vector3 from, int count)
        {
            GameObject[] crystalls = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                crystalls[i] = new GameObject("Crystall");
                crystalls[i].transform.parent = transform;
                crystalls[i].AddComponent<UISprite>().spriteName = _crystallSpriteName;

                TweenPosition tween = crystalls[i].AddComponent<TweenPosition>();
                tween.from = from - transform.position;
                tween.to = _target.position - transform.position;
                tween.duration = _flightDuration;
                tween.ResetToBeginning();
                tween.PlayForward();

                yield return new WaitForSeconds(_interval);
            }
            yield return new WaitForSeconds(_flightDuration);

            foreach (GameObject crystall in crystalls)
                Destroy(crystall);
            GUIController.Instance.AddCoin(value);
            done();
        }
    }
}

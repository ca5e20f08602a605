/*
 * Shows floating coin and headshot popups drawn from pools of inactive instances parented to this
 * manager. Each show takes a pooled instance or creates a new one, then animates it with DOTween.
 * The popup goes back to the pool half a second after its tween ends, or when a scene unloads if
 * that happens first.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UniArmy
{
    public class PopupsManager : Manager
    {
        [SerializeField]
        private GameObject CoinsPopup;

        [SerializeField]
        private GameObject HeadshotPopup;

        private static Stack<GameObject> coinsStack = new Stack<GameObject>();
        private static Stack<GameObject> headshotStack = new Stack<GameObject>();

        private static PopupsManager _this;

        public override void Init()
        {
            base.Init();
            _this = this;
            // Pre-creates 50 coin and 10 headshot popups as inactive children.
            for (int i = 0; i < 50; i++)
            {
                var o = GameObject.Instantiate(CoinsPopup, _this.transform);
                coinsStack.Push(o);
                o.SetActive(false);
            }
            for (int i = 0; i < 10; i++)
            {
                var o = GameObject.Instantiate(HeadshotPopup, _this.transform);
                headshotStack.Push(o);
                o.SetActive(false);
            }
            OnInitComplete();
        }

        public static void ShowHeadshotPopup(Vector3 position)
        {
            var headshot = GetPopup(headshotStack);
            if (headshot == null)
            {
                headshot = GameObject.Instantiate(_this.HeadshotPopup, _this.transform);
            }
            headshot.transform.position = position;
            headshot.transform.localScale = Vector3.one * 0.3f;
            // Grows from 0.3 to full scale over 0.7 s with an overshoot, then waits 0.5 s before
            // returning to the pool.
            headshot.transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                _this.Invoke(0.5f, () => ReturnPopup(headshot, headshotStack));
            });
            // The handler removes itself when it runs and kills the tween, so the popup is
            // returned even if its animation had not finished.
            UnityAction<Scene> unloaded = null;
            unloaded = (a) =>
            {
                SceneManager.sceneUnloaded -= unloaded;
                headshot.transform.DOKill();
                ReturnPopup(headshot, headshotStack);
            };
            SceneManager.sceneUnloaded += unloaded;
        }

        public static void ShowCoinsPopup(int value, Vector3 position)
        {
            // A zero value shows nothing; otherwise the text reads, for example, "+5" on the
            // Foreground sorting layer.
            if (value == 0) return;
            var coinsPopup = GetPopup(coinsStack);
            if (coinsPopup == null)
            {
                coinsPopup = GameObject.Instantiate(_this.CoinsPopup, _this.transform);
            }
            var text = coinsPopup.GetComponentInChildren<TextMesh>();
            text.text = "+" + value;
            text.GetComponent<Renderer>().sortingLayerName = "Foreground";
            coinsPopup.transform.position = position;
            // SetRelative turns the move into an upward offset of 0.5 to 1 units from the current
            // local height.
            coinsPopup.transform.DOLocalMoveY(Random.Range(0.5f, 1f), 1f).SetEase(Ease.OutBounce).SetRelative().OnComplete(() =>
            {
                _this.Invoke(0.5f, () => ReturnPopup(coinsPopup, coinsStack));
            });
            UnityAction<Scene> unloaded = null;
            unloaded = (a) =>
            {
                SceneManager.sceneUnloaded -= unloaded;
                coinsPopup.transform.DOKill();
                ReturnPopup(coinsPopup, coinsStack);
            };
            SceneManager.sceneUnloaded += unloaded;
        }

        /// <summary>
        /// Hands out a popup only while more than one remains and otherwise returns null, so the
        /// caller instantiates one that later joins the pool as well.
        /// </summary>
        private static GameObject GetPopup(Stack<GameObject> stack)
        {
            GameObject popup;
            if (stack.Count > 1)
            {
                popup = stack.Pop();
            }
            else
            {
                return null;
            }
            popup.SetActive(true);
            popup.transform.SetParent(null);
            return popup;
        }

        /// <summary>
        /// The Contains check stops the delayed return and the scene-unload return from pushing the
        /// same popup twice.
        /// </summary>
        private static void ReturnPopup(GameObject popup, Stack<GameObject> stack)
        {
            if (stack.Contains(popup)) return;
            popup.transform.SetParent(_this.transform);
            stack.Push(popup);
            popup.SetActive(false);
        }
    }
}

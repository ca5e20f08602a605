/*
 * Keeps a single persistent holder and initializes its child Manager components one after another,
 * raising static events when loading starts, after each step but the last, and at the end.
 */
using UnityEngine;
using System;

namespace UniArmy
{
    public class ManagersHolderSingleton : MonoBehaviour
    {
        public static event Action<int> OnLoadStart;
        public static event Action<int> OnItemLoaded;
        public static event Action OnLoadEnd;
        private static ManagersHolderSingleton _instance;
        public static bool SteppedLoad;
        private Manager[] _managers;

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
                _managers = GetComponentsInChildren<Manager>();
                if (_managers.Length == 0)
                {
                    // With no managers, no load event is raised at all, OnLoadEnd included.
                    return;
                }
                if (OnLoadStart != null) OnLoadStart(_managers.Length);
                StepByStep();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Wires each manager's completion to the next one's Init before starting manager 0,
        /// because a manager can complete inside its own Init. With three managers: 0 completes,
        /// OnItemLoaded(0), Init 1; 1 completes, OnItemLoaded(1), Init 2; 2 completes, OnLoadEnd.
        /// </summary>
        private void StepByStep()
        {
            for (int i = 0; i < _managers.Length - 1; i++)
            {
                // Copies i so each handler keeps its own index rather than the shared loop
                // variable.
                int index = i;
                _managers[index].onInitComplete += () =>
                {
                    if (OnItemLoaded != null) OnItemLoaded(index);
                    if (SteppedLoad)
                        this.InvokeNextFrame(() => { _managers[index + 1].Init(); });
                    else
                        _managers[index + 1].Init();
                };
            }
            _managers[_managers.Length - 1].onInitComplete += () =>
            {
                if (OnLoadEnd != null) OnLoadEnd();
            };
            _managers[0].Init();
        }
    }
}

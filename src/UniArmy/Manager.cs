/*
 * Base manager: subclasses override Init and must call OnInitComplete when finished, which starts
 * the next manager.
 */
namespace UniArmy
{
    using UnityEngine;
    using System;

    public class Manager : MonoBehaviour
    {
        public event Action onInitComplete;

        public virtual void Init()
        {
        }

        protected void OnInitComplete()
        {
            if (onInitComplete != null) onInitComplete();
        }
    }
}

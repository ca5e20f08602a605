/*
 * A manager with no setup that reports completion right away.
 */
using UnityEngine;

namespace UniArmy
{
    public class MultiplayerManager : Manager
    {
        public override void Init()
        {
            base.Init();
            OnInitComplete();
        }
    }
}

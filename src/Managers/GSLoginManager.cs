/*
 * During Init, sets the gsfstlgn key to 1 in Storage if the key does not exist yet, so its
 * presence marks that Init has run at least once.
 */
using DataBase;
using Popups;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;
using UniArmy;

namespace Managers
{
    public class GSLoginManager : Manager
    {
        public override void Init()
        {
            base.Init();

            if (!Storage.HasKey("gsfstlgn"))
                Storage.SetInt("gsfstlgn", 1);

            OnInitComplete();
        }
    }
}

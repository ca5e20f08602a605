/*
 * A manager with no setup that finishes its chain step at once.
 */
namespace UniArmy
{
    public class QuestsManager : Manager
    {
        public override void Init()
        {
            base.Init();
            OnInitComplete();
        }
    }
}

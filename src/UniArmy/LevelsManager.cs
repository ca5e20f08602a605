/*
 * A manager with no setup that completes its chain step at once.
 */
namespace UniArmy
{
    public class LevelsManager : Manager
    {
        public override void Init()
        {
            base.Init();
            OnInitComplete();
        }
    }
}

namespace UniArmy
{
    public class QuestsManager : Manager
    {

    }
}

namespace UniArmy
{
    public class LevelsManager : Manager
    {

    }
}

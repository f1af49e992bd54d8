/*
 * Two team identifiers: Team1 is 0 and Team2 is 1.
 */
namespace Assets.Scripts.Enumerations
{
    public enum PlayersTeam
    {
        Team1,
        Team2
    }
}

/*
 * Sixteen game categories numbered 0 to 15 in declared order, with Other as 0.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum GameType
    {
        Other, ActionAdventure, Shooter, Platformer, Fighting, Educational, PuzzleTrivia, Strategysimulation,
        CardBoard, Classics, Avatar, RolePlaying, RacingFlying, SportsRecreation, Family, Music
    }
}

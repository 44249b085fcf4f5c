/*
 * Billboard kinds; None is -1, so the listed kinds count from 0 to 2.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum AdBillboardType
    {
        None = -1, Activities, RecommendGame, StaticRes
    }
}

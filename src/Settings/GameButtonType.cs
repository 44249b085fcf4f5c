/*
 * Seventeen button kinds numbered from 0 in declared order; None sits at 12, not first.
 */
namespace PribeLor.SmartTvLobby.Settings
{
    public enum GameButtonType
    {
        Trial, Start, Remove, Download, MonthlyRent, Deadline, Rated, Pinned, CancelPinned,
        DownLoading, NeedUpdate, NeedUpdateModule, None, Recharge, RechargeRecord, SwitchAccount,
        ToConnect
    }
}

namespace PribeLor.SmartTvLobby.Settings
{
    /// <summary>
    /// Eighteen view layers from None at 0 to Exit at 17, in declared order.
    /// </summary>
    public enum ViewLayer
	{
		None, Logo, Welcome, Lobby, GameList, GameOverview, Rated, Ads, Activities, MonthlyRent, Recharge,
		PurchaseRecord, SwitchAccount, Connect, CustomerInformation, AboutPribelor, Home, Exit
	}
}

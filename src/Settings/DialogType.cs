namespace PribeLor.SmartTvLobby.Settings
{
    /// <summary>
    /// Chooses which buttons a dialog shows.
    /// </summary>
    public enum DialogType
	{
		/// <summary>
		/// 只有 OK 按鈕的對話窗
		/// </summary>
		Alert,
		/// <summary>
		/// 有 OK / No 按鈕的對話窗
		/// </summary>
		Confirm
	}
}

namespace PribeLor.SmartTvLobby.Settings
{
    public enum ScanRemindType
    {
        /// <summary>
        /// How the QR code screen reminds the user to scan, passed to the activity as an int.
        /// </summary>
        Text
    }
}

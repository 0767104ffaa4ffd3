namespace CPS_NoneDisplay.Data
{
    /// <summary>
    /// Text fields start empty, the state that reading gives a channel the file omits.
    /// </summary>
    internal class DataChannelInfo
    {
        public string ChannelID = "";
        public string RxFreq = "";
        public string TxFreq = "";
        public string RxCtsDcs = "";
        public string TxCtsDcs = "";
        public int PowerMode;
        public int BandWide;
        public int ScanAdd;
        public int BusyLock;
    }
}

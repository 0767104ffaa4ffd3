namespace CPS_NoneDisplay.Data
{
    /// <summary>
    /// The whole configuration of one radio: its info, its 16 channels and its system settings.
    /// </summary>
    internal class DataApplication
    {
        public DataRadioInfo dataRadioInfo;
        public DataChannelInfo[] dataChannelInfor;
        public DataSystemInfo dataSysInfor;

        public DataApplication()
        {
            this.dataRadioInfo = new DataRadioInfo();
            this.dataChannelInfor = new DataChannelInfo[16];
            for (int i = 0; i < this.dataChannelInfor.Length; i++)
            {
                this.dataChannelInfor[i] = new DataChannelInfo();
                this.dataChannelInfor[i].ChannelID = (i + 1).ToString();
            }
            this.dataSysInfor = new DataSystemInfo();
        }
    }
}

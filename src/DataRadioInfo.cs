namespace CPS_NoneDisplay.Data
{
    /// <summary>
    /// Trailing NUL padding in the text fields does not survive a save and read.
    /// </summary>
    internal class DataRadioInfo
    {
        public int Model;
        public string SerialNumber = "";
        public string SoftwareVersion = "";
        public int FrequencyBand;
        public string Embeddedinformation = "";
        public int JmpFreq;
    }
}

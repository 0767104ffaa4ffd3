namespace CPS_NoneDisplay.Data
{
    /// <summary>
    /// ProgramPwd and OptPwd also lose trailing NUL padding across a save and read.
    /// </summary>
    internal class DataSystemInfo
    {
        public int Sql;
        public int ToT;
        public string ProgramPwd = "";
        public string OptPwd = "";
        public int THT;
        public int Tail;
        public int Beep;
        public int WFTRD;
        /// <summary>
        /// The six PF values are read in order from attributes a to f of the key element.
        /// </summary>
        public int PF1Short;
        public int PF1Long;
        public int PF2Short;
        public int PF2Long;
        public int PF3Short;
        public int PF3Long;
        /// <summary>
        /// 32 codes kept as text in pairs. Reading fills them in order: c0 goes to 1_1, c1 to 1_2,
        /// c16 to 9_1 and c31 to 16_2.
        /// </summary>
        public string Frequency_measuring_code_1_1 = "", Frequency_measuring_code_1_2 = "";
        public string Frequency_measuring_code_2_1 = "", Frequency_measuring_code_2_2 = "";
        public string Frequency_measuring_code_3_1 = "", Frequency_measuring_code_3_2 = "";
        public string Frequency_measuring_code_4_1 = "", Frequency_measuring_code_4_2 = "";
        public string Frequency_measuring_code_5_1 = "", Frequency_measuring_code_5_2 = "";
        public string Frequency_measuring_code_6_1 = "", Frequency_measuring_code_6_2 = "";
        public string Frequency_measuring_code_7_1 = "", Frequency_measuring_code_7_2 = "";
        public string Frequency_measuring_code_8_1 = "", Frequency_measuring_code_8_2 = "";
        public string Frequency_measuring_code_9_1 = "", Frequency_measuring_code_9_2 = "";
        public string Frequency_measuring_code_10_1 = "", Frequency_measuring_code_10_2 = "";
        public string Frequency_measuring_code_11_1 = "", Frequency_measuring_code_11_2 = "";
        public string Frequency_measuring_code_12_1 = "", Frequency_measuring_code_12_2 = "";
        public string Frequency_measuring_code_13_1 = "", Frequency_measuring_code_13_2 = "";
        public string Frequency_measuring_code_14_1 = "", Frequency_measuring_code_14_2 = "";
        public string Frequency_measuring_code_15_1 = "", Frequency_measuring_code_15_2 = "";
        public string Frequency_measuring_code_16_1 = "", Frequency_measuring_code_16_2 = "";
    }
}

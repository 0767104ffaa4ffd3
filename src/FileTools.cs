/*
 * Saves a radio's settings, held in a DataApplication, as indented XML and loads them back. save
 * writes one root element holding a radio-info element, a channel list and a system-settings
 * element, taking element and attribute names from the arrays at the bottom of the class. read
 * visits every node of a file, matches elements by literal name and reads their attributes by
 * position, so the order in which the save helpers write attributes is the order read expects.
 * read first fills a scratch DataApplication and copies it into the caller's object only when the
 * root element was seen and nothing threw.
 */
namespace CPS_NoneDisplay.Data
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Windows.Forms;

    /// <summary>
    /// Its only state is the read-only name tables, so one instance can serve any number of save
    /// and read calls.
    /// </summary>
    internal class FileTools
    {
        /// <summary>
        /// Returns true only when all three sections are written without an exception; a failure
        /// part way can leave a partial document in the stream. The caller owns the stream, since
        /// XmlWriterSettings leaves CloseOutput false by default and Close below does not close it.
        /// </summary>
        public bool save(Stream stream, DataApplication dat)
        {
            bool flag = false;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Each attribute goes on its own line, which keeps the long attribute lists readable
            // in the saved file.
            settings.NewLineOnAttributes = true;
            XmlWriter writer = XmlWriter.Create(stream, settings);
            try
            {
                writer.WriteStartDocument();
                // The root element is never ended explicitly; Close below writes the end tags of
                // any elements still open.
                writer.WriteStartElement(theNameOfCompany);
                // The section order matters only for how the file reads, because read finds each
                // element by its name wherever it appears.
                this.saveRadioInfo(writer, dat.dataRadioInfo);
                this.saveChannelInfo(writer, dat.dataChannelInfor);
                this.saveSystemInfo(writer, dat.dataSysInfor);
                flag = true;
            }
            catch
            {
                flag = false;
            }
            // Close runs on both the success and the failure path, flushing whatever was written
            // so far to the stream.
            writer.Close();
            return flag;
        }

        /// <summary>
        /// Writes one child element per array slot inside a list wrapper, and an empty array gives
        /// an empty wrapper. Attribute order is the contract read depends on: position 0 is
        /// ChannelID through position 8 BusyLock, so inserting or reordering an attribute here
        /// shifts every later value on load.
        /// </summary>
        private void saveChannelInfo(XmlWriter xWri, DataChannelInfo[] dat)
        {
            // This wrapper name is not in nodeOfChannel and read never matches it; only the
            // per-channel elements inside are loaded.
            xWri.WriteStartElement("信道参数列表");
            for (int i = 0; i < dat.Length; i++)
            {
                // Each channel element has attributes only, so the writer closes it as an empty
                // element and read sees a single node for it.
                xWri.WriteStartElement(this.nodeOfChannel[0]);
                xWri.WriteAttributeString(this.nodeOfChannel[1], dat[i].ChannelID);
                xWri.WriteAttributeString(this.nodeOfChannel[2], dat[i].RxFreq);
                xWri.WriteAttributeString(this.nodeOfChannel[3], dat[i].TxFreq);
                xWri.WriteAttributeString(this.nodeOfChannel[4], dat[i].RxCtsDcs.ToString());
                xWri.WriteAttributeString(this.nodeOfChannel[5], dat[i].TxCtsDcs.ToString());
                xWri.WriteAttributeString(this.nodeOfChannel[6], dat[i].PowerMode.ToString());
                xWri.WriteAttributeString(this.nodeOfChannel[7], dat[i].BandWide.ToString());
                xWri.WriteAttributeString(this.nodeOfChannel[8], dat[i].ScanAdd.ToString());
                xWri.WriteAttributeString(this.nodeOfChannel[9], dat[i].BusyLock.ToString());
                xWri.WriteEndElement();
            }
            xWri.WriteEndElement();
        }

        /// <summary>
        /// Writes one element whose six attributes read takes back by positions 0 to 5, Model first
        /// and JmpFreq last.
        /// </summary>
        private void saveRadioInfo(XmlWriter xWri, DataRadioInfo dat)
        {
            xWri.WriteStartElement(this.nodeRadioInfo[0]);
            xWri.WriteAttributeString(this.nodeRadioInfo[1], dat.Model.ToString());
            // new char[1] holds a single '\0', so TrimEnd strips trailing NUL padding, e.g.
            // "A123\0\0" becomes "A123"; NULs before other characters stay. A NUL left in the
            // string would make the writer throw under its default character checking, and save
            // would then return false.
            xWri.WriteAttributeString(this.nodeRadioInfo[2], dat.SerialNumber.TrimEnd(new char[1]));
            xWri.WriteAttributeString(this.nodeRadioInfo[3], dat.SoftwareVersion);
            xWri.WriteAttributeString(this.nodeRadioInfo[4], dat.FrequencyBand.ToString());
            // Trimmed the same way as the serial number for the same reason.
            xWri.WriteAttributeString(this.nodeRadioInfo[5], dat.Embeddedinformation.TrimEnd(new char[1]));
            xWri.WriteAttributeString(this.nodeRadioInfo[6], dat.JmpFreq.ToString());
            xWri.WriteEndElement();
        }

        /// <summary>
        /// Nests the system-parameter element in a wrapper, which is why two end elements follow,
        /// closing them inner first. Only the eight values below are written; the programmable-key
        /// and code fields that read can load are not part of a saved file, so after a round trip
        /// they hold the scratch object's starting values.
        /// </summary>
        private void saveSystemInfo(XmlWriter xWri, DataSystemInfo dat)
        {
            xWri.WriteStartElement("系统参数配置信息");
            // nodeOfSystemInfo[0] gives the element name at [0] and attribute names from [1]; the
            // value order Sql, ToT, ProgramPwd, OptPwd, THT, Tail, Beep, WFTRD matches read's
            // positions 0 to 7.
            xWri.WriteStartElement(this.nodeOfSystemInfo[0][0]);
            xWri.WriteAttributeString(this.nodeOfSystemInfo[0][1], dat.Sql.ToString());
            xWri.WriteAttributeString(this.nodeOfSystemInfo[0][2], dat.ToT.ToString());
            // Both password strings drop trailing NUL padding like the serial number does.
            xWri.WriteAttributeString(this.nodeOfSystemInfo[0][3], dat.ProgramPwd.TrimEnd(new char[1]));
            xWri.WriteAttributeString(this.nodeOfSystemInfo[0][4], dat.OptPwd.TrimEnd(new char[1]));
            xWri.WriteAttributeString(this.nodeOfSystemInfo[0][5], dat.THT.ToString());
            xWri.WriteAttributeString(this.nodeOfSystemInfo[0][6], dat.Tail.ToString());
            xWri.WriteAttributeString(this.nodeOfSystemInfo[0][7], dat.Beep.ToString());
            xWri.WriteAttributeString(this.nodeOfSystemInfo[0][8], dat.WFTRD.ToString());
            xWri.WriteEndElement();
            xWri.WriteEndElement();
        }

        /// <summary>
        /// Returns true and overwrites dat only when the root element was seen and every matched
        /// element parsed. Any exception returns false with dat unchanged, for example an
        /// unreadable path, malformed XML, a missing attribute position, a non-numeric value for
        /// int.Parse, or more channel elements than slots.
        /// </summary>
        public bool read(string path, DataApplication dat)
        {
            // Values land here first so that a failure part way through leaves the caller's object
            // untouched.
            DataApplication application = new DataApplication();
            XmlReader reader = null;
            try
            {
                // channelIndex is the next channel slot. It goes up once per channel element, so
                // channels fill slots in document order.
                int channelIndex = 0;
                bool rootFound = false;
                reader = XmlReader.Create(path);
                while (reader.Read())
                {
                    // The name is tested on every node, so an element is matched at any depth and
                    // whatever order the sections come in.
                    string name = reader.Name;
                    if (name != null)
                    {
                        // Seeing the root "AT" element anywhere sets rootFound. Without it, nothing
                        // is copied into dat and the method returns false.
                        if (!(name == theNameOfCompany))
                        {
                            if (name == "对讲机信息")
                            {
                                // Attributes are taken by position, not by name, so a file must
                                // list them in the order saveRadioInfo writes them; int.Parse
                                // throws on any non-numeric text and fails the load.
                                application.dataRadioInfo.Model = int.Parse(reader.GetAttribute(0));
                                application.dataRadioInfo.SerialNumber = reader.GetAttribute(1);
                                application.dataRadioInfo.SoftwareVersion = reader.GetAttribute(2);
                                application.dataRadioInfo.FrequencyBand = int.Parse(reader.GetAttribute(3));
                                application.dataRadioInfo.Embeddedinformation = reader.GetAttribute(4);
                                application.dataRadioInfo.JmpFreq = int.Parse(reader.GetAttribute(5));
                            }
                            else if (name == "信道数据")
                            {
                                // An index past the end of the array throws
                                // IndexOutOfRangeException, so a file with more channel elements
                                // than slots fails the whole load.
                                application.dataChannelInfor[channelIndex].ChannelID = reader.GetAttribute(0);
                                application.dataChannelInfor[channelIndex].RxFreq = reader.GetAttribute(1);
                                application.dataChannelInfor[channelIndex].TxFreq = reader.GetAttribute(2);
                                // Both tone values keep the raw attribute string, while the four
                                // fields after them go through int.Parse.
                                application.dataChannelInfor[channelIndex].RxCtsDcs = reader.GetAttribute(3);
                                application.dataChannelInfor[channelIndex].TxCtsDcs = reader.GetAttribute(4);
                                application.dataChannelInfor[channelIndex].PowerMode = int.Parse(reader.GetAttribute(5));
                                application.dataChannelInfor[channelIndex].BandWide = int.Parse(reader.GetAttribute(6));
                                application.dataChannelInfor[channelIndex].ScanAdd = int.Parse(reader.GetAttribute(7));
                                application.dataChannelInfor[channelIndex].BusyLock = int.Parse(reader.GetAttribute(8));
                                channelIndex++;
                            }
                            else if (name == "系统参数")
                            {
                                // Positions 0 to 7 follow the write order in saveSystemInfo; five
                                // of the eight are parsed as integers.
                                application.dataSysInfor.Sql = int.Parse(reader.GetAttribute(0));
                                application.dataSysInfor.ToT = int.Parse(reader.GetAttribute(1));
                                application.dataSysInfor.ProgramPwd = reader.GetAttribute(2);
                                application.dataSysInfor.OptPwd = reader.GetAttribute(3);
                                application.dataSysInfor.THT = int.Parse(reader.GetAttribute(4));
                                application.dataSysInfor.Tail = int.Parse(reader.GetAttribute(5));
                                application.dataSysInfor.Beep = int.Parse(reader.GetAttribute(6));
                                application.dataSysInfor.WFTRD = int.Parse(reader.GetAttribute(7));
                            }
                            else if (name == "可编程按键")
                            {
                                // save never writes this element or the code element below; when a
                                // file lacks them these fields keep the starting values of the new
                                // DataApplication, and those values are still copied into dat.
                                application.dataSysInfor.PF1Short = int.Parse(reader.GetAttribute(0));
                                application.dataSysInfor.PF1Long = int.Parse(reader.GetAttribute(1));
                                application.dataSysInfor.PF2Short = int.Parse(reader.GetAttribute(2));
                                application.dataSysInfor.PF2Long = int.Parse(reader.GetAttribute(3));
                                application.dataSysInfor.PF3Short = int.Parse(reader.GetAttribute(4));
                                application.dataSysInfor.PF3Long = int.Parse(reader.GetAttribute(5));
                            }
                            else if (name == "测频码数据")
                            {
                                // Thirty-two strings taken in pairs by positions 0 to 31; a file
                                // whose element carries fewer attributes throws and fails the
                                // load.
                                application.dataSysInfor.Frequency_measuring_code_1_1 = reader.GetAttribute(0);
                                application.dataSysInfor.Frequency_measuring_code_1_2 = reader.GetAttribute(1);
                                application.dataSysInfor.Frequency_measuring_code_2_1 = reader.GetAttribute(2);
                                application.dataSysInfor.Frequency_measuring_code_2_2 = reader.GetAttribute(3);
                                application.dataSysInfor.Frequency_measuring_code_3_1 = reader.GetAttribute(4);
                                application.dataSysInfor.Frequency_measuring_code_3_2 = reader.GetAttribute(5);
                                application.dataSysInfor.Frequency_measuring_code_4_1 = reader.GetAttribute(6);
                                application.dataSysInfor.Frequency_measuring_code_4_2 = reader.GetAttribute(7);
                                application.dataSysInfor.Frequency_measuring_code_5_1 = reader.GetAttribute(8);
                                application.dataSysInfor.Frequency_measuring_code_5_2 = reader.GetAttribute(9);
                                application.dataSysInfor.Frequency_measuring_code_6_1 = reader.GetAttribute(10);
                                application.dataSysInfor.Frequency_measuring_code_6_2 = reader.GetAttribute(11);
                                application.dataSysInfor.Frequency_measuring_code_7_1 = reader.GetAttribute(12);
                                application.dataSysInfor.Frequency_measuring_code_7_2 = reader.GetAttribute(13);
                                application.dataSysInfor.Frequency_measuring_code_8_1 = reader.GetAttribute(14);
                                application.dataSysInfor.Frequency_measuring_code_8_2 = reader.GetAttribute(15);
                                application.dataSysInfor.Frequency_measuring_code_9_1 = reader.GetAttribute(16);
                                application.dataSysInfor.Frequency_measuring_code_9_2 = reader.GetAttribute(17);
                                application.dataSysInfor.Frequency_measuring_code_10_1 = reader.GetAttribute(18);
                                application.dataSysInfor.Frequency_measuring_code_10_2 = reader.GetAttribute(19);
                                application.dataSysInfor.Frequency_measuring_code_11_1 = reader.GetAttribute(20);
                                application.dataSysInfor.Frequency_measuring_code_11_2 = reader.GetAttribute(21);
                                application.dataSysInfor.Frequency_measuring_code_12_1 = reader.GetAttribute(22);
                                application.dataSysInfor.Frequency_measuring_code_12_2 = reader.GetAttribute(23);
                                application.dataSysInfor.Frequency_measuring_code_13_1 = reader.GetAttribute(24);
                                application.dataSysInfor.Frequency_measuring_code_13_2 = reader.GetAttribute(25);
                                application.dataSysInfor.Frequency_measuring_code_14_1 = reader.GetAttribute(26);
                                application.dataSysInfor.Frequency_measuring_code_14_2 = reader.GetAttribute(27);
                                application.dataSysInfor.Frequency_measuring_code_15_1 = reader.GetAttribute(28);
                                application.dataSysInfor.Frequency_measuring_code_15_2 = reader.GetAttribute(29);
                                application.dataSysInfor.Frequency_measuring_code_16_1 = reader.GetAttribute(30);
                                application.dataSysInfor.Frequency_measuring_code_16_2 = reader.GetAttribute(31);
                            }
                        }
                        else
                        {
                            rootFound = true;
                        }
                    }
                }
                // An exception above skips this line; the catch closes the reader then.
                reader.Close();
                if (rootFound)
                {
                    // Copying field by field changes only the listed members of dat's existing
                    // objects and arrays; anything not listed in dat keeps its current value.
                    dat.dataRadioInfo.Model = application.dataRadioInfo.Model;
                    dat.dataRadioInfo.SerialNumber = application.dataRadioInfo.SerialNumber;
                    dat.dataRadioInfo.SoftwareVersion = application.dataRadioInfo.SoftwareVersion;
                    dat.dataRadioInfo.FrequencyBand = application.dataRadioInfo.FrequencyBand;
                    dat.dataRadioInfo.JmpFreq = application.dataRadioInfo.JmpFreq;
                    dat.dataRadioInfo.Embeddedinformation = application.dataRadioInfo.Embeddedinformation;
                    // The loop runs over dat's slot count and reads the same index from the
                    // scratch array, so that array needs at least as many slots; slots the file
                    // gave no channel element receive the scratch object's starting values.
                    for (int i = 0; i < dat.dataChannelInfor.Length; i++)
                    {
                        dat.dataChannelInfor[i].ChannelID = application.dataChannelInfor[i].ChannelID;
                        dat.dataChannelInfor[i].RxFreq = application.dataChannelInfor[i].RxFreq;
                        dat.dataChannelInfor[i].TxFreq = application.dataChannelInfor[i].TxFreq;
                        dat.dataChannelInfor[i].RxCtsDcs = application.dataChannelInfor[i].RxCtsDcs;
                        dat.dataChannelInfor[i].TxCtsDcs = application.dataChannelInfor[i].TxCtsDcs;
                        dat.dataChannelInfor[i].PowerMode = application.dataChannelInfor[i].PowerMode;
                        dat.dataChannelInfor[i].BandWide = application.dataChannelInfor[i].BandWide;
                        dat.dataChannelInfor[i].ScanAdd = application.dataChannelInfor[i].ScanAdd;
                        dat.dataChannelInfor[i].BusyLock = application.dataChannelInfor[i].BusyLock;
                    }
                    dat.dataSysInfor.Sql = application.dataSysInfor.Sql;
                    dat.dataSysInfor.ToT = application.dataSysInfor.ToT;
                    dat.dataSysInfor.ProgramPwd = application.dataSysInfor.ProgramPwd;
                    dat.dataSysInfor.OptPwd = application.dataSysInfor.OptPwd;
                    dat.dataSysInfor.Tail = application.dataSysInfor.Tail;
                    dat.dataSysInfor.Beep = application.dataSysInfor.Beep;
                    dat.dataSysInfor.THT = application.dataSysInfor.THT;
                    dat.dataSysInfor.WFTRD = application.dataSysInfor.WFTRD;
                    // These six values come from the programmable-key element and keep their
                    // starting values when it is missing.
                    dat.dataSysInfor.PF1Short = application.dataSysInfor.PF1Short;
                    dat.dataSysInfor.PF1Long = application.dataSysInfor.PF1Long;
                    dat.dataSysInfor.PF2Short = application.dataSysInfor.PF2Short;
                    dat.dataSysInfor.PF2Long = application.dataSysInfor.PF2Long;
                    dat.dataSysInfor.PF3Short = application.dataSysInfor.PF3Short;
                    dat.dataSysInfor.PF3Long = application.dataSysInfor.PF3Long;
                    dat.dataSysInfor.Frequency_measuring_code_1_1 = application.dataSysInfor.Frequency_measuring_code_1_1;
                    dat.dataSysInfor.Frequency_measuring_code_1_2 = application.dataSysInfor.Frequency_measuring_code_1_2;
                    dat.dataSysInfor.Frequency_measuring_code_2_1 = application.dataSysInfor.Frequency_measuring_code_2_1;
                    dat.dataSysInfor.Frequency_measuring_code_2_2 = application.dataSysInfor.Frequency_measuring_code_2_2;
                    dat.dataSysInfor.Frequency_measuring_code_3_1 = application.dataSysInfor.Frequency_measuring_code_3_1;
                    dat.dataSysInfor.Frequency_measuring_code_3_2 = application.dataSysInfor.Frequency_measuring_code_3_2;
                    dat.dataSysInfor.Frequency_measuring_code_4_1 = application.dataSysInfor.Frequency_measuring_code_4_1;
                    dat.dataSysInfor.Frequency_measuring_code_4_2 = application.dataSysInfor.Frequency_measuring_code_4_2;
                    dat.dataSysInfor.Frequency_measuring_code_5_1 = application.dataSysInfor.Frequency_measuring_code_5_1;
                    dat.dataSysInfor.Frequency_measuring_code_5_2 = application.dataSysInfor.Frequency_measuring_code_5_2;
                    dat.dataSysInfor.Frequency_measuring_code_6_1 = application.dataSysInfor.Frequency_measuring_code_6_1;
                    dat.dataSysInfor.Frequency_measuring_code_6_2 = application.dataSysInfor.Frequency_measuring_code_6_2;
                    dat.dataSysInfor.Frequency_measuring_code_7_1 = application.dataSysInfor.Frequency_measuring_code_7_1;
                    dat.dataSysInfor.Frequency_measuring_code_7_2 = application.dataSysInfor.Frequency_measuring_code_7_2;
                    dat.dataSysInfor.Frequency_measuring_code_8_1 = application.dataSysInfor.Frequency_measuring_code_8_1;
                    dat.dataSysInfor.Frequency_measuring_code_8_2 = application.dataSysInfor.Frequency_measuring_code_8_2;
                    dat.dataSysInfor.Frequency_measuring_code_9_1 = application.dataSysInfor.Frequency_measuring_code_9_1;
                    dat.dataSysInfor.Frequency_measuring_code_9_2 = application.dataSysInfor.Frequency_measuring_code_9_2;
                    dat.dataSysInfor.Frequency_measuring_code_10_1 = application.dataSysInfor.Frequency_measuring_code_10_1;
                    dat.dataSysInfor.Frequency_measuring_code_10_2 = application.dataSysInfor.Frequency_measuring_code_10_2;
                    dat.dataSysInfor.Frequency_measuring_code_11_1 = application.dataSysInfor.Frequency_measuring_code_11_1;
                    dat.dataSysInfor.Frequency_measuring_code_11_2 = application.dataSysInfor.Frequency_measuring_code_11_2;
                    dat.dataSysInfor.Frequency_measuring_code_12_1 = application.dataSysInfor.Frequency_measuring_code_12_1;
                    dat.dataSysInfor.Frequency_measuring_code_12_2 = application.dataSysInfor.Frequency_measuring_code_12_2;
                    dat.dataSysInfor.Frequency_measuring_code_13_1 = application.dataSysInfor.Frequency_measuring_code_13_1;
                    dat.dataSysInfor.Frequency_measuring_code_13_2 = application.dataSysInfor.Frequency_measuring_code_13_2;
                    dat.dataSysInfor.Frequency_measuring_code_14_1 = application.dataSysInfor.Frequency_measuring_code_14_1;
                    dat.dataSysInfor.Frequency_measuring_code_14_2 = application.dataSysInfor.Frequency_measuring_code_14_2;
                    dat.dataSysInfor.Frequency_measuring_code_15_1 = application.dataSysInfor.Frequency_measuring_code_15_1;
                    dat.dataSysInfor.Frequency_measuring_code_15_2 = application.dataSysInfor.Frequency_measuring_code_15_2;
                    dat.dataSysInfor.Frequency_measuring_code_16_1 = application.dataSysInfor.Frequency_measuring_code_16_1;
                    dat.dataSysInfor.Frequency_measuring_code_16_2 = application.dataSysInfor.Frequency_measuring_code_16_2;
                }
                return rootFound;
            }
            catch
            {
                // reader is still null when XmlReader.Create itself threw, for example on a bad
                // path, hence the check before closing.
                if (reader != null)
                {
                    reader.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Index 0 is the element name and 1 to 6 are attribute names in write order. read matches
        /// the literal element name, so renaming index 0 would stop files saved with the old name
        /// from loading.
        /// </summary>
        private string[] nodeRadioInfo = new string[] { "对讲机信息", "型号", "序列号", "版本号", "频率范围", "嵌入信息", "跳频模式" };
        /// <summary>
        /// Index 0 names each channel element and 1 to 9 name its attributes in the order read
        /// takes them by position; read compares against the same literal element name.
        /// </summary>
        private string[] nodeOfChannel = new string[] { "信道数据", "信道号", "接收频率", "发射频率", "亚音解码", "亚音编码", "发射功率", "宽窄带", "扫描添加", "繁忙锁定" };
        /// <summary>
        /// A jagged array with one row: [0][0] is the element name and [0][1] to [0][8] name the
        /// eight attributes saveSystemInfo writes.
        /// </summary>
        private string[][] nodeOfSystemInfo = new string[][] { new string[] { "系统参数", "静噪等级", "发射超时", "发射保持时间", "守候恢复延迟时间", "尾音消除", "提示音", "新编程密码", "编程密码" } };
        /// <summary>
        /// Name of the root element save writes; read requires an element of this name before it
        /// copies anything into dat.
        /// </summary>
        private const string theNameOfCompany = "AT";
    }
}

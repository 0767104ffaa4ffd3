namespace CPS_NoneDisplay.Tests
{
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using CPS_NoneDisplay.Data;
    using Xunit;

    public class FileToolsTests
    {
        /// <summary>
        /// A minimal radio-info element. The first refused case replaces a with 'x' to make it
        /// invalid.
        /// </summary>
        private const string RadioInfo = "<对讲机信息 a='2' b='SN' c='V1' d='1' e='EI' f='0' />";
        /// <summary>
        /// Attributes a to f carry 1 to 6, which read places in PF1Short through PF3Long.
        /// </summary>
        private const string Keys = "<可编程按键 a='1' b='2' c='3' d='4' e='5' f='6' />";

        private static string WriteTemp(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text, Encoding.UTF8);
            return path;
        }

        /// <summary>
        /// Channel i gets a=i+1, and b and c get '4' followed by that number, so the second channel
        /// has b='42'.
        /// </summary>
        private static string Channels(int count)
        {
            StringBuilder builder = new StringBuilder("<信道参数列表>");
            for (int i = 0; i < count; i++)
            {
                builder.AppendFormat("<信道数据 a='{0}' b='4{0}' c='4{0}' d='' e='' f='1' g='1' h='1' i='1' />", i + 1);
            }
            return builder.Append("</信道参数列表>").ToString();
        }

        /// <summary>
        /// Serialises to memory and fails the test if save reports failure. The bytes serve as a
        /// snapshot of every value.
        /// </summary>
        private static byte[] Save(DataApplication dat)
        {
            MemoryStream stream = new MemoryStream();
            Assert.True(new FileTools().save(stream, dat));
            return stream.ToArray();
        }

        /// <summary>
        /// Compares public fields by reflection, so a field added to a data class is checked
        /// without editing the test.
        /// </summary>
        private static void AssertSameFields(object expected, object actual)
        {
            foreach (FieldInfo field in expected.GetType().GetFields())
            {
                Assert.Equal(field.GetValue(expected), field.GetValue(actual));
            }
        }

        /// <summary>
        /// Fills only channels 0 and 15, the first and last, and pads some strings with NUL to
        /// check they come back trimmed.
        /// </summary>
        private static DataApplication Sample()
        {
            DataApplication dat = new DataApplication();
            dat.dataRadioInfo.Model = 3;
            dat.dataRadioInfo.SerialNumber = "SN123\0\0";
            dat.dataRadioInfo.SoftwareVersion = "V2.1";
            dat.dataRadioInfo.FrequencyBand = 4;
            dat.dataRadioInfo.Embeddedinformation = "EMB\0";
            dat.dataRadioInfo.JmpFreq = 1;
            for (int i = 0; i < 2; i++)
            {
                DataChannelInfo channel = dat.dataChannelInfor[i * 15];
                channel.RxFreq = "40" + i + ".12500";
                channel.TxFreq = "41" + i + ".12500";
                channel.RxCtsDcs = "67." + i;
                channel.TxCtsDcs = "D02" + i + "N";
                channel.PowerMode = 1 + i;
                channel.BandWide = 2 + i;
                channel.ScanAdd = 3 + i;
                channel.BusyLock = 4 + i;
            }
            dat.dataSysInfor.Sql = 5;
            dat.dataSysInfor.ToT = 6;
            dat.dataSysInfor.ProgramPwd = "123\0\0\0";
            dat.dataSysInfor.OptPwd = "456\0";
            dat.dataSysInfor.THT = 7;
            dat.dataSysInfor.Tail = 8;
            dat.dataSysInfor.Beep = 9;
            dat.dataSysInfor.WFTRD = 10;
            return dat;
        }

        [Fact]
        public void SaveThenReadGivesEveryValueBackWithoutPadding()
        {
            string path = Path.GetTempFileName();
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                Assert.True(new FileTools().save(stream, Sample()));
            }
            // No zero byte in the file, so the NUL padding is never written.
            Assert.DoesNotContain((byte)0, File.ReadAllBytes(path));
            DataApplication dat = new DataApplication();

            Assert.True(new FileTools().read(path, dat));

            // The same sample with its padding removed, which is what reading gives back.
            DataApplication expected = Sample();
            expected.dataRadioInfo.SerialNumber = "SN123";
            expected.dataRadioInfo.Embeddedinformation = "EMB";
            expected.dataSysInfor.ProgramPwd = "123";
            expected.dataSysInfor.OptPwd = "456";
            AssertSameFields(expected.dataRadioInfo, dat.dataRadioInfo);
            AssertSameFields(expected.dataSysInfor, dat.dataSysInfor);
            for (int i = 0; i < expected.dataChannelInfor.Length; i++)
            {
                AssertSameFields(expected.dataChannelInfor[i], dat.dataChannelInfor[i]);
            }
        }

        [Fact]
        public void SaveWritesRootChannelsAndSystemContainer()
        {
            XmlDocument document = new XmlDocument();
            // Even default data saves all 16 channels, and the last one's number attribute reads
            // "16".
            document.Load(new MemoryStream(Save(new DataApplication())));

            Assert.Equal("AT", document.DocumentElement.Name);
            Assert.Equal(16, document.SelectNodes("/AT/信道参数列表/信道数据").Count);
            Assert.Equal("16", document.SelectSingleNode("/AT/信道参数列表/信道数据[16]/@信道号").Value);
            Assert.Equal(1, document.SelectNodes("/AT/系统参数配置信息/系统参数").Count);
        }

        /// <summary>
        /// Refused cases: a non-numeric model, 17 channels (one past the 16 slots), and a root
        /// other than AT.
        /// </summary>
        [Theory]
        [InlineData("<AT><对讲机信息 a='x' b='SN' c='V1' d='1' e='EI' f='0' /></AT>")]
        [InlineData("<AT>{channels17}</AT>")]
        [InlineData("<OTHER>" + RadioInfo + Keys + "</OTHER>")]
        public void ReadRefusesBadFileAndLeavesTargetUnchanged(string xml)
        {
            string path = WriteTemp(xml.Replace("{channels17}", Channels(17)));
            DataApplication dat = Sample();
            // Equal bytes after the failed read show that no field changed, not even ones read
            // before the error.
            byte[] before = Save(dat);

            Assert.False(new FileTools().read(path, dat));

            Assert.Equal(before, Save(dat));
            // In the third case Keys would set this to 1. Zero shows it was not applied.
            Assert.Equal(0, dat.dataSysInfor.PF1Short);
        }

        [Fact]
        public void ReadLoadsKeysAndCodesAndResetsChannelsTheFileLeavesOut()
        {
            StringBuilder codes = new StringBuilder("<测频码数据");
            // Codes c0 to c31 hold i+1 in hex, so c16 is '11' and must land in 9_1.
            for (int i = 0; i < 32; i++)
            {
                codes.AppendFormat(" c{0}='{1:X2}'", i, i + 1);
            }
            string path = WriteTemp("<AT>" + RadioInfo + Channels(2) + Keys + codes.Append(" /></AT>"));
            // Sample has channel 15 filled, so a file with two channels must clear it.
            DataApplication dat = Sample();

            Assert.True(new FileTools().read(path, dat));

            DataSystemInfo sys = dat.dataSysInfor;
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { sys.PF1Short, sys.PF1Long, sys.PF2Short, sys.PF2Long, sys.PF3Short, sys.PF3Long });
            Assert.Equal("01", sys.Frequency_measuring_code_1_1);
            Assert.Equal("02", sys.Frequency_measuring_code_1_2);
            Assert.Equal("11", sys.Frequency_measuring_code_9_1);
            Assert.Equal("20", sys.Frequency_measuring_code_16_2);
            // RxFreq comes from attribute b of the second channel.
            Assert.Equal("42", dat.dataChannelInfor[1].RxFreq);
            // Channel 16 is absent from the file: it returns to defaults but keeps its number.
            DataChannelInfo left = dat.dataChannelInfor[15];
            Assert.Equal("16", left.ChannelID);
            Assert.Equal("", left.RxFreq);
            Assert.Equal("", left.TxCtsDcs);
            Assert.Equal(0, left.PowerMode);
            Assert.Equal(0, left.BusyLock);
        }
    }
}

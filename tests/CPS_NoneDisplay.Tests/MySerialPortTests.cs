namespace CPS_NoneDisplay.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using CPS_NoneDisplay.Data;
    using Xunit;

    public class MySerialPortTests
    {
        [Fact]
        public void WriteByteSendsEachByteToTheRadioInOrder()
        {
            // A stubbed radio is needed. RADIO_PORT names its port, and RADIO_LOG names the file
            // it appends received bytes to.
            string port = Environment.GetEnvironmentVariable("RADIO_PORT");
            string log = Environment.GetEnvironmentVariable("RADIO_LOG");
            Assert.False(string.IsNullOrEmpty(port), "RADIO_PORT is not set: run the tests under stubs/radio/run");
            // Only bytes past the log's current length count, so earlier runs do not interfere.
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            // Includes 0x00 and 0xFF to cover both ends of the byte range.
            byte[] sent = new byte[] { 0x00, 0x5A, 0xFF, 0x01, 0x80 };

            MySerialPort serialPort = new MySerialPort();
            serialPort.PortName = port;
            serialPort.Open();
            foreach (byte dat in sent)
            {
                serialPort.WriteByte(dat);
            }
            serialPort.Close();

            byte[] received = new byte[0];
            // Polls up to 50 times at 100 ms, about five seconds, until every byte has arrived.
            for (int i = 0; i < 50 && received.Length < sent.Length; i++)
            {
                Thread.Sleep(100);
                received = File.ReadAllBytes(log).Skip((int)start).ToArray();
            }
            Assert.Equal(sent, received);
        }
    }
}

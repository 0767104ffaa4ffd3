/*
 * Adds a single-byte write to SerialPort by wrapping the byte in a one-element buffer.
 */
namespace CPS_NoneDisplay.Data
{
    using System.IO.Ports;

    internal class MySerialPort : SerialPort
    {
        public void WriteByte(byte dat)
        {
            byte[] buffer = new byte[] { dat };
            base.Write(buffer, 0, 1);
        }
    }
}

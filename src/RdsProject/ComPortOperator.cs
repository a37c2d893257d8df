/*
 * Wraps a SerialPort supplied by the caller and lets it be opened, closed and written to as text
 * or raw bytes. Once opened, any incoming data is read and printed to the console by the
 * DataReceived handler.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace RdsProject
{
    public class ComPortOperator
    {
         private SerialPort port;

        public ComPortOperator(SerialPort _port)
        {
            port = _port;
        }

        public void open()
        {
            port.Open();
            // The handler is attached only after Open succeeds, so a port that fails to open gets
            // no handler.
            port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
        }

        public void close()
        {
            port.Close();
        }

        //收到字符时
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises DataReceived on a secondary thread. ReadExisting drains whatever
            // is buffered at that moment, so one message may print in several pieces.
            Console.WriteLine(port.ReadExisting());
        }

        public void write(string context)
        {
            port.Write(context);
        }

        public void write(byte[] byteArray  )
        {
            // Sends the whole array, from offset 0 through its full length.
            port.Write(byteArray,0,byteArray.Length);
        }
    }
}

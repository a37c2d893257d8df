// Stand-in for the RF data module on the far end of RDS Tester's serial line (there is no
// module here). It opens the module's end of the line unbuffered (Mono still holds up to 8
// bytes of a write, so each write is flushed), prints each frame it gets as hex and answers
// the protocol of CommandCodeMaker.cs and Setting.cs: 01..7F enters setting mode and
// FF FF FF 55 CC leaves it; in setting mode FF FF FF 55 AA BB FD answers the product
// information, FE the 31 parameter bytes, FF restores the factory parameters, and a 32-byte
// frame starting with FE changes the parameters; each answer ends with a lone 0x53.
// Outside setting mode what it gets is sent over the air, and each line typed on its standard
// input is received over the air and written to the program.
// A frame is what arrives before the line has been quiet for 50 ms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace RdsProject.Stubs
{
    public class RfModule
    {
        private const string productInfo = "RF-MODULE-STUB_1.0";
        private static readonly byte[] endSign = { 0x53 };

        private static FileStream line;
        private static List<byte> received = new List<byte>();
        private static DateTime lastReceived;
        private static bool isSettingMode = false;
        private static byte[] parameters = factoryParameters();

        public static void Main(string[] args)
        {
            line = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            new Thread(readLine) { IsBackground = true }.Start();
            new Thread(answerFrames) { IsBackground = true }.Start();

            string text;
            while ((text = Console.ReadLine()) != null)
            {
                Console.WriteLine("received over the air: " + text);
                write(Encoding.ASCII.GetBytes(text));
            }
            Thread.Sleep(Timeout.Infinite);
        }

        private static byte[] factoryParameters()
        {
            return CommandCodeMaker.makeSettingChangeCode(new Setting()).Skip(1).ToArray();
        }

        private static void readLine()
        {
            byte[] buffer = new byte[256];
            int count;
            while ((count = line.Read(buffer, 0, buffer.Length)) > 0)
                lock (received)
                {
                    received.AddRange(buffer.Take(count));
                    lastReceived = DateTime.Now;
                }
        }

        private static void answerFrames()
        {
            while (true)
            {
                Thread.Sleep(10);
                byte[] frame;
                lock (received)
                {
                    if (received.Count == 0 || DateTime.Now - lastReceived < TimeSpan.FromMilliseconds(50))
                        continue;
                    frame = received.ToArray();
                    received.Clear();
                }
                Console.WriteLine("frame: " + BitConverter.ToString(frame).Replace('-', ' '));
                answer(frame);
            }
        }

        private static void answer(byte[] frame)
        {
            if (frame.SequenceEqual(CommandCodeMaker.makeOpenSettingModeCode()))
            {
                isSettingMode = true;
                Console.WriteLine("setting mode on");
            }
            else if (frame.SequenceEqual(CommandCodeMaker.makeCloseSettingModeCode()))
            {
                isSettingMode = false;
                Console.WriteLine("setting mode off");
            }
            else if (!isSettingMode)
            {
                Console.WriteLine("sent over the air: " + Encoding.ASCII.GetString(frame));
            }
            else if (frame.SequenceEqual(CommandCodeMaker.makeProductInfoLoadingCode()))
            {
                writeWithEndSign(Encoding.ASCII.GetBytes(productInfo));
            }
            else if (frame.SequenceEqual(CommandCodeMaker.makeSettingLoadingCode()))
            {
                writeWithEndSign(parameters);
            }
            else if (frame.SequenceEqual(CommandCodeMaker.makeResetSettingCode()))
            {
                parameters = factoryParameters();
                write(endSign);
                Console.WriteLine("factory parameters restored");
            }
            else if (frame.Length == 32 && frame[0] == 0xFE)
            {
                parameters = frame.Skip(1).ToArray();
                write(endSign);
                Console.WriteLine("parameters changed");
            }
        }

        private static void writeWithEndSign(byte[] bytes)
        {
            write(bytes);
            Thread.Sleep(200);
            write(endSign);
        }

        private static void write(byte[] bytes)
        {
            lock (line)
            {
                line.Write(bytes, 0, bytes.Length);
                line.Flush();
            }
        }
    }
}

// Stand-in for the serial event thread of .NET Framework on Windows, which Mono lacks:
// Mono never raises SerialPort.DataReceived. This launcher runs RDS Tester through the
// program's own entry point and, on a background thread every few tens of milliseconds,
// raises DataReceived (Mono's internal SerialPort.OnDataReceived with SerialData.Chars)
// on each open SerialPort held by an open form that has bytes waiting, one call at a time.
using System;
using System.Collections;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace RdsProject.Stubs
{
    public class Launcher
    {
        private static MethodInfo onDataReceived = typeof(SerialPort).GetMethod("OnDataReceived",
            BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(SerialDataReceivedEventArgs) }, null);
        private static object[] charsArgs = { Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
            BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null) };

        [STAThread]
        public static void Main(string[] args)
        {
            Thread eventThread = new Thread(raiseLoop);
            eventThread.IsBackground = true;
            eventThread.Start();

            Assembly.LoadFrom(args[0]).EntryPoint.Invoke(null, new object[] { new string[0] });
        }

        private static void raiseLoop()
        {
            while (true)
            {
                Thread.Sleep(30);
                try
                {
                    raiseDataReceived();
                }
                catch (InvalidOperationException)
                {
                    //the port was closed while it was looked at
                }
            }
        }

        public static void raiseDataReceived()
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
                foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    SerialPort port = field.GetValue(form) as SerialPort;
                    if (port != null && port.IsOpen && port.BytesToRead > 0)
                        onDataReceived.Invoke(port, charsArgs);
                }
        }
    }
}

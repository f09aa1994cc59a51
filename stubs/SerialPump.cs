// Stand-in for the Windows serial driver's DataReceived event. Mono's SerialPort never raises
// DataReceived, and C_ComPort takes every reply in its handler. This launcher loads
// CSP_Monitor2.exe from the current folder, raises the event for C_ComPort's port whenever bytes
// are waiting, as the driver does, and runs the program's Main.
// Build: mcs -out:SerialPump.exe SerialPump.cs (stubs/run does it).
using System;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

static class SerialPump
{
    [STAThread]
    static void Main()
    {
        Assembly program = Assembly.LoadFrom("CSP_Monitor2.exe");
        FieldInfo portField = program.GetType("ComTest.C_ComPort").GetField("aSerialPort", BindingFlags.NonPublic | BindingFlags.Static);
        MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(SerialDataReceivedEventArgs) }, null);
        object[] received = { Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null) };
        Thread pump = new Thread(() =>
        {
            while (true)
            {
                try
                {
                    SerialPort port = (SerialPort)portField.GetValue(null);
                    if (port != null && port.IsOpen && port.BytesToRead > 0)
                    {
                        // The handler reads all that has come, so the next look finds the port empty.
                        raise.Invoke(port, received);
                    }
                }
                catch (Exception)
                {
                    // The port was closed while it was being looked at.
                }
                Thread.Sleep(20);
            }
        });
        pump.IsBackground = true;
        pump.Start();
        program.EntryPoint.Invoke(null, null);
    }
}

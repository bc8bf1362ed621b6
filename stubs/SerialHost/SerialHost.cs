// STAND-IN (not part of CysaZo): Mono never raises SerialPort.DataReceived, which Windows'
// serial driver does when bytes arrive. This launcher runs a program (CysaZo.exe) in its own
// application domain of this process and raises DataReceived for the SerialPort fields of the
// program's open forms while bytes wait on an open port. Nothing else.
//
// usage: mono SerialHost.exe path/to/CysaZo.exe [arguments of CysaZo]
// The program sees this launcher as its executable: when it starts that again with arguments
// only (CysaZo's StartAsAdmin does), the launcher runs the same program with them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SerialHost
{
    public static class Launcher
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string inherited = Environment.GetEnvironmentVariable("SERIALHOST_PROGRAM");
            bool named = args.Length > 0 && args[0].EndsWith(".exe", StringComparison.OrdinalIgnoreCase);
            if (!named && string.IsNullOrEmpty(inherited))
            {
                Console.Error.WriteLine("usage: SerialHost.exe PROGRAM.exe [ARGS...]");
                return 2;
            }
            string exe = Path.GetFullPath(named ? args[0] : inherited);
            string[] rest = new string[named ? args.Length - 1 : args.Length];
            Array.Copy(args, named ? 1 : 0, rest, 0, rest.Length);
            Environment.SetEnvironmentVariable("SERIALHOST_PROGRAM", exe);

            var setup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(exe),
                ConfigurationFile = exe + ".config"
            };
            AppDomain domain = AppDomain.CreateDomain(Path.GetFileNameWithoutExtension(exe), null, setup);
            var pump = (SerialEventPump)domain.CreateInstanceFromAndUnwrap(typeof(SerialEventPump).Assembly.Location, typeof(SerialEventPump).FullName);
            pump.Start();
            return domain.ExecuteAssembly(exe, rest);
        }
    }

    /// <summary>
    /// Polls the open forms of its application domain every 20 ms and raises DataReceived on the
    /// thread of the poll, one port after the other, as the driver's event thread does.
    /// </summary>
    public class SerialEventPump : MarshalByRefObject
    {
        private static readonly MethodInfo onDataReceived = typeof(SerialPort).GetMethod("OnDataReceived",
            BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
        private static readonly ConstructorInfo argsCtor = typeof(SerialDataReceivedEventArgs).GetConstructor(
            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(SerialData) }, null);

        public void Start()
        {
            new Thread(Run) { IsBackground = true, Name = "SerialEventPump" }.Start();
        }

        private static void Run()
        {
            while (true)
            {
                Thread.Sleep(20);
                foreach (SerialPort port in OpenPorts())
                {
                    try
                    {
                        if (port.IsOpen && port.BytesToRead > 0)
                        {
                            onDataReceived.Invoke(port, new[] { argsCtor.Invoke(new object[] { SerialData.Chars }) });
                        }
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("SerialHost: " + (e.InnerException ?? e).Message);
                    }
                }
            }
        }

        private static List<SerialPort> OpenPorts()
        {
            var ports = new List<SerialPort>();
            try
            {
                var forms = new List<Form>();
                foreach (Form f in Application.OpenForms)
                {
                    forms.Add(f);
                }
                foreach (Form f in forms)
                {
                    for (Type t = f.GetType(); t != null && t != typeof(Form); t = t.BaseType)
                    {
                        foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (fi.GetValue(f) is SerialPort sp && !ports.Contains(sp))
                            {
                                ports.Add(sp);
                            }
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // The list of forms changed while it was read: next round.
            }
            return ports;
        }
    }
}

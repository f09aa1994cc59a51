using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ComTest;
using EvteBex_BMS;
using EvteBex_BMS.SerialAssist;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CSP_Monitor2.Tests
{
    /// <summary>
    /// The BMS side of the line: a pseudo-terminal pair whose far end the program opens as its port.
    /// </summary>
    public sealed class Pty : IDisposable
    {
        [DllImport("libc")] static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termios, IntPtr size);
        [DllImport("libc")] static extern IntPtr ttyname(int fd);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] static extern int fcntl(int fd, int cmd, int arg);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern int close(int fd);

        readonly int master, slave;
        public readonly string Path;

        public Pty()
        {
            openpty(out master, out slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            byte[] termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
            fcntl(master, 4, 0x800); // F_SETFL, O_NONBLOCK
            Path = Marshal.PtrToStringAnsi(ttyname(slave));
        }

        public void Write(byte[] bytes)
        {
            write(master, bytes, (IntPtr)bytes.Length);
        }

        /// <summary>
        /// What the program has written, waiting up to ms for the first bytes.
        /// </summary>
        public byte[] Read(int ms = 1000)
        {
            List<byte> got = new List<byte>();
            byte[] buffer = new byte[4096];
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); ; Thread.Sleep(20))
            {
                int n = (int)read(master, buffer, (IntPtr)buffer.Length);
                if (n > 0) got.AddRange(buffer.Take(n));
                else if (got.Count > 0 || DateTime.Now > end) return got.ToArray();
            }
        }

        public void Dispose()
        {
            close(master);
            close(slave);
        }
    }

    /// <summary>
    /// Each test: a folder of its own holding the parameter files, the main screen, a line to it,
    /// the message boxes that the program shows closed and kept, and its file dialogs given
    /// DialogFile.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        protected readonly string Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bms-" + Guid.NewGuid().ToString("N"));
        protected readonly Pty Bms = new Pty();
        protected readonly List<string> Boxes = new List<string>();
        /// <summary>
        /// The file that an open or save dialog takes when it shows.
        /// </summary>
        protected string DialogFile;
        protected readonly MainScreen Main;
        readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };

        protected ProgramTest()
        {
            Directory.CreateDirectory(Folder);
            // Mono's file dialog starts in the last folder it used, which an earlier run deleted;
            // it then falls back to the desktop, and stops on a message box where that is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "dormera_*.xml"))
            {
                File.Copy(file, System.IO.Path.Combine(Folder, System.IO.Path.GetFileName(file)));
            }
            Environment.CurrentDirectory = Folder;
            MainScreen.mark = 0;
            MainScreen.cust_flag = false;
            GloableValue.readParamStartFlag = false;
            closer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Boxes.Add(Get<string>(box, "msgbox_text"));
                    box.Close();
                }
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
                {
                    FileDialog owner = Get<FileDialog>(dialog, "owner");
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).Text = DialogFile;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).PerformClick();
                }
            };
            closer.Start();
            Main = new MainScreen();
            Main.Show();
            // The tests take the poll's turns themselves.
            Get<System.Windows.Forms.Timer>(Main, "timer1").Enabled = false;
        }

        /// <summary>
        /// Opens the far end of the line from the main screen, with the model given.
        /// </summary>
        protected void OpenPort(string model)
        {
            Get<ComboBox>(Main, "comboBox1").Text = Bms.Path;
            Get<ComboBox>(Main, "comboBox2").Text = model;
            Click(Main, "button1_Click");
        }

        /// <summary>
        /// The bytes go on the line, then C_ComPort's receive handler runs as the event would.
        /// </summary>
        protected void Receive(byte[] bytes)
        {
            Bms.Write(bytes);
            typeof(C_ComPort).GetMethod("aSerialPort_DataReceived", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, null });
        }

        protected void Reply(byte cmd, string data)
        {
            Receive(BmsFrame.Build(cmd, data));
        }

        protected static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        protected static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        protected static void Click(object target, string handler)
        {
            Call(target, handler, null, EventArgs.Empty);
        }

        public void Dispose()
        {
            C_ComPort.CloseCom();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
            closer.Dispose();
            Bms.Dispose();
            Environment.CurrentDirectory = System.IO.Path.GetTempPath();
            Directory.Delete(Folder, true);
        }
    }
}

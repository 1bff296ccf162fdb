/*
 * Opens TestGalriNex's Form1 and works it only through its controls: each column picks a method of
 * the configured type in a combo box, takes arguments in a parameters panel and shows the result
 * in a text box once its run button is clicked. The helpers find those panels by position, fill
 * inputs in order and read the result, or count and close the message box that a failed run
 * raises. The tests check what the ini keeps per column and for the window, that a new window
 * restores it, and how bad arguments, another TypeName and an unusable type are handled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TestGalriNex;
using Xunit;

namespace GalriNex.Tests
{
    /// <summary>
    /// TestGalriNex's window, as Program.Main opens it, under Xvfb; its ini goes through the
    /// kernel32 stand-in beside the running program.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// The ini is the test runner's executable path with a .ini extension; deleting it before
        /// and after every test makes each first Form1 start from defaults.
        /// </summary>
        readonly string ini = Path.ChangeExtension(Application.ExecutablePath, ".ini");

        public Form1Tests()
        {
            File.Delete(ini);
            // The current directory becomes the one holding the GalriNex assembly, which the
            // default settings name as GalriNex.dll.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Elvavex).Assembly.Location));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }

        public void Dispose()
        {
            File.Delete(ini);
        }

        /// <summary>
        /// With four panels per column, part 3 of column 2 is form.Controls[11]; this holds only
        /// while the form adds no other controls before them.
        /// </summary>
        static Control Panel(Form form, int column, int part)
        {
            // Each column adds its methods, parameters, fields and result panels in that order.
            return form.Controls[column * 4 + part];
        }

        static ComboBox Methods(Form form, int column)
        {
            return Panel(form, column, 0).Controls.OfType<ComboBox>().Single();
        }

        /// <summary>
        /// Selects the method by its displayed signature, then gives args in order to the parameter
        /// panel's non-label inputs: a NumericUpDown gets the value as a decimal, any other input
        /// gets it cast to string, so an int meant for a text box throws. Returns the column's only
        /// button.
        /// </summary>
        static Button Fill(Form form, int column, string method, params object[] args)
        {
            ComboBox c = Methods(form, column);
            c.SelectedIndex = c.Items.IndexOf(method);
            Control[] inputs = Panel(form, column, 1).Controls.Cast<Control>().Where(x => !(x is Label)).ToArray();
            for (int i = 0; i < args.Length; i++)
            {
                if (inputs[i] is NumericUpDown)
                    ((NumericUpDown)inputs[i]).Value = Convert.ToDecimal(args[i]);
                else
                    inputs[i].Text = (string)args[i];
            }
            return Panel(form, column, 0).Controls.OfType<Button>().Single();
        }

        /// <summary>
        /// PerformClick runs the call synchronously, so the result box already holds its text, such
        /// as "True" for a bool.
        /// </summary>
        static string Run(Form form, int column, string method, params object[] args)
        {
            Fill(form, column, method, args).PerformClick();
            return Panel(form, column, 3).Controls.OfType<TextBox>().Single().Text;
        }

        /// <summary>
        /// Runs a call that fails, closes the one message box it shows from a timer that ticks in
        /// the box's own loop, and tells whether the column's run button is enabled again.
        /// </summary>
        static bool Refused(Form form, int column, string method, params object[] args)
        {
            int boxes = 0;
            using (Timer t = new Timer { Interval = 100 })
            {
                // A message box runs its own loop, so this tick fires while PerformClick is still
                // blocked; every open form except the main window is counted and closed.
                t.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray()) { boxes++; box.Close(); } };
                t.Start();
                Button b = Fill(form, column, method, args);
                b.PerformClick();
                // None would mean the call did not fail; two would mean a second error box.
                Assert.Equal(1, boxes);
                return b.Enabled;
            }
        }

        /// <summary>
        /// Takes one section from its header through the newline before the next header, or to the
        /// end for the last section; the ini is expected to use "\n" line ends.
        /// </summary>
        static string Section(string ini, string name)
        {
            int start = ini.IndexOf("[" + name + "]\n"), end = ini.IndexOf("\n[", start);
            return ini.Substring(start, (end < 0 ? ini.Length : end + 1) - start);
        }

        [Fact]
        public void ColumnsRunCallsAndTheIniKeepsThem()
        {
            using (Register r = new Register())
            {
                int lanConnect;
                Size size;
                Point location;
                using (Form1 form = new Form1())
                {
                    form.Show();
                    // The window system raises ResizeEnd when a drag of the window's edge ends.
                    form.Size = new Size(900, 480);
                    typeof(Form).GetMethod("OnResizeEnd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                    size = form.Size;
                    location = form.Location;
                    Assert.Equal("Test Elvavex", form.Text);
                    Assert.StartsWith("GalriNex for UART", Run(form, 0, "GetLibraryInfo()"));
                    Assert.Equal("True", Run(form, 1, "LanConnect(String,Int32)", "127.0.0.1", r.Port));
                    // This index is what the ini's CurrentMethod for Run1 must hold.
                    lanConnect = Methods(form, 1).SelectedIndex;
                    Assert.Equal("True", Run(form, 2, "SellArticle(Int32,String,String)", 12, "2.000", "15.50"));
                    Assert.Equal("0000;000000;12;2.000;15.50;", Run(form, 3, "ReadOutPars()"));
                }
                // The ini is written by the time the form is disposed; column 1's section is Run1,
                // and each argument is keyed as method name, dot, parameter name.
                string text = File.ReadAllText(ini);
                Assert.Equal("[Run1]\nCurrentMethod=" + lanConnect + "\nLanConnect.pAddress=127.0.0.1\nLanConnect.pPort=" + r.Port + "\n", Section(text, "Run1"));
                Assert.Equal("[Settings]\nAssemblyName=GalriNex.dll\nTypeName=GalriNex.Elvavex\nCount=4\nInterval=3\nSize.Width=" + size.Width + "\nSize.Height=" + size.Height
                    + "\nLocation.X=" + location.X + "\nLocation.Y=" + location.Y + "\n", Section(text, "Settings"));

                // A second window reads the same ini back; its size, column 1's method and both
                // LanConnect arguments must match, while its location is not compared.
                using (Form1 again = new Form1())
                {
                    again.Show();
                    Assert.Equal(size, again.Size);
                    Assert.Equal("LanConnect(String,Int32)", Methods(again, 1).SelectedItem);
                    Assert.Equal("127.0.0.1", Panel(again, 1, 1).Controls.OfType<TextBox>().Single().Text);
                    Assert.Equal(r.Port, (int)Panel(again, 1, 1).Controls.OfType<NumericUpDown>().Single().Value);
                }
            }
        }

        /// <summary>
        /// A type for the TypeName setting, with parameters that Elvavex's methods don't have.
        /// </summary>
        public class Probe
        {
            public string Say(string text = null) { return text; }
            public double Take(double d) { return d; }
        }

        [Fact]
        public void AFailedRunSaysWhyAndTheColumnRunsAgain()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                // Status bytes have indexes 0 to 5, so 6 and the fraction 1.5 are each refused
                // with one message box, and the run button is enabled again afterwards.
                Assert.True(Refused(form, 0, "ReadStatBytes(Int32)", 6));
                Assert.True(Refused(form, 0, "ReadStatBytes(Int32)", 1.5m));
                // With no connection made, status byte 5 reads as 0.
                Assert.Equal("0", Run(form, 0, "ReadStatBytes(Int32)", 5));
            }
            // AssemblyName points at the test assembly and TypeName at Probe, whose nested full
            // name contains a '+', so the window lists Probe's methods.
            File.WriteAllText(ini, "[Settings]\nAssemblyName=" + typeof(Probe).Assembly.Location + "\nTypeName=" + typeof(Probe).FullName + "\n");
            using (Form1 form = new Form1())
            {
                form.Show();
                Assert.Equal("Say(String)", Methods(form, 0).SelectedItem);
                // Say's default of null shows as an empty text box.
                Assert.Equal("", Panel(form, 0, 1).Controls.OfType<TextBox>().Single().Text);
                Assert.True(Refused(form, 1, "Take(Double)", "1.5"));
            }
        }

        /// <summary>
        /// TestGalriNex started on a type that the library lacks, or that has no parameterless
        /// constructor, shows why and waits in that message; it does not fail on its own.
        /// </summary>
        [Fact]
        public void ATypeItCannotMakeIsShown()
        {
            // Each type name runs in its own copy of the executable in a fresh temp directory,
            // beside an ini that holds only TypeName, leaving the test's own ini alone.
            Process[] runs = new[] { "GalriNex.Elvavexx", "GalriNex.IElvavex" }.Select(type =>
            {
                string exe = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "TestGalriNex.exe");
                File.Copy(typeof(Form1).Assembly.Location, exe);
                File.WriteAllText(Path.ChangeExtension(exe, ".ini"), "[Settings]\nTypeName=" + type + "\n");
                return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardError = true });
            }).ToArray();
            // After five seconds a process still running is taken to be waiting in its message
            // box; one that has exited failed on its own, and its standard error becomes the
            // assertion message.
            System.Threading.Thread.Sleep(5000);
            foreach (Process p in runs)
            {
                bool ended = p.HasExited;
                if (!ended)
                    p.Kill();
                p.WaitForExit();
                // The temp directory is recovered from the quoted exe path in the process
                // arguments.
                Directory.Delete(Path.GetDirectoryName(p.StartInfo.Arguments.Trim('"')), true);
                Assert.False(ended, p.StandardError.ReadToEnd());
            }
        }
    }
}

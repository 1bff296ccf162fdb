using System;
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
    public class Form1Tests
    {
        static Control Panel(Form form, int column, int part)
        {
            // Each column adds its methods, parameters, fields and result panels in that order.
            return form.Controls[column * 4 + part];
        }

        static ComboBox Methods(Form form, int column)
        {
            return Panel(form, column, 0).Controls.OfType<ComboBox>().Single();
        }

        static string Run(Form form, int column, string method, params object[] args)
        {
            ComboBox c = Methods(form, column);
            c.SelectedIndex = c.Items.IndexOf(method);
            Control[] inputs = Panel(form, column, 1).Controls.Cast<Control>().Where(x => !(x is Label)).ToArray();
            for (int i = 0; i < args.Length; i++)
            {
                if (inputs[i] is NumericUpDown)
                    ((NumericUpDown)inputs[i]).Value = (int)args[i];
                else
                    inputs[i].Text = (string)args[i];
            }
            Panel(form, column, 0).Controls.OfType<Button>().Single().PerformClick();
            return Panel(form, column, 3).Controls.OfType<TextBox>().Single().Text;
        }

        static string Section(string ini, string name)
        {
            int start = ini.IndexOf("[" + name + "]\n"), end = ini.IndexOf("\n[", start);
            return ini.Substring(start, (end < 0 ? ini.Length : end + 1) - start);
        }

        [Fact]
        public void ColumnsRunCallsAndTheIniKeepsThem()
        {
            string ini = Path.ChangeExtension(Application.ExecutablePath, ".ini");
            File.Delete(ini);
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Elvavex).Assembly.Location));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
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
                    lanConnect = Methods(form, 1).SelectedIndex;
                    Assert.Equal("True", Run(form, 2, "SellArticle(Int32,String,String)", 12, "2.000", "15.50"));
                    Assert.Equal("0000;000000;12;2.000;15.50;", Run(form, 3, "ReadOutPars()"));
                }
                string text = File.ReadAllText(ini);
                Assert.Equal("[Run1]\nCurrentMethod=" + lanConnect + "\nLanConnect.pAddress=127.0.0.1\nLanConnect.pPort=" + r.Port + "\n", Section(text, "Run1"));
                Assert.Equal("[Settings]\nAssemblyName=GalriNex.dll\nTypeName=GalriNex.Elvavex\nCount=4\nInterval=3\nSize.Width=" + size.Width + "\nSize.Height=" + size.Height
                    + "\nLocation.X=" + location.X + "\nLocation.Y=" + location.Y + "\n", Section(text, "Settings"));

                using (Form1 again = new Form1())
                {
                    again.Show();
                    Assert.Equal(size, again.Size);
                    Assert.Equal("LanConnect(String,Int32)", Methods(again, 1).SelectedItem);
                    Assert.Equal("127.0.0.1", Panel(again, 1, 1).Controls.OfType<TextBox>().Single().Text);
                    Assert.Equal(r.Port, (int)Panel(again, 1, 1).Controls.OfType<NumericUpDown>().Single().Value);
                }
            }
            File.Delete(ini);
        }
    }
}

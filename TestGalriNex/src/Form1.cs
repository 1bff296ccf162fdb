/*
 * Builds a test bench for one class loaded from an external assembly, driven by an INI file that
 * sits next to the executable. When the form loads, KLT reads the settings, loads the assembly and
 * creates one instance of the configured type through its parameterless constructor. It then lays
 * the form out as a row of equal-width KL columns that all share that single instance. Each column
 * lets the user pick a public instance method, fill in its arguments, run it through reflection,
 * and see the return value and the instance's public fields. The last method chosen, the argument
 * values, and the window's size and position are written back to the INI file, so they come back
 * on the next start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TestGalriNex
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The INI path is the executable's folder plus its file name with ".ini" in place of the
        /// extension, so app.exe reads app.ini in the same folder. The KLT object is not stored
        /// anywhere; it stays reachable through the event handlers it attaches to the form.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            new KLT(this, Path.GetDirectoryName(Application.ExecutablePath) + "\\"
                + Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".ini");
        }

        /// <summary>
        /// Thin wrapper over the kernel32 profile functions, bound to a single file path. Every
        /// read and write goes straight to the file, and nothing is cached.
        /// </summary>
        public class IniFile
        {
            /// <summary>
            /// Stored exactly as given; KLT passes a full path built from the executable's
            /// location.
            /// </summary>
            public string path;

            /// <summary>
            /// Creates the file, section or key if it is missing. The return value is ignored by
            /// IniWriteValue.
            /// </summary>
            [DllImport("kernel32")]
            static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

            [DllImport("kernel32")]
            static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

            public IniFile(string iniPath)
            {
                path = iniPath;

            }
            public void IniWriteValue(string section, string key, string value)
            {
                WritePrivateProfileString(section, key, value, this.path);
            }
            /// <summary>
            /// Returns def when the section or key is missing. The buffer holds 255 characters, so
            /// a longer stored value comes back cut short.
            /// </summary>
            public string IniReadValue(string section, string key, string def = "")
            {
                StringBuilder temp = new StringBuilder(255);
                GetPrivateProfileString(section, key, def, temp, 255, this.path);
                return temp.ToString();
            }
        }

        /// <summary>
        /// Owns the loaded assembly, its type and the single instance, and creates the columns. It
        /// also saves the form's bounds to the "Settings" section.
        /// </summary>
        public class KLT
        {
            Assembly objAssembly;
            Type objType;
            /// <summary>
            /// Created once in InitLib and passed to every KL, so field values and calls made from
            /// one column are seen by all the others.
            /// </summary>
            object objClassObject;
            KL[] kl;
            IniFile ini;
            Form form;
            FormWindowState lastFormState;
            /// <summary>
            /// InitLib must run first, because the title uses objType and the columns need the
            /// instance. If the assembly, type or constructor is missing, the process ends before
            /// any layout is done.
            /// </summary>
            public KLT(Form pForm, string FileName)
            {

                form = pForm;
                ini = new IniFile(FileName);
                InitLib();
                // Size and location are set before the resize handlers are attached, so applying
                // the saved bounds does not immediately write them back. Any stored value that
                // int.Parse cannot read throws here.
                form.Size = new Size(
                        int.Parse(ini.IniReadValue("Settings", "Size.Width", "1200"))
                    , int.Parse(ini.IniReadValue("Settings", "Size.Height", "550")));
                form.Location = new Point(
                        int.Parse(ini.IniReadValue("Settings", "Location.X", form.Location.X.ToString()))
                    , int.Parse(ini.IniReadValue("Settings", "Location.Y", form.Location.Y.ToString())));
                form.Text = "Test " + objType.Name;
                lastFormState = form.WindowState;
                // ResizeEnd saves the bounds after the user drags or resizes the window. Resize,
                // filtered by Form_ResizeMaximize, catches changes of window state such as
                // maximize and restore.
                form.ResizeEnd += new EventHandler(Form_Resize);
                form.Resize += new EventHandler(Form_ResizeMaximize);
                // Count and Interval are each written back after reading, so the file always holds
                // both keys, with defaults of 4 columns and 3 pixels. A Count of 0 creates no
                // columns; a negative count fails when the array is created.
                int num = int.Parse(ini.IniReadValue("Settings", "Count", "4"));
                ini.IniWriteValue("Settings", "Count", num.ToString());
                int interval = int.Parse(ini.IniReadValue("Settings", "Interval", "3"));
                ini.IniWriteValue("Settings", "Interval", interval.ToString());
                // Each column gets the total count and its own zero-based index. It uses these for
                // its position, width and INI section.
                kl = new KL[num];
                for (int i = 0; i < num; i++)
                {

                    kl[i] = new KL(objAssembly, objType, objClassObject, form, num, i, interval, ini);
                }
            }
            /// <summary>
            /// Writes the form's outer size and position under "Settings". The constructor reads
            /// these same four keys on the next start.
            /// </summary>
            public void Form_Resize(object sender, EventArgs e)
            {
                // On Windows a minimized window reports an off-screen location and a tiny size, so
                // nothing is saved then; restoring it changes the state again and saves the bounds.
                if (form.WindowState == FormWindowState.Minimized)
                    return;
                ini.IniWriteValue("Settings", "Size.Width", form.Size.Width.ToString());
                ini.IniWriteValue("Settings", "Size.Height", form.Size.Height.ToString());
                ini.IniWriteValue("Settings", "Location.X", form.Location.X.ToString());
                ini.IniWriteValue("Settings", "Location.Y", form.Location.Y.ToString());
            }
            /// <summary>
            /// Handles the whole Resize stream but acts only when the window state changes.
            /// Ordinary drags are therefore left to ResizeEnd, while maximize and restore still
            /// save the bounds.
            /// </summary>
            public void Form_ResizeMaximize(object sender, EventArgs e)
            {
                if (form.WindowState != lastFormState)
                {
                    lastFormState = form.WindowState;
                    Form_Resize(sender, e);
                }
            }
            /// <summary>
            /// Reads the assembly and type names, using defaults when they are missing, and writes
            /// them back so the INI always lists them. It then creates the instance under test.
            /// </summary>
            private void InitLib()
            {
                string AssemblyName = ini.IniReadValue("Settings", "AssemblyName", "GalriNex.dll");
                ini.IniWriteValue("Settings", "AssemblyName", AssemblyName);
                string TypeName = ini.IniReadValue("Settings", "TypeName", "GalriNex.Elvavex");
                ini.IniWriteValue("Settings", "TypeName", TypeName);
                try
                {
                    // LoadFrom resolves a relative name against the process's current directory,
                    // not necessarily the executable's folder.
                    objAssembly = Assembly.LoadFrom(AssemblyName);

                    // GetType is called with throwOnError and ignoreCase both true. A type name in
                    // the wrong case still matches, and an unknown name throws TypeLoadException
                    // instead of returning null.
                    if (objAssembly != null)
                        objType =
                            objAssembly.GetType(TypeName, true, true);

                    if (objType != null)
                    {
                        ConstructorInfo ci =
                            //объявляем конструктор конкретного типа
                            objType.GetConstructor(System.Type.EmptyTypes);
                        if (ci == null)
                            throw new MissingMethodException(objType.FullName, ".ctor");
                        // The single instance shared by all columns; its constructor runs once per
                        // program start.
                        objClassObject = ci.Invoke(new object[] { });
                    }
                }
                catch (Exception ex) when (ex is System.IO.FileNotFoundException || ex is TypeLoadException || ex is MissingMethodException)
                {
                    MessageBox.Show(ex.Message);
                    // A missing file, type or parameterless constructor ends the program, and it
                    // exits with code 0.
                    Environment.Exit(0);
                }

            }
        }
        /// <summary>
        /// One column of the test bench: a method chooser with a run button, a result panel, an
        /// argument editor and a field viewer. Stored values live in INI section "Run" plus the
        /// column index, for example "Run2".
        /// </summary>
        public class KL
        {
            Assembly objAssembly;
            Type objType;
            object objClassObject;
            private MethodInfo[] MethodInfoArr = null;
            private ParameterInfo[] ParameterInfoArr = null;
            private FieldInfo[] FieldInfoArr = null;
            /// <summary>
            /// Stacked from top to bottom as methods, result, parameters, fields. Form_Resize
            /// recomputes their bounds.
            /// </summary>
            private Panel panelMethods, panelParams, panelFields, panelResult;


            /// <summary>
            /// Index into the sorted MethodInfoArr. ComboBox_SelectedIndexChanged sets it, and
            /// ShowParams and b_Click read it.
            /// </summary>
            private int CurrentMethod;
            private Label[] lbNameParam = null;
            private Label[] lbTypeParam = null;
            /// <summary>
            /// Holds the editor controls for the current method, one per parameter and in parameter
            /// order. b_Click casts each one back according to the parameter's type name.
            /// </summary>
            private object[] objValueParam = null;
            private Label[] lbNameFields = null;
            private Label[] lbTypeFields = null;
            private TextBox[] tbValueFields = null;
            Form form;
            /// <summary>
            /// nums is the total number of columns and num is this column's zero-based index. Both
            /// divide and offset the form width.
            /// </summary>
            int nums, num;
            IniFile ini;
            private int interval;
            /// <summary>
            /// Splits the form width evenly among the columns using integer division. For width
            /// 1200, height 550, 4 columns and index 2, the column is 300 wide at x 600. Methods
            /// sits at y 0 with height 85 and result at y 86 with height 55. The remaining 410 is
            /// split 7/10 and 3/10: parameters at y 142 with height 287, and fields at y 430 with
            /// height 123.
            /// </summary>
            public void Form_Resize(object sender, EventArgs e)
            {
                Size sizeForm, sizePanel;
                Point pointPanel;

                sizeForm = new Size(form.Size.Width / nums, form.Size.Height);
                sizePanel = new Size(sizeForm.Width, 85);
                pointPanel = new Point((form.Size.Width / nums) * num, 0);
                panelMethods.Size = sizePanel;
                panelMethods.Location = pointPanel;
                sizePanel = new Size(sizeForm.Width, 55);
                pointPanel = new Point(panelMethods.Location.X,
                    panelMethods.Location.Y + panelMethods.Height + 1);
                panelResult.Size = sizePanel;
                panelResult.Location = pointPanel;
                // The 1-pixel gaps added to each Y are not subtracted here, so the column's panels
                // reach 3 pixels past the form height used for the split.
                sizePanel = new Size(sizeForm.Width, (sizeForm.Height - panelMethods.Height - panelResult.Height) * 7 / 10);
                pointPanel = new Point(panelResult.Location.X,
                    panelResult.Location.Y + panelResult.Height + 1);
                panelParams.Size = sizePanel;
                panelParams.Location = pointPanel;
                sizePanel = new Size(sizeForm.Width, (sizeForm.Height - panelMethods.Height - panelResult.Height) * 3 / 10);
                pointPanel = new Point(panelParams.Location.X,
                    panelParams.Location.Y + panelParams.Height + 1);
                panelFields.Size = sizePanel;
                panelFields.Location = pointPanel;
            }
            FormWindowState lastFormState;
            /// <summary>
            /// Same state filter as KLT's handler. Layout is refreshed when the window is maximized
            /// or restored, which does not raise ResizeEnd.
            /// </summary>
            public void Form_ResizeMaximize(object sender, EventArgs e)
            {
                if (form.WindowState != lastFormState)
                {
                    lastFormState = form.WindowState;
                    Form_Resize(sender, e);
                }
            }

            Size SizeCombobox = new Size(216, 26);

            /// <summary>
            /// The panels must exist and be on the form before ShowMethods runs, because selecting
            /// the saved method builds the parameter panel at once.
            /// </summary>
            public KL(Assembly pObjAssembly, Type pObjType, object pObjClassObject
                , Form pForm, int pNums, int pNum, int pInterval, IniFile pIni)
            {
                form = pForm;
                nums = pNums;
                num = pNum;
                interval = pInterval;
                ini = pIni;

                objAssembly = pObjAssembly;
                objType = pObjType;
                objClassObject = pObjClassObject;

                lastFormState = form.WindowState;
                panelMethods = new Panel();
                form.Controls.Add(panelMethods);
                panelMethods.BorderStyle = BorderStyle.Fixed3D;
                panelMethods.AutoScroll = true;
                panelParams = new Panel();
                form.Controls.Add(panelParams);
                panelParams.BorderStyle = BorderStyle.Fixed3D;
                panelParams.AutoScroll = true;
                panelFields = new Panel();
                form.Controls.Add(panelFields);
                panelFields.BorderStyle = BorderStyle.Fixed3D;
                panelFields.AutoScroll = true;
                panelResult = new Panel();
                form.Controls.Add(panelResult);
                panelResult.BorderStyle = BorderStyle.Fixed3D;
                panelResult.AutoScroll = true;
                ShowMethods();

                form.ResizeEnd += new EventHandler(Form_Resize);
                form.Resize += new EventHandler(Form_ResizeMaximize);
                // Lays the column out once; the handlers only react to later resizes.
                Form_Resize(null, null);
            }

            /// <summary>
            /// Rebuilds the argument editor for CurrentMethod. It shows a name label, an editor
            /// control chosen by type and a type label on each row. Rows move down by the editor's
            /// height plus interval.
            /// </summary>
            private void ShowParams()
            {
                panelParams.Controls.Clear();
                int Top, Left;
                Top = interval;
                Label lb;
                lb = new Label();
                lb.AutoSize = true;
                lb.Text = "Список параметров функции и их типов:";
                lb.Left = interval;
                lb.Top = Top;
                Top = Top + lb.Height + interval;
                panelParams.Controls.Add(lb);
                // Throws if MethodInfoArr is null or CurrentMethod is out of range. Callers reach
                // this only after a valid combo box selection.
                ParameterInfoArr = MethodInfoArr[CurrentMethod].GetParameters();
                lbNameParam = new Label[ParameterInfoArr.Length];
                lbTypeParam = new Label[ParameterInfoArr.Length];
                objValueParam = new object[ParameterInfoArr.Length];
                int i = 0;
                foreach (ParameterInfo pi in ParameterInfoArr)
                {
                    Left = interval;
                    lbNameParam[i] = new Label();
                    lbNameParam[i].AutoSize = true;
                    lbNameParam[i].Text = pi.Name.ToString();
                    lbNameParam[i].Left = Left;
                    Left = Left + interval + lbNameParam[i].Width + interval;
                    lbNameParam[i].Top = Top;
                    panelParams.Controls.Add(lbNameParam[i]);
                    int Height = 0;
                    string section = "Run" + num.ToString();
                    // The key combines the method name and parameter name, for example
                    // "Add.count". Overloads that share a parameter name therefore share one
                    // stored value.
                    string key = MethodInfoArr[CurrentMethod].Name.ToString() + "." + pi.Name.ToString();

                    if (pi.ParameterType.Name.ToString() == "String")
                    {
                        TextBox tb = new TextBox();
                        // When no default is declared, DefaultValue is DBNull, whose text is
                        // empty, as is that of a null default.
                        tb.Text = ini.IniReadValue(section, key, Convert.ToString(pi.DefaultValue));
                        tb.Left = Left;
                        Left = Left + interval + tb.Width;
                        tb.Top = Top;
                        panelParams.Controls.Add(tb);
                        objValueParam[i] = tb;
                        Height = tb.Height;
                    }
                    else if (pi.ParameterType.Name.ToString() == "Int32")
                    {
                        NumericUpDown tb = new NumericUpDown();
                        tb.Minimum = int.MinValue;
                        tb.Maximum = int.MaxValue;
                        // An overload with a String parameter of the same name may have saved text
                        // under this key; that text gives 0.
                        tb.Value = int.TryParse(ini.IniReadValue(section, key, tb.Text), out int value) ? value : 0;
                        tb.Left = Left;
                        Left = Left + interval + tb.Width;
                        tb.Top = Top;
                        panelParams.Controls.Add(tb);
                        objValueParam[i] = tb;
                        Height = tb.Height;
                    }
                    else if (pi.ParameterType.Name.ToString() == "Boolean")
                    {
                        CheckBox tb = new CheckBox();
                        // Saved values are the text of bool.ToString, so only an exact "True"
                        // checks the box. A missing key with no declared default gives empty text
                        // and leaves it unchecked.
                        tb.Checked = (ini.IniReadValue(section, key, pi.DefaultValue.ToString()) == "True");
                        tb.Left = Left;
                        Left = Left + interval + tb.Width;
                        tb.Top = Top;
                        panelParams.Controls.Add(tb);
                        objValueParam[i] = tb;
                        Height = tb.Height;
                    }
                    else
                    {
                        // Any type other than String, Int32 or Boolean gets a plain text box.
                        // b_Click, however, converts only those three types.
                        TextBox tb = new TextBox();
                        tb.Text = ini.IniReadValue(section, key, Convert.ToString(pi.DefaultValue));
                        tb.Left = Left;
                        Left = Left + interval + tb.Width;
                        tb.Top = Top;
                        panelParams.Controls.Add(tb);
                        objValueParam[i] = tb;
                        Height = tb.Height;
                    }
                    lbTypeParam[i] = new Label();
                    lbTypeParam[i].AutoSize = true;
                    lbTypeParam[i].Text = "(" + pi.ParameterType.Name.ToString() + ")";
                    lbTypeParam[i].Left = Left;
                    lbTypeParam[i].Top = Top;
                    panelParams.Controls.Add(lbTypeParam[i]);
                    Top = Top + Height + interval;
                    i++;
                }
            }

            /// <summary>
            /// Lists the declared public instance fields of the shared instance with their current
            /// values. The text boxes are only filled; nothing in this class reads them back into
            /// the object.
            /// </summary>
            private void ShowFields()
            {
                panelFields.Controls.Clear();
                int Top, Left;
                Top = interval;
                Label lb;
                lb = new Label();
                lb.AutoSize = true;
                lb.Text = "Список публичных переменных библиотеки:";
                lb.Left = interval;
                lb.Top = Top;
                Top = Top + lb.Height + interval;
                panelFields.Controls.Add(lb);

                FieldInfoArr = objType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);

                lbNameFields = new Label[FieldInfoArr.Length];
                lbTypeFields = new Label[FieldInfoArr.Length];
                tbValueFields = new TextBox[FieldInfoArr.Length];
                int i = 0;
                foreach (FieldInfo fi in FieldInfoArr)
                {
                    Left = interval;
                    lbNameFields[i] = new Label();
                    lbNameFields[i].AutoSize = true;
                    lbNameFields[i].Text = fi.Name.ToString();
                    lbNameFields[i].Left = Left;
                    Left = Left + interval + lbNameFields[i].Width + interval;
                    lbNameFields[i].Top = Top;
                    panelFields.Controls.Add(lbNameFields[i]);

                    tbValueFields[i] = new TextBox();
                    // Read from the single shared instance, so the values include changes made by
                    // runs in other columns.
                    object fieldValue = fi.GetValue(objClassObject);
                    tbValueFields[i].Text = fieldValue != null ? fieldValue.ToString() : "";
                    tbValueFields[i].Left = Left;
                    Left = Left + interval + tbValueFields[i].Width + interval;
                    tbValueFields[i].Top = Top;
                    panelFields.Controls.Add(tbValueFields[i]);

                    lbTypeFields[i] = new Label();
                    lbTypeFields[i].AutoSize = true;
                    lbTypeFields[i].Text = "(" + fi.FieldType.Name.ToString() + ")";
                    lbTypeFields[i].Left = Left;
                    lbTypeFields[i].Top = Top;
                    panelFields.Controls.Add(lbTypeFields[i]);
                    Top = Top + tbValueFields[i].Height + interval;
                    i++;
                }
            }

            /// <summary>
            /// Remembers the chosen index for this column and rebuilds the argument editor. The
            /// stored index is a position in the name-sorted list, not the method's name.
            /// </summary>
            private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
            {
                ComboBox c = (ComboBox)sender;
                CurrentMethod = c.SelectedIndex;
                ini.IniWriteValue("Run" + num.ToString(), "CurrentMethod", c.SelectedIndex.ToString());
                ShowParams();
            }
            /// <summary>
            /// Converts the editor values in parameter order, saves each one to the INI file, and
            /// invokes the method on the shared instance. It then shows the return value and
            /// refreshes the fields. The button is disabled while this runs and re-enabled on every
            /// exit path.
            /// </summary>
            private void b_Click(object sender, EventArgs e)
            {
                Button b = (Button)sender;
                b.Enabled = false;
                // This local array shadows the field of the same name. The field keeps the editor
                // controls, while the local receives the converted argument values that are passed
                // to Invoke.
                object[] objValueParam = new object[ParameterInfoArr.Length];
                int i = 0;
                foreach (ParameterInfo pi in ParameterInfoArr)
                {
                    string section = "Run" + num.ToString();
                    string key = MethodInfoArr[CurrentMethod].Name.ToString() + "." + pi.Name.ToString();

                    try
                    {
                        switch (pi.ParameterType.Name.ToString())
                        {
                            case "String":
                                {
                                    string val = ((TextBox)this.objValueParam[i]).Text;
                                    objValueParam[i] = val;
                                    ini.IniWriteValue(section, key, val);
                                }
                                break;
                            case "Int32":
                                {
                                    // The NumericUpDown range is the Int32 range with no decimals,
                                    // so its decimal Value prints as a whole number that int.Parse
                                    // accepts.
                                    int val = int.Parse(((NumericUpDown)this.objValueParam[i]).Value.ToString());
                                    objValueParam[i] = val;
                                    ini.IniWriteValue(section, key, val.ToString());

                                }
                                break;
                            case "Boolean":
                                {
                                    bool val = ((CheckBox)this.objValueParam[i]).Checked;
                                    objValueParam[i] = val;
                                    ini.IniWriteValue(section, key, val.ToString());
                                }
                                break;
                            // Stops the run before any call when a parameter has an unsupported
                            // type. Arguments already converted have been saved to the INI file by
                            // this point.
                            default:
                                {
                                    MessageBox.Show("Неизвесный тип параметра: " + pi.ParameterType.Name.ToString());
                                    b.Enabled = true;
                                    return;
                                }
                        }
                        i++;
                    }
                    catch
                    {
                        // The number shown is the zero-based index of the argument that failed to
                        // convert, because i is incremented only after a successful case.
                        MessageBox.Show("Неверно указан (" + i.ToString() + ") аргумент функции");
                        b.Enabled = true;
                        return;
                    }
                }
                Object ob;
                try
                {
                    // Exceptions thrown inside the method arrive wrapped in
                    // TargetInvocationException. The message shown is taken from the inner
                    // exception.
                    ob = MethodInfoArr[CurrentMethod].Invoke(objClassObject, objValueParam);
                }
                catch (TargetInvocationException ex)
                {
                    MessageBox.Show("Ошибка выполнения функции: " + ex.InnerException.Message);
                    b.Enabled = true;
                    return;
                }
                // Blocks the UI thread for half a second after a successful call, before the
                // result panel is rebuilt.
                Thread.Sleep(500);
                panelResult.Controls.Clear();
                int Top, Left;
                Top = interval;
                Label lb;
                lb = new Label();
                lb.AutoSize = true;
                lb.Text = "Результат выполнения функции:";
                lb.Left = interval;
                lb.Top = Top;
                Top = Top + lb.Height + interval;
                panelResult.Controls.Add(lb);
                TextBox tb = new TextBox();
                // A null return, including from a void method, leaves the result box empty.
                if (ob != null) tb.Text = ob.ToString();
                tb.Left = interval;
                tb.Top = Top;
                Top = Top + tb.Height + interval * 2;
                tb.Width = 270;
                panelResult.Controls.Add(tb);
                // The fields are refreshed only after a successful call, so after a failed run
                // they still show the previous values.
                ShowFields();
                b.Enabled = true;
            }
            /// <summary>
            /// Builds the parameter-type suffix shown in the combo box. For Foo(string a, int b) it
            /// returns "(String,Int32)", and for a method with no parameters it returns "()", since
            /// trimming "(" removes nothing.
            /// </summary>
            private string GetParTypeStr(MethodInfo mi)
            {
                ParameterInfo[] mpi = mi.GetParameters();
                string sReturn = "(";
                foreach (ParameterInfo pi in mpi)
                {
                    sReturn = sReturn + (pi.ParameterType.Name.ToString()) + ",";
                }
                sReturn = sReturn.TrimEnd(',');
                sReturn = sReturn + ")";
                return sReturn;
            }

            private void ShowMethods()
            {
                int Top, Left;
                Top = interval;
                Label lb;
                lb = new Label();
                lb.Text = "Выберите функцию для запуска:";
                lb.Left = interval;
                lb.Top = Top;
                lb.AutoSize = true;
                Top = Top + lb.Height + interval;
                panelMethods.Controls.Add(lb);

                // Lists only public instance methods declared on the type itself, so inherited and
                // static methods are left out. Property accessors such as get_ and set_ methods
                // are included.
                MethodInfoArr = objType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                //сортируем список по имени
                Array.Sort(MethodInfoArr, new MethodInfoComparer());


                // Item positions match MethodInfoArr exactly, which is what lets SelectedIndex be
                // used directly as CurrentMethod.
                ComboBox c = new ComboBox();
                panelMethods.Controls.Add(c);
                c.Left = interval;
                c.Top = Top;
                Top = Top + c.Height + interval;
                c.Width = 270;
                c.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                c.AutoCompleteSource = AutoCompleteSource.ListItems;
                //добавляем методы в комбобокс
                foreach (MethodInfo mi in MethodInfoArr)
                {
                    c.Items.Add(mi.Name.ToString() + this.GetParTypeStr(mi));
                }
                if (c.Items.Count > 0)
                {
                    // The handler is attached before SelectedIndex is set. The change from -1 to
                    // the saved index then runs ShowParams and writes the index back. A saved
                    // index at or past the item count falls back to 0.
                    c.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
                    int CurrentMethod = int.Parse(ini.IniReadValue("Run" + num.ToString(), "CurrentMethod", "0"));
                    c.SelectedIndex = (CurrentMethod < c.Items.Count ? CurrentMethod : 0);
                }
                Button b = new Button();
                b.Text = "Выполнить";
                b.Left = interval;
                b.Top = Top;
                Top = Top + b.Height + interval * 2;
                b.Click += new EventHandler(b_Click);
                // With no method listed there is nothing to run.
                b.Enabled = c.Items.Count > 0;
                panelMethods.Controls.Add(b);
            }

            /// <summary>
            /// класс, выполняющий сортировку
            /// </summary>
            class MethodInfoComparer : System.Collections.Generic.IComparer<MethodInfo>
            {
                private MethodInfo mi;
                /// <summary>
                /// Orders methods by name using the culture-sensitive comparison of
                /// string.CompareTo, and gives overloads no defined order among themselves.
                /// </summary>
                public int Compare(MethodInfo mi1, MethodInfo mi2)
                {
                    // делегируем сравнение объекту string
                    return mi1.Name.CompareTo(mi2.Name);
                }
            }
        }

    }
}

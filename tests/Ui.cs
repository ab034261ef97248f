using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FullRead.Tests
{
    /// <summary>
    /// Drives the program's windows as a user would, through their own handlers.
    /// </summary>
    static class Ui
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        static BlockingCollection<Action> work = new BlockingCollection<Action>();
        static List<Exception> faults = new List<Exception>();

        static Ui()
        {
            // One thread owns every window, as in the program: the test runner's threads change.
            Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            // Mono's text layout throws now and then while windows of earlier tests go; only the
            // program's own faults fail a test.
            Application.ThreadException += (sender, e) => { if (e.Exception.StackTrace.Contains("FullRead.")) faults.Add(e.Exception); };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>Runs the test on the windows' thread, with the main window started and closed.</summary>
        public static void Run(Action<MainForm> test, bool firstStart = true)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            work.Add(delegate
            {
                MainForm form = null;
                try
                {
                    faults.Clear();
                    form = Start(firstStart);
                    test(form);
                    if (faults.Count > 0) throw faults[0];
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    if (form != null) Close(form);
                    done.Set();
                }
            });
            done.WaitOne();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Starts the main window as Program does and waits until it is ready.</summary>
        static MainForm Start(bool firstStart = true)
        {
            if (firstStart)
            {
                File.Delete(DataBaseHelper.DataBase.dbfile);
                foreach (string dir in new[] { "mp3", "img" })
                {
                    string path = Path.Combine(Application.StartupPath, dir);
                    if (Directory.Exists(path)) Directory.Delete(path, true);
                }
            }
            MainForm form = new MainForm();
            form.Show();
            Assert.True(WaitFor(() => Get<ToolStripStatusLabel>(form, "readstate").Text == "准备就绪" && form.txtarticle.Text != "正在检测与加载版本信息"), "never ready");
            return form;
        }

        static void Close(MainForm form)
        {
            Get<Player>(form, "player").stop();
            WaitFor(() => false, 0.3);
            foreach (Form open in new List<Form>(Application.OpenForms.Cast()))
            {
                open.Dispose();
            }
        }

        static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form form in forms) yield return form;
        }

        /// <summary>A field of the object, private ones of its base classes too.</summary>
        public static FieldInfo Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Members);
                if (field != null) return field;
            }
            return null;
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Field(target, name).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, Members).Invoke(target, args);
        }

        /// <summary>Calls an event handler of the form, as its control or menu item does.</summary>
        public static void Click(object target, string handler)
        {
            Call(target, handler, target, EventArgs.Empty);
        }

        /// <summary>Keeps the window alive until the condition holds; false when time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, double seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Runs the action and answers the modal windows it opens: a message box is closed and its
        /// texts are returned; a common dialog gets the file name (if any) and its OK button.
        /// </summary>
        public static List<string> Answer(Action action, string file = null)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms.Cast())
                {
                    if (!open.Visible || !open.Modal) continue;
                    FieldInfo owner = Field(open, "owner");
                    object dialog = owner == null ? null : owner.GetValue(open);
                    if (dialog is CommonDialog)
                    {
                        if (file != null) ((Control)Get<object>(dialog, "fileNameComboBox")).Text = file;
                        FieldInfo ok = Field(dialog, "openSaveButton") ?? Field(dialog, "okButton");
                        ((Button)ok.GetValue(dialog)).PerformClick();
                    }
                    else
                    {
                        foreach (FieldInfo field in open.GetType().GetFields(Members))
                        {
                            if (field.FieldType == typeof(string)) texts.Add((string)field.GetValue(open));
                        }
                        open.Close();
                    }
                    return;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
            return texts;
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DeskMonix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeskMonix.Tests
{
    static class TestSupport
    {
        public static string OptionPath => Path.Combine(SocketServer.strAppPath, SocketServer.OPTION_FILE);

        /// <summary>Writes the program's option file beside the assembly, as the program reads it.</summary>
        public static void WriteOption(string text)
        {
            File.WriteAllText(OptionPath, text);
        }

        public static T Field<T>(object target, string name)
        {
            Type type = target.GetType();
            FieldInfo field = null;
            while (field == null && type != null)
            {
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                type = type.BaseType;
            }
            return (T)field.GetValue(target);
        }

        /// <summary>
        /// Makes the call, which shows a modal dialog, and hands the dialog to answer once it is
        /// up: the newest open form that isDialog takes. answer ends the dialog.
        /// </summary>
        public static void AnswerDialog(Action call, Func<Form, bool> isDialog, Action<Form> answer)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(isDialog);
                    if (dialog != null)
                        answer(dialog);
                };
                timer.Start();
                call();
            }
        }

        /// <summary>Pumps the UI until the condition holds or the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }
}

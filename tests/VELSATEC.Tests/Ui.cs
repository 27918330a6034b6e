/*
 * Every wait polls every 100 ms for up to 300 rounds, about 30 seconds. WaitForForm scans
 * Application.OpenForms, and WaitUntil asks its condition on the control's own thread through
 * Invoke. Clicks and dialog answers are queued with BeginInvoke, so a modal window they open
 * cannot block the test thread. MainForm must be read first, because it starts the program that
 * every other helper works on.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VELSATEC.ToolBox;

namespace VELSATEC.Tests
{
    /// <summary>
    /// Runs the program once, as its users start it (Program.Main on a thread of its own), and works
    /// its windows as a user would: buttons, file dialogs and message boxes.
    /// </summary>
    public static class Ui
    {
        private static Form mainForm;

        public static Form MainForm
        {
            get
            {
                if (mainForm == null)
                {
                    // Main is static and non-public, so it is found by reflection and called with
                    // an empty argument array.
                    var main = typeof(ToolboxMainForm).Assembly.GetType("VELSATEC.ToolBox.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                    // A background thread does not keep the test process alive once the suite
                    // ends.
                    var thread = new Thread(() => main.Invoke(null, new object[] { new string[0] })) { IsBackground = true };
                    // Windows Forms needs a single-threaded apartment, and the state must be set
                    // before Start.
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    mainForm = WaitForForm(f => f is ToolboxMainForm);
                }
                return mainForm;
            }
        }

        public static Form WaitForForm(Func<Form, bool> match)
        {
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    // Only visible forms count, so a window that is not yet shown is not returned.
                    var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                    if (form != null)
                        return form;
                }
                catch (InvalidOperationException)
                {
                    // The list changed while it was read.
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No such window");
        }

        public static void WaitUntil(Control control, Func<bool> condition)
        {
            // The condition runs on the control's thread, where its controls may be read; the loop
            // ends early as soon as it holds.
            for (int i = 0; i < 300 && !(bool)control.Invoke(condition); i++)
                Thread.Sleep(100);
            // The condition is asked once more, so a timeout fails the test instead of returning
            // quietly.
            Assert(control, condition);
        }

        public static void Assert(Control control, Func<bool> condition)
        {
            Xunit.Assert.True((bool)control.Invoke(condition));
        }

        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                // Depth first: a matching child wins over its descendants, and its descendants win
                // over later siblings.
                var found = child is T && match((T)child) ? (T)child : Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static Control Named(Control parent, string name)
        {
            return Find<Control>(parent, c => c.Name == name);
        }

        /// <summary>
        /// Returns once the click has been handled or has opened a modal window.
        /// </summary>
        public static void Click(Form form, string text)
        {
            form.BeginInvoke(new Action(() => Find<Button>(form, b => b.Text == text).PerformClick()));
            // The empty Invoke is queued after the click on the UI thread. It runs only once the
            // click handler returns or a modal loop starts pumping messages.
            MainForm.Invoke(new Action(() => { }));
        }

        public static void AnswerFileDialog(string path)
        {
            // The file dialog shows up as a form of its own and is found by its type name.
            var dialog = WaitForForm(f => f.GetType().Name == "DialogForm");
            dialog.BeginInvoke(new Action(() =>
            {
                // The editable combo box is the file name box; its text becomes the path before
                // Save or Open is pressed.
                Find<ComboBox>(dialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Find<Button>(dialog, b => b.Text == "Save" || b.Text == "Open").PerformClick();
            }));
        }

        /// <summary>
        /// Closes the next message box and returns its text.
        /// </summary>
        public static string CloseMessageBox()
        {
            var box = WaitForForm(f => f.GetType().Name == "MessageBoxForm");
            // The text is taken from the box's private field before the box is closed.
            var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
            box.BeginInvoke(new Action(box.Close));
            // Waits up to 5 seconds (100 × 50 ms) for the box to disappear.
            for (int i = 0; i < 100 && box.Visible; i++)
                Thread.Sleep(50);
            return text;
        }
    }
}

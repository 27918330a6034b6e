using System;
using System.Drawing;
using System.Windows.Forms;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// Tells what a long job is doing. The static members may be called from any thread: each call
    /// is posted to the UI thread and does not wait for it, since that thread may be blocked.
    /// </summary>
    public class WaitForm : Form
    {
        private static WaitForm instance;

        private Label caption = new Label { Location = new Point(12, 12), Size = new Size(300, 20) };
        private Label currentTask = new Label { Location = new Point(12, 40), Size = new Size(300, 20) };

        private WaitForm()
        {
            ClientSize = new Size(324, 72);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Controls.Add(caption);
            Controls.Add(currentTask);
        }

        /// <summary>
        /// Called on the UI thread before the message loop runs.
        /// </summary>
        public static void Initialize()
        {
            instance = new WaitForm();
            instance.CreateHandle();
        }

        private static void Post(Action action)
        {
            instance.BeginInvoke(action);
        }

        public static void SetTitle(string title)
        {
            Post(() => instance.Text = title);
        }

        public static void SetCaption(string caption)
        {
            Post(() => instance.caption.Text = caption);
        }

        public static void SetCurrentTask(string task)
        {
            Post(() => instance.currentTask.Text = task);
        }

        public static void ShowForm()
        {
            Post(() => instance.Show());
        }

        public static void HideForm()
        {
            Post(() => instance.Hide());
        }
    }
}

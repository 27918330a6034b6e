using VELSATEC.Communication;

namespace VELSATEC.ToolBox
{
    /// <summary>
    /// The one connection to the unit that every job shares. Opening shows the wait form, which
    /// follows the port scan.
    /// </summary>
    public static class Xo4Workstation
    {
        public static Xo4Connection Connection { get; private set; }

        static Xo4Workstation()
        {
            Connection = new Xo4Connection();
            Connection.AutoConnectEvent += delegate(object sender, Xo4AutoConnectEventArgs e)
            {
                WaitForm.SetCurrentTask(string.Format("{0} ({1} of {2})", e.CurrentPort, e.CurrentPortNumber, e.NumberOfPorts));
            };
        }

        public static bool OpenConnection()
        {
            WaitForm.ShowForm();
            return Connection.OpenAutomatically();
        }

        public static bool OpenConnectionWithBootCheck()
        {
            WaitForm.ShowForm();
            return Connection.OpenAutomaticallyWithBootCheck();
        }

        public static void CloseConnection()
        {
            Connection.Close();
        }
    }
}

/*
 * Starts the toolbox. When the current Windows user is not in the Administrators role it shows an
 * error box, but carries on either way. It then sets up visual styles and the wait form and runs
 * the main form's message loop.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;

namespace VELSATEC.ToolBox
{
	static class Program
	{
        public static String Version
        { 
            get { return "ver. 4.02"; }
        }

		/// <summary>
		/// Het hoofdpunt van de toepassing.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            if (!UserIsAdmin())
            {
                MessageBox.Show("This program must be run as an administrator. Please restart with administrator priviledges.", "DRALAVEX Unit Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Error);   
            }

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

            WaitForm.Initialize();

			Application.Run(ToolboxMainForm.Instance);
		}

        public static bool UserIsAdmin()
        {
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);
                return principal.IsInRole(WindowsBuiltInRole.Administrator);               
            }
            catch (Exception)
            {
                // Any failure while reading the identity counts as not administrator.
                return false;
            }
        }
	}
}

namespace VELSATEC.ToolBox.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("VELSATEC.ToolBox.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap joystick_basic
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("joystick_basic"); }
        }

        internal static System.Drawing.Bitmap fc_basic
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("fc_basic"); }
        }
    }
}

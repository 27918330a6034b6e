/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
namespace VELSATEC.ToolBox
{
    public class Diagnostics
    {
        #region Constructor
        public Diagnostics()
        {
        }
        #endregion
    }
}

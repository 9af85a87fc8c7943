using System.Windows.Forms;

namespace Lorronex.Vs.Php.Wizards
{
    /// <summary>
    /// Interface of Page
    /// </summary>
    public interface IPage
    {
		/// <summary>
		/// Navigation looks pages up by this name, so names should be unique.
		/// </summary>
		string PageName
		{
			get;
		}
		Control Control
		{
			get;
		}
    }
}

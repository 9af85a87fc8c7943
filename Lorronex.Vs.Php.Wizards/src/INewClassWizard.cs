using System.Windows.Forms;

namespace Lorronex.Vs.Php.Wizards
{
    /// <summary>
    /// Interface of a wizard creating a new class file
    /// </summary>
    internal interface INewClassWizard
    {
		string FileContent
		{
			get;
		}
		string FileName
		{
			get;
		}
		/// <summary>
		/// Callers should read FileName and FileContent only after this returns a positive result.
		/// </summary>
		DialogResult RunWizard( string path, string suggestedName );
    }
}

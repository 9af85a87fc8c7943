namespace Lorronex.Vs.Php.Wizards
{
    /// <summary>
    /// Interface of page navigation
    /// </summary>
    public interface INavigate
    {
		/// <summary>
		/// The page passed with homepage set becomes the page that HomePage names.
		/// </summary>
		void AddPage( IPage page, bool homepage );
		void Navigate( string page );
		string HomePage
		{
			get;
		}
	}
}

using System.Windows;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace XmlValidator
{
	public partial class App : Application
	{
		/// <summary>
		/// Only this one COM error code is marked handled; any other exception stays unhandled as
		/// before.
		/// </summary>
		void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			var comex = e.Exception as COMException;
			if (comex != null && comex.ErrorCode == -2147221040)
			{
				// IDropTarget exception such as auto-copy from browser to XML editor.
				// So far this exception does not seem to cause a problem, so skip it.
				e.Handled = true;
			}
		}
	}
}

/*
 * Shows error text in a modal WPF message box with an OK button.
 */
using System.Windows;

namespace CyvaRia
{
	public static class Alerts
	{
		public static void Error(string message)
		{
			MessageBox.Show( message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
		}
	}
}

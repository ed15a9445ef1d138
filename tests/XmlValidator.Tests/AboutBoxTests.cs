/*
 * Builds the About dialog and checks its title, product name and assembly version text.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace XmlValidator.Tests
{
	public class AboutBoxTests
	{
		[Fact]
		public void ShowsProductAndVersion()
		{
			// Made as MainWindow.about_Click makes it.
			using (var dlg = new AboutBox())
			{
				// Joins every control's text so one string can be searched for each value.
				var shown = string.Join( "\n", dlg.Controls.Cast<Control>().Select( c => c.Text));
				Assert.Equal( "About XML Validator", dlg.Text);
				Assert.Contains( "XML Validator", shown);
				Assert.Contains( typeof( AboutBox).Assembly.GetName().Version.ToString(), shown);
			}
		}
	}
}

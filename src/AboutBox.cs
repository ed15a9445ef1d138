using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace XmlValidator
{
	/// <summary>
	/// The About dialog, laid out here rather than in a designer file.
	/// </summary>
	public class AboutBox : Form
	{
		public AboutBox()
		{
			// The program's own assembly, not the entry assembly, which need not be this program.
			var assembly = typeof( AboutBox).Assembly;
			var product = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;

			Text = "About " + product;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size( 280, 100);

			var info = new Label();
			info.Text = product + Environment.NewLine + "Version " + assembly.GetName().Version;
			info.SetBounds( 12, 12, 256, 40);

			var ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 193, 65, 75, 23);

			Controls.Add( info);
			Controls.Add( ok);
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}

/*
 * Runs a WPF window with two AvalonEdit editors, one for an XML document and one for a schema, and
 * checks the XML for well-formedness or validates it against a schema. Each editor can be loaded
 * from a file, saved, copied, pasted into or cleared. DoValidate either compiles the schema
 * editor's text or, in auto mode, follows the document's own schema location hints, and reports
 * into the result box. The xmlChanged/xsdChanged flags are set by text edits and cleared by each
 * validation run; they are shown as "*" through PropertyChanged bindings, since the window is its
 * own DataContext. A two-second timer keeps both editors' foldings refreshed.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using Microsoft.Win32;
using CyvaRia;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Indentation;

namespace XmlValidator
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// One folding manager per editor, each paired with the strategy of the same suffix; the
		/// timer tick uses both pairs.
		/// </summary>
		readonly FoldingManager foldingManager_xml;
		readonly FoldingManager foldingManager_xsd;
		readonly AbstractFoldingStrategy foldingStrategy_xml;
		readonly AbstractFoldingStrategy foldingStrategy_xsd;
		/// <summary>
		/// Both flags are cleared together at the end of every DoValidate run, so a true value
		/// means the editor changed since the last run.
		/// </summary>
		bool xmlChanged, xsdChanged;

		/// <summary>
		/// Worked out from the caret offset on each read; it has no setter, so the bindings are
		/// refreshed by the caret PositionChanged handlers wired in the constructor.
		/// </summary>
		public int XmlColumn { get { return xml.Document.GetLocation( xml.CaretOffset).Column; } }
		public int XsdColumn { get { return xsd.Document.GetLocation( xsd.CaretOffset).Column; } }
		/// <summary>
		/// Gives "*" while the flag is set and an empty string otherwise; refreshed by the
		/// TextChanged handlers and by DoValidate.
		/// </summary>
		public string XmlChanged { get { return xmlChanged ? "*" : ""; } }
		public string XsdChanged { get { return xsdChanged ? "*" : ""; } }

		public MainWindow()
		{
			InitializeComponent();

			// upgrade settings after install
			if (Properties.Settings.Default.MustUpgrade)
			{
				// MustUpgrade defaults to True in a fresh settings store, so Upgrade pulls an
				// earlier version's user settings once, and saving false stops it from repeating.
				Properties.Settings.Default.Upgrade();
				Properties.Settings.Default.MustUpgrade = false;
				Properties.Settings.Default.Save();
			}

			// Code folding for XML
			foldingStrategy_xml = new XmlFoldingStrategy();
			xml.TextArea.IndentationStrategy = new DefaultIndentationStrategy();
			foldingManager_xml = FoldingManager.Install( xml.TextArea);
			// Builds the first foldings at once, rather than waiting two seconds for the timer's
			// first tick.
			foldingStrategy_xml.UpdateFoldings( foldingManager_xml, xml.Document);

			// Code folding for XMLSchema
			foldingStrategy_xsd = new XmlFoldingStrategy();
			xsd.TextArea.IndentationStrategy = new DefaultIndentationStrategy();
			foldingManager_xsd = FoldingManager.Install( xsd.TextArea);
			foldingStrategy_xsd.UpdateFoldings( foldingManager_xsd, xsd.Document);

			// use timer with XML code folding due to (apparent AvalonEdit bug) editing with selected XML not always being reflected in automatic foldings
			var foldingUpdateTimer = new DispatcherTimer();
			// Each tick recomputes the foldings of both whole documents, whether or not the text
			// changed.
			foldingUpdateTimer.Interval = TimeSpan.FromSeconds( 2);
			foldingUpdateTimer.Tick += foldingUpdateTimer_Tick;
			foldingUpdateTimer.Start();

			// PropertyChanged notify for line/col info
			xml.TextArea.Caret.PositionChanged += delegate(object sender, EventArgs e) { OnPropertyChanged( "XmlColumn"); };
			xsd.TextArea.Caret.PositionChanged += delegate(object sender, EventArgs e) { OnPropertyChanged( "XsdColumn"); };

			DataContext = this; // for INotifyPropertyChanged support
		}

		/// <summary>
		/// Rebuilds the folds of both editors from their current text; runs on the UI thread, as
		/// DispatcherTimer ticks do.
		/// </summary>
		void foldingUpdateTimer_Tick(object sender, EventArgs e)
		{
			if( foldingStrategy_xml != null) foldingStrategy_xml.UpdateFoldings( foldingManager_xml, xml.Document);
			if( foldingStrategy_xsd != null) foldingStrategy_xsd.UpdateFoldings( foldingManager_xsd, xsd.Document);
		}

		void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// apply settings
			if( Properties.Settings.Default.Maximized) WindowState = WindowState.Maximized;
			// Sets the copy/save buttons for the starting text before any TextChanged event has
			// fired.
			XmlChecks();
			XsdChecks();
			// give XML editor input focus
			xml.Focus();
		}

		void Window_Closing(object sender, CancelEventArgs e)
		{
			// save window settings
			Properties.Settings.Default.Maximized = WindowState == WindowState.Maximized;
			Properties.Settings.Default.Save();
		}

		void xml_TextChanged(object sender, EventArgs e)
		{
			// Button state follows the new text first; the "*" marker then stays set until the
			// next validation run.
			XmlChecks();
			xmlChanged = true;
			OnPropertyChanged( "XmlChanged");
		}

		void xsd_TextChanged(object sender, EventArgs e)
		{
			XsdChecks();
			xsdChanged = true;
			OnPropertyChanged( "XsdChanged");
		}

		void xmlCopyAll_Click(object sender, RoutedEventArgs e)
		{
			// Copies only when there is text, matching the button state kept by XmlChecks.
			if (xml.Document.TextLength > 0)
				Clipboard.SetText( xml.Text);
		}

		void xmlPaste_Click(object sender, RoutedEventArgs e)
		{
			if (!Clipboard.ContainsText()) return;
			// Replacing the text raises xml_TextChanged, which updates the buttons and marks the
			// editor changed.
			xml.Clear();
			xml.Text = Clipboard.GetText();
		}

		void xmlBrowse_Click(object sender, RoutedEventArgs e)
		{
			var dlg = new OpenFileDialog();
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = ".xml";
			dlg.Filter = "XML files|*.xml";
			// ShowDialog returns a nullable bool; a null or false result counts as cancelled.
			if (dlg.ShowDialog().GetValueOrDefault())
			{
				xmlPath.Text = dlg.FileName;
				OpenXml();
			}
		}

		void xmlOpen_Click(object sender, RoutedEventArgs e)
		{
			OpenXml();
		}

		void OpenXml()
		{
			// The path is read from the text box, which is why browsing fills the box before
			// calling here; on a bad path the editor keeps its text.
			if (xmlPath.Text.Length == 0 || !File.Exists( xmlPath.Text))
			{
				Alerts.Error( "Must enter the path of an existing XML file");
				return;
			}
			try
			{
				// The whole file replaces the editor text; StreamReader detects the encoding from
				// a byte order mark and otherwise uses UTF-8.
				using (var reader = new StreamReader( xmlPath.Text)) xml.Text = reader.ReadToEnd();
			}
			// A locked or unreadable file is reported rather than ending the program.
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				Alerts.Error( ex.Message);
			}
		}

		void xmlSave_Click(object sender, RoutedEventArgs e)
		{
			// An empty editor is never saved; its Save button is also disabled by XmlChecks.
			if (xml.Document.TextLength == 0) return;
			var dlg = new SaveFileDialog();
			dlg.AddExtension = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = ".xml";
			dlg.FileName = xmlPath.Text;
			dlg.Filter = "XML files|*.xml";
			dlg.OverwritePrompt = true;
			dlg.ValidateNames = true;
			if (!dlg.ShowDialog().GetValueOrDefault()) return;
			try
			{
				// StreamWriter writes UTF-8 without a byte order mark, whatever encoding the XML
				// declaration names.
				using (var writer = new StreamWriter( dlg.FileName)) writer.Write( xml.Text);
			}
			// A locked or read-only file is reported rather than ending the program; the text stays.
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				Alerts.Error( ex.Message);
			}
		}

		/// <summary>
		/// The schema handlers below mirror the XML handlers above, working on the xsd editor and
		/// its path box.
		/// </summary>
		void xsdCopyAll_Click(object sender, RoutedEventArgs e)
		{
			if (xsd.Document.TextLength > 0)
				Clipboard.SetText( xsd.Text);
		}

		void xsdPaste_Click(object sender, RoutedEventArgs e)
		{
			if (!Clipboard.ContainsText()) return;
			xsd.Clear();
			xsd.Text = Clipboard.GetText();
		}

		void xsdBrowse_Click(object sender, RoutedEventArgs e)
		{
			var dlg = new OpenFileDialog();
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = ".xsd";
			dlg.Filter = "XSD files|*.xsd";
			if (dlg.ShowDialog().GetValueOrDefault())
			{
				xsdPath.Text = dlg.FileName;
				OpenXsd();
			}
		}

		void xsdOpen_Click(object sender, RoutedEventArgs e)
		{
			OpenXsd();
		}

		void OpenXsd()
		{
			if (xsdPath.Text.Length == 0 || !File.Exists( xsdPath.Text))
			{
				Alerts.Error( "Must enter the path of an existing XSD file");
				return;
			}
			try
			{
				using (var reader = new StreamReader( xsdPath.Text)) xsd.Text = reader.ReadToEnd();
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				Alerts.Error( ex.Message);
			}
		}

		void xsdSave_Click(object sender, RoutedEventArgs e)
		{
			if (xsd.Document.TextLength == 0) return;
			var dlg = new SaveFileDialog();
			dlg.AddExtension = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = ".xsd";
			dlg.FileName = xsdPath.Text;
			dlg.Filter = "XSD files|*.xsd";
			dlg.OverwritePrompt = true;
			dlg.ValidateNames = true;
			if (!dlg.ShowDialog().GetValueOrDefault()) return;
			try
			{
				using (var writer = new StreamWriter( dlg.FileName)) writer.Write( xsd.Text);
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				Alerts.Error( ex.Message);
			}
		}

		void validate_Click(object sender, RoutedEventArgs e)
		{
			DoValidate();
		}

		void DoValidate()
		{
			// Cleared first because the callback and the catch block append to it, and the success
			// message depends on it still being empty.
			result.Clear();
			XmlReader reader = null;
			try
			{
				// XmlReaderSettings class is used to specify the conformance level of an XmlReader
				XmlReaderSettings settings = null;
				// With an empty schema box and auto mode off, settings stays null and only
				// well-formedness is checked, ending in "XML is well formed".
				if( xsd.Text.Length > 0 || autoXsd.IsChecked.GetValueOrDefault())
				{
					settings = new XmlReaderSettings();
					settings.ValidationType = ValidationType.Schema;
					settings.CheckCharacters = true;
					settings.CloseInput = true;
					if( autoXsd.IsChecked.GetValueOrDefault())
					{
						// this logic allows imported/included (relative path) schemas to be found for automatic discovery
						if( xmlPath.Text.Length > 0)
						{
							// For example, with C:\data\a.xml the process working directory
							// becomes C:\data, so schemaLocation="types.xsd" resolves to
							// C:\data\types.xsd; the change stays after validation.
							var dir = System.IO.Path.GetDirectoryName( xmlPath.Text);
							if( !String.IsNullOrEmpty( dir) && Directory.Exists( dir))
							{
								Directory.SetCurrentDirectory( dir);
							}
						}
						// In auto mode the schema editor text is ignored, even if present; schemas
						// come from the document's location hints and inline schemas.
						settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
						settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
					}
					else
					{
						// A null namespace lets the schema's own targetNamespace be used; a broken
						// schema throws here, and the catch reports it.
						var schemaReader = XmlReader.Create( new StringReader( xsd.Text));
						settings.Schemas.Add( null, schemaReader);
					}
					settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
					settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessIdentityConstraints;
					// With a handler attached, errors and warnings go to the callback and reading
					// goes on; without one, the first error would throw.
					settings.ValidationEventHandler += ValidationCallBack;
				}
				// A null settings object gives a plain reader with default settings and no schema
				// validation.
				reader = XmlReader.Create( new StringReader( xml.Text), settings);
				// Read the data and do validation
				while( reader.Read()) {}
				// Only a run with no callback messages and no exception reaches this line with an
				// empty result.
				if (result.Text.Length == 0) result.Text = (settings == null ? "XML is well formed" : "XML is valid");
			}
			catch (Exception ex)
			{
				// A well-formedness error ends reading at that point; its message is added after
				// any validation messages gathered so far.
				result.Text += ex.Message;
			}
			finally
			{
				if (reader != null) reader.Close();
				// Runs even when validation fails, so "*" means edited since the last run, not
				// since the last success.
				xmlChanged = false;
				OnPropertyChanged( "XmlChanged");
				xsdChanged = false;
				OnPropertyChanged( "XsdChanged");
			}
		}

		void ValidationCallBack(object sender, ValidationEventArgs e)
		{
			result.Text = String.Format( "{0}{1}: {2}{3}{4}", result.Text,
				(e.Severity == XmlSeverityType.Error) ? "ERROR  " : "WARNING",
				e.Message,
				(e.Exception != null && !String.IsNullOrEmpty( e.Exception.SourceUri)) ? " [" + e.Exception.SourceUri + "] " : "",
				Environment.NewLine);
		}

		void about_Click(object sender, RoutedEventArgs e)
		{
			var dlg = new AboutBox();
			dlg.ShowDialog();
			dlg.Dispose();
		}

		void xmlPath_TextChanged(object sender, TextChangedEventArgs e)
		{
			XmlChecks();
		}

		void xsdPath_TextChanged(object sender, TextChangedEventArgs e)
		{
			XsdChecks();
		}

		void XmlChecks()
		{
			// Copy All and Save are both enabled exactly when the editor holds text.
			xmlCopyAll.IsEnabled = xmlSave.IsEnabled = xml.Document.TextLength > 0;
		}

		void XsdChecks()
		{
			xsdCopyAll.IsEnabled = xsdSave.IsEnabled = xsd.Document.TextLength > 0;
		}

		// INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		void OnPropertyChanged( string info)
		{
			// Copying the delegate first means a handler removed after the null check cannot leave
			// a null to invoke.
			var tmp = PropertyChanged;
			if (tmp != null) tmp(this, new PropertyChangedEventArgs( info));
		}

		void clearXml_Click(object sender, RoutedEventArgs e)
		{
			xml.Clear();
		}

		void clearXsd_Click(object sender, RoutedEventArgs e)
		{
			xsd.Clear();
		}
	}
}

// Plain stand-in for the AvalonEdit 4.x editor control, which the registry here does not serve:
// only the members that XML Validator uses. The editor is a WPF TextBox underneath, so typing,
// the clipboard commands, the caret and word wrap work; highlighting, line numbers, indentation
// and the display of folds, which are the renderer's part, are not rebuilt.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Indentation;

[assembly: XmlnsDefinition( "http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
	public class TextEditor : TextBox
	{
		public static readonly DependencyProperty WordWrapProperty = DependencyProperty.Register( "WordWrap",
			typeof( bool), typeof( TextEditor), new FrameworkPropertyMetadata( false, OnWordWrapChanged));

		public TextEditor()
		{
			AcceptsReturn = true;
			AcceptsTab = true;
			HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			Document = new TextDocument( this);
			TextArea = new TextArea();
			SelectionChanged += delegate { TextArea.Caret.OnPositionChanged(); };
		}

		public TextDocument Document { get; }
		public TextArea TextArea { get; }
		public int CaretOffset { get { return CaretIndex; } }
		public string SyntaxHighlighting { get; set; }
		public bool ShowLineNumbers { get; set; }

		public bool WordWrap
		{
			get { return (bool)GetValue( WordWrapProperty); }
			set { SetValue( WordWrapProperty, value); }
		}

		static void OnWordWrapChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var editor = (TextEditor)d;
			var wrap = (bool)e.NewValue;
			editor.TextWrapping = wrap ? TextWrapping.Wrap : TextWrapping.NoWrap;
			// A TextBox wraps only when it cannot scroll sideways.
			editor.HorizontalScrollBarVisibility = wrap ? ScrollBarVisibility.Disabled : ScrollBarVisibility.Auto;
		}
	}
}

namespace ICSharpCode.AvalonEdit.Document
{
	public class TextDocument
	{
		readonly TextBox editor;

		internal TextDocument(TextBox editor)
		{
			this.editor = editor;
		}

		public int TextLength { get { return editor.Text.Length; } }

		/// <summary>
		/// Line and column of an offset, both 1-based; "\r\n", "\n" and a lone "\r" each end a line.
		/// </summary>
		public TextLocation GetLocation(int offset)
		{
			var text = editor.Text;
			int line = 1, lineStart = 0;
			for (int i = 0; i < offset; i++)
			{
				if (text[i] == '\n' || (text[i] == '\r' && (i + 1 == text.Length || text[i + 1] != '\n')))
				{
					line++;
					lineStart = i + 1;
				}
			}
			return new TextLocation( line, offset - lineStart + 1);
		}
	}

	public struct TextLocation
	{
		public TextLocation(int line, int column)
		{
			Line = line;
			Column = column;
		}

		public int Line { get; }
		public int Column { get; }
	}
}

namespace ICSharpCode.AvalonEdit.Editing
{
	public class TextArea
	{
		public Caret Caret { get; } = new Caret();
		public IIndentationStrategy IndentationStrategy { get; set; }
	}

	public class Caret
	{
		public event EventHandler PositionChanged;

		internal void OnPositionChanged()
		{
			var tmp = PositionChanged;
			if (tmp != null) tmp( this, EventArgs.Empty);
		}
	}
}

namespace ICSharpCode.AvalonEdit.Indentation
{
	public interface IIndentationStrategy
	{
	}

	public class DefaultIndentationStrategy : IIndentationStrategy
	{
	}
}

namespace ICSharpCode.AvalonEdit.Folding
{
	public class FoldingManager
	{
		public static FoldingManager Install(TextArea textArea)
		{
			return new FoldingManager();
		}
	}

	public abstract class AbstractFoldingStrategy
	{
		public virtual void UpdateFoldings(FoldingManager manager, TextDocument document)
		{
		}
	}

	public class XmlFoldingStrategy : AbstractFoldingStrategy
	{
	}
}

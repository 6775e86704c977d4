/*
 * A text graphic built on Graphic. A single click is deferred through ClickWaitTimerUtility, so a
 * double click can stop it and go straight to caret editing. The deferred action either selects
 * the text or, in caret-edit mode, moves the caret. Caret and range selection find the clicked
 * character by turning each formatted character's box with its transform and testing the point.
 * The result is written into the focused TextBox's selection. Font setters write FontName into the
 * element's TextCharacters children and forward the value to the inner target.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Xml.Linq;

using GalvaVan.Graphic.TextCore;
using GalvaVan.Utilities;
using GalvaVan.Thumbs;
using GalvaVan.ViewModel;
using GalvaVan.Dictionary;
using GalvaVan.States;

namespace GalvaVan.Graphic
{
	/// <summary>
	/// TextGraphic.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class TextGraphic : Graphic
	{
		public const string DefaultName = "Text";
		public const string TypeName = "TextGraphic";

		/// <summary>
		/// These hooks are assigned from outside this class. While a hook is null, calling it does
		/// nothing.
		/// </summary>
		public static Action SetTextEditState = null;
		public static Action SetSelectionState = null;

		public static void GraphicToolbarDrawText()
		{
			if (SetTextEditState != null) SetTextEditState();
		}

		public static void GraphicToolbarSelection()
		{
			if (SetSelectionState != null) SetSelectionState();
		}

		/// <summary>
		/// This is the caret index that a range selection is anchored to. SetCaret sets it and
		/// SetAreaSelect reads it. It is static, so all text graphics share it.
		/// </summary>
		private static int SelectStartCnt = 0;
		/// <summary>
		/// This runs after the click-wait delay unless a double click has stopped the timer. It
		/// repeats the base single and multi selection rules for text.
		/// </summary>
		private static Action<Object> textGraphicTimer = delegate(Object x)
		{
			if ((x as Graphic).IsEditCurveMode()) return;
			
			XElement xml = (x as Graphic).DataContext as XElement;

			if ((x as Graphic).IsMultiSelectedMode() == true)
				(x as Graphic).SelectComplexGraphic(xml);
			else
			{
				if ((MouseInputState.Current() != MouseInputState.Mode.EditCaret) &&
					 ((x as Graphic).ShowDecorator == false))
				{
					SelectorUtility.Instance.UnSelectedAllItems();
					SelectorUtility.Instance.AddSelectedItem(x as Graphic);
					MasterDesignViewModel.GetInstance().AddSelectedDocument(xml);
					XElementUtility.SetXElementIsDecorate(xml, true);
					(x as Graphic).PreviousPoint = new Point(-(x as Graphic).PreviousPoint.X, -(x as Graphic).PreviousPoint.Y);
					MasterDesignViewModel.GetInstance().SelectContextBar(xml);
				}
				else if(MouseInputState.Current() == MouseInputState.Mode.EditCaret)
				{
					// In caret-edit mode, a single click only moves the caret.
					EditMode(x as TextGraphic, Mouse.GetPosition(x as Graphic));
				}				
			}
				
		};

		public TextGraphic()
		{
			InitializeComponent();
            // A text put straight into editing is the selected item the context bar styles.
            target.act = delegate(bool x) { if (x) SelectorUtility.Instance.AddSelectedItem(this); XElementUtility.SetXElementIsEditDecorate(DataContext as XElement, x); };
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);
		}

		protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			base.OnMouseDoubleClick(e);

			// Stopping the timer keeps the pending single-click selection from also running after
			// the double click.
			ClickWaitTimerUtility.Stop();
			MasterDesignViewModel.GetInstance().SelectContextBar(this.DataContext as XElement);
			SelectorUtility.Instance.UnSelectedAllItems();
			EditMode(this, e.GetPosition(this));
		}

		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);
			_prevPoint = XElementUtility.GetXElementTopLeft(this.DataContext as XElement);

			// Only the first click of a sequence arms the timer. The double-click handler takes
			// over from there.
			if (e.ClickCount == 1)
			{
				ClickWaitTimerUtility.Callback(textGraphicTimer, this);
				ClickWaitTimerUtility.Start();
			}
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			// A zero-sized arrange pass, such as one before layout has sized the control, uses the
			// size stored on the element.
			if (arrangeBounds.Width == 0 && arrangeBounds.Height == 0)
				return base.ArrangeOverride(XElementUtility.GetXElementWidthHeight(this.DataContext as XElement));

			return base.ArrangeOverride(arrangeBounds);
		}

		public static void EditMode(TextGraphic textGraphic, Point p)
		{
			// The text before the edit is the undo point, pushed when the edit is committed
			// (GraphicToolbarViewModel.ShowTextResizeAdorner); a click that only moves the caret
			// keeps it.
			if (!(textGraphic.adorner is GalvaVan.Adorners.TextEditAdorner))
				MasterDesignDataModel.GetInstance().SetPreviousDocument();
			SelectorUtility.GetInstance().AddSelectedItem(textGraphic);
			
			if (textGraphic.ShowDecorator == true)
				XElementUtility.SetXElementIsDecorate(textGraphic.DataContext as XElement, false);

			SetCaret(textGraphic, p);

			GraphicToolbarDrawText();
		}

		public static void SetAreaSelect(TextGraphic textGraphic, Point p)
		{
			XElementUtility.SetXElementIsEditDecorate(textGraphic.DataContext as XElement, true);
			// For each character box that contains p, the selection runs from the anchor through
			// that character. If the character is at or after the anchor, p must be in its right
			// half: anchor 2, right half of char 5 gives Select(2,4). If the character is before
			// the anchor, p must be in its left half: anchor 5, char 2 gives Select(2,3).
			for (int i = 0; i < textGraphic.target.formattedChars.Count; i++)
			{
				Rect rect = new Rect(0, 0, textGraphic.target.formattedChars[i].Width, textGraphic.target.formattedChars[i].Height);
				rect.Transform(textGraphic.target.transformCollection[i].Value);
				if (rect.Contains(p))
				{
					TextBox txt = Keyboard.FocusedElement as TextBox;
					if (txt != null)
					{
						if (SelectStartCnt <= i)
						{
							rect.X = rect.Left + rect.Width / 2;
							if (rect.Contains(p) == true)
								txt.Select(SelectStartCnt, i - SelectStartCnt + 1);
						}
						else
						{
							rect.Width = rect.Width / 2;
							if (rect.Contains(p) == true)
								txt.Select(i, SelectStartCnt - i);
						}
					}
				}
			}
		}
		private static void SetCaret(TextGraphic textGraphic, Point p)
		{
			XElementUtility.SetXElementIsEditDecorate(textGraphic.DataContext as XElement, true);
			for (int i = 0; i < textGraphic.target.formattedChars.Count; i++)
			{
				Rect rect = new Rect(0, 0, textGraphic.target.formattedChars[i].Width, textGraphic.target.formattedChars[i].Height);
				rect.Transform(textGraphic.target.transformCollection[i].Value);
				if (rect.Contains(p))
				{
					// A point in the right half puts the caret after the character. Example: the
					// right half of char 3 gives SelectionStart 4 and anchor 4.
					int rightPart = 0;
					// 캐럿을 클릭한 좌표가 텍스트 문자의 왼쪽 부분에 해당
					rect.Width = rect.Width / 2;
					if (rect.Contains(p) == false)
					   rightPart = 1;

					// The caret goes into whichever TextBox has keyboard focus. Without one,
					// nothing is changed.
					TextBox txt = Keyboard.FocusedElement as TextBox;
					if (txt != null)
					{
						txt.SelectionStart = i + rightPart;
						SelectStartCnt = i + rightPart;
						txt.SelectionLength = 0;
					}
					
					// The first character box that contains the point decides the caret position.
					return;
				}
			}
		}

		public FontFamily FontFamily
		{
			get { return target.FontFamily; }
			set {
				if (target.SelectionLength == 0)
				{
					// 텍스트 전체에 FontName 을 설정
					ModifyFontName(0, target.Text.Length, target.Text, value.Source); }
				else
				{
					// 선택된 부분의 텍스트에 FontName 을 설정
					ModifyFontName(target.SelectionStart, target.SelectionLength, target.Text, value.Source);
				}
					// The target takes the whole font family after the element's per-character
					// names are written.
					target.FontFamily = value;
				}
			}
		
		private void ModifyFontName(int start, int length, string compare, string fontname)
		{
			// The i-th TextCharacters child is updated for each index in the range. ElementAt
			// throws if there are fewer children than start + length.
			for (int i = start; i < start + length; i++)
			{
				(this.DataContext as XElement).Elements("TextCharacters").ElementAt(i).Attribute("FontName").Value = fontname;
			}
		}
		public FontStyle FontStyle
		{
			get { return target.FontStyle; }
			set {
				target.FontStyle = value;
			}
		}
		public double FontPoint
		{
			get { return target.FontPoint; }
			set { target.FontPoint = value; }
		}
		public int LineAliment
		{
			get { return target.LineAliment; }
			set { target.LineAliment = value; }
		}

		public void MeasureTextSize()
		{
			// Without curve data there is nothing to measure, so the element keeps its stored
			// size.
			if (target.CurveGraphic == null || (target.CurveGraphic.targetPath.Data as PathGeometry).Figures.First() == null)
				return;

			 var size = target.MeasureTextSize();
			 // The measured size is stored on the element. GenerateGraphicRender later arranges
			 // the target to this size.
			 XElementUtility.SetXElementWidthHeight(this.DataContext as XElement, size.Width, size.Height);

			// While the text tool is active the text's hit path follows its new shape, so the text
			// can be clicked again for editing.
			var xml = this.DataContext as XElement;
			if (MouseInputState.Current() == MouseInputState.DRAW_TEXT && XElementUtility.GetAttribute(xml, "Text") != "")
			{
				double baseline = 0;
				DrawTextThumb.Instance.InvalidateAdorner(XElementUtility.XParserInt(xml, "PropertyId"), XElementUtility.GetXElementTopLeft(xml),
					GalvaVan.GraphicTool.GraphicTextTool.ExtractPathGeometry(xml, ref baseline));
			}
		}

		protected override void TransitionAdorner(DependencyPropertyChangedEventArgs args)
		{
			// The text is measured first, so the adorner it switches to fits the current text
			// size.
			MeasureTextSize();
			base.TransitionAdorner(args);
		}

		public override void GenerateGraphicRender()
		{
			// The target is laid out at the element's stored size and redrawn right away, instead
			// of waiting for the next layout pass.
			target.Arrange(new System.Windows.Rect(new System.Windows.Point(0d, 0d), XElementUtility.GetXElementWidthHeight(this.DataContext as XElement)));
            target.UpdateLayout();
            target.InvalidateVisual();
			// The move thumb undoes the text's skew and rotation, as the box it draws has them.
			if (moveThumb != null) moveThumb.InverseTransform = this.RenderTransform.Inverse as Transform;
		}

		////////////////////////////////////////////////////////////////////////////
		/// 텍스트 그래픽에 대한 기본 커브데이터를 생성한다.
		public void CreateDefaultCurve()
		{
			target.CreateDefaultCurve();
		}

		public override void VisualizationGraphic()
		{
			// Before Loaded has found the thumb, visibility changes do nothing. Otherwise the
			// thumb is fit to its target bounds and the text is redrawn.
			if (null == this.moveThumb) return;

			this.moveThumb.FillTargetBound();
			GenerateGraphicRender();
		}

	}	// class 
}

/*
 * Edits a TextGraphic's text in place through a hidden TextBox laid over it, and keeps the
 * graphic's XML element in step with that text. The TextBox is invisible and cannot be hit. Its
 * Text is bound two-way to the graphic's target. Key and text-input handlers run before the
 * TextBox applies each edit, and they insert or delete the matching TextCharacters and TextLines
 * child records at the pre-edit caret. OnRender draws a blinking caret and a selection highlight
 * with the target's per-character transforms. Losing focus writes the text back to the Text
 * attribute, or removes an empty text from the design document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GalvaVan.Utilities;
using GalvaVan.Graphic;
using System.Xml.Linq;
using GalvaVan.GraphicTool;
using GalvaVan.ViewModel;
using System.Windows.Threading;
using GalvaVan.Dictionary;
using GalvaVan.Thumbs;
namespace GalvaVan.Adorners
{
    // 描画データのフィードバックを表すクラス
    public class TextEditAdorner : Adorner
    {

        private const double _caretPenThickness = 1.0583333333333331;

        /// <summary>
        /// Holds the one Canvas that wraps the TextBox; VisualChildrenCount and GetVisualChild
        /// expose it, which puts the TextBox in the adorner's visual tree.
        /// </summary>
        private VisualCollection _visualChildren;
        /// <summary>
        /// Takes keyboard input while hidden (opacity 0, no hit testing), so its Text, CaretIndex
        /// and selection are the reference for every record edit below.
        /// </summary>
        private TextBox _textBox;

        private Canvas _canvas;

        // 点滅のためのアニメーション
        private AnimationClock _clock;
        public double FontPoint { get; set; }
        /// <summary>
        /// Static, so every TextEditAdorner shares it. It is set when Return is pressed during IME
        /// composition and cleared once the next committed text is inserted.
        /// </summary>
        static bool imeProcessed = false;


        /// <summary>
        /// True between a left button press and its release on the adorner; OnRender passes it to
        /// the type-specific render callback.
        /// </summary>
        private bool _isCaptured;

        /// <summary>
        /// The adorned element must be a TextGraphic, because SetBinding and every handler cast
        /// AdornedElement to it. The TextBox must exist before SetBinding binds its Text.
        /// </summary>
        public TextEditAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _visualChildren = new VisualCollection(this);

            _clock = CreateAnimationClock();

            // テキストボックス
            BuildTextBox();

            // The TextBox edits the text shown by the adorned text graphic.
            SetBinding();
        }

        /// <summary>
        /// The TextBox gets both logical and keyboard focus because it cannot be clicked with hit
        /// testing off, and key events reach the handlers only while it holds keyboard focus.
        /// </summary>
        public void ChildrenFocus()
        {
            _textBox.Focus();
            Keyboard.Focus(_textBox);
        }
        /// <summary>
        /// Handles committed text. With the IME on, input is ignored until a Return has confirmed
        /// the composition. The records of a selection are deleted first, then the new text's
        /// records go in at the caret. The event is not marked handled, so the TextBox still
        /// inserts the text itself.
        /// </summary>
        public void OnPreviewTextInput(object sender,TextCompositionEventArgs e)
        {

            if (InputMethod.Current.ImeState == InputMethodState.On)
            {
                if (!imeProcessed)
                {
                    return;
                }
            }

            if (_textBox.SelectionLength > 0)
            {
                DeleteEOL(0, 0, '\r');
            }
            SendTextCharacters(e.Text);
            imeProcessed = false;

        }

        /// <summary>
        /// 挿入によって後に調整する
        /// The record the insert goes after; below 0 it goes before the first record.
        /// </summary>
        /// <param name="caret"></param>
        /// <returns></returns>
        private int AftertSelfIndex(int caret,int insertcount)
        {
            // Caret 3 with no IME count gives 3 - 1 = 2, the third record, so the new records
            // follow it; caret 0 gives -1. After an IME commit of 2 characters at caret 5 the
            // result is 5 - 3 = 1.
            return caret - (insertcount + 1);
        }

        /// <summary>
        /// XMLに文字列を挿入
        /// </summary>
        /// <param name="text"></param>
        private void SendTextCharacters(string text)
        {
            List<XElement> insert = new List<XElement>();

            // Makes one TextCharacters record per character, in order.
            foreach(var character in text.ToCharArray())
            {
                insert.Add(GraphicTextTool.CreateChar(character));
            }


            var xCharas = ((this.AdornedElement as TextGraphic).DataContext as XElement).Elements("TextCharacters");
            // With no records yet, the new ones are appended to the graphic element and the caret
            // plays no part.
            if (xCharas == null || xCharas.Count() == 0)
            {
                ((this.AdornedElement as TextGraphic).DataContext as XElement).Add(insert);
                return;
            }
            // After an IME commit the inserted count is passed to AftertSelfIndex.
            this.AddAtCaret(xCharas, insert, AftertSelfIndex(_textBox.CaretIndex, imeProcessed ?insert.Count():0));


        }


        #region "オーバーライドメソッド"

        protected override Size MeasureOverride(Size constraint)
        {
            
            // アドーン対象要素に適した大きさを求める
            (AdornedElement).Measure(constraint);
            // The width follows the adorned graphic and the height follows the TextBox's desired
            // height.
            _textBox.Measure(constraint);

            // 要素をアドーンする場合、要素のサイズと同じに設定しておく
            var arrange = AdornedElement.DesiredSize;

            //  新しい大きさを返す
            return new Size(arrange.Width, _textBox.DesiredSize.Height);
        }

        /// <summary>
        /// Places the TextBox at a small fixed offset from the adorner's origin, at the adorner's
        /// full size.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            

            // テキストボックスの配置をする
            this._textBox.Arrange(new Rect(-5, -3, finalSize.Width, finalSize.Height));

            // このアドーンの大きさは変えないので、そのまま返す
            return finalSize;
        }

        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // With no per-character transform on the target, nothing is drawn: no caret, no
            // selection and no type-specific feedback.
            if ((this.AdornedElement as TextGraphic).target.transformCollection.Count == 0)
            {
                return;
            }
            // キャレットが正常な位置に表示するために変換をする
            drawingContext.PushTransform((this.AdornedElement as TextGraphic).target.GetTransform(_textBox.CaretIndex));

            // キャレットの描画
            Pen pen = new Pen(new SolidColorBrush(Colors.Black), _caretPenThickness);

            // 不透明度のプッシュ
            drawingContext.PushOpacity(1.0, _clock);

            // The caret is a vertical line from the origin of the caret character's transform, and
            // its length scales with the graphic's FontPoint. The opacity driven by _clock makes
            // it blink.
            Point ptTop = new Point(0, 0);

            drawingContext.DrawLine(pen, ptTop,
                new Point(ptTop.X, ptTop.Y + (this.AdornedElement as TextGraphic).FontPoint * 0.35277777777777775));

            // 不透明度のポップ
            drawingContext.Pop();

            // Only the caret transform is still pushed at this point. DrawSelectionMark pops it
            // first, so the selection boxes use their own transforms and the callback below draws
            // untransformed.
            this.DrawSelectionMark(drawingContext);

            // Looks up the drawing routine by the adorned element's runtime type name and passes
            // it the mouse-press state.
            AdornerOnRenderDictionary.Instance[AdornedElement.GetType().Name](AdornedElement,drawingContext,_isCaptured);
        }

        #endregion

        #region "編集のための機能works"

        private void BuildTextBox()
        {
            _textBox = new TextBox();
            _textBox.Opacity = 0.0;
            _textBox.IsHitTestVisible = false;
            // Lets the TextBox hold CR LF breaks, which match the CR and LF records the Return
            // handler adds.
            _textBox.AcceptsReturn = true;
            

            _canvas = new  Canvas();
            _canvas.Children.Add(_textBox);
            _visualChildren.Add(_canvas);


            _textBox.TextChanged += _textBox_TextChanged;
            _textBox.SelectionChanged += _textBox_SelectionChanged;
            // Registered for PreviewKeyDown alone, so each key reaches _textBox_KeyDown once,
            // before the TextBox changes its text and caret.
            _textBox.PreviewKeyDown += _textBox_KeyDown;
            _textBox.LostFocus += _textBox_LostFocus;

            // The handler is attached to the adorner, so the tunnelling text-input event reaches
            // it on the way to the TextBox inside.
            TextCompositionManager.AddPreviewTextInputHandler(this,OnPreviewTextInput);
                
        }

        void _textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // 文字の不具合を防ぐためにレンダータイミングに処理させる。
            this.Dispatcher.BeginInvoke(
      DispatcherPriority.Render,
      new Action(delegate ()
      {
          // The redraw is queued at Render priority instead of running inside the event, so the
          // caret and selection are drawn from the TextBox state after the change has finished.
          this.InvalidateVisual();
      }));


        }

        /// <summary>
        /// ロストフォーカスによりXMLをクリアする
        /// </summary>
        public void _textBox_LostFocus(object sender,RoutedEventArgs e)
        {
            // An editor already replaced by a new one on the same text (a click that moves the
            // caret) leaves the text and its edit state to the new one.
            if ((this.AdornedElement as TextGraphic).adorner != this && (this.AdornedElement as TextGraphic).adorner is TextEditAdorner)
            {
                return;
            }
            string text = (this.AdornedElement as TextGraphic).target.Text;
            
            // The edit decoration is cleared in both outcomes, including when an empty text is
            // removed.
            XElementUtility.SetXElementIsEditDecorate((this.AdornedElement as TextGraphic).DataContext as XElement, false);
            
            // An empty text is not kept. It is removed from the design document if still present,
            // the object manager is refreshed from the document, and nothing is written back.
            if (text == "")
            {
                if (MasterDesignDataModel.GetInstance().DesignDocument.Contains((this.AdornedElement as TextGraphic).DataContext as XElement))
                {
                    MasterDesignDataModel.GetInstance().DesignDocument.Remove((this.AdornedElement as TextGraphic).DataContext as XElement);
                    MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);
                    // The text tool's hit path over the removed text goes too.
                    DrawTextThumb.Instance.InvalidateAdorner(XElementUtility.XParserInt((this.AdornedElement as TextGraphic).DataContext as XElement, "PropertyId"), new Point(), null);

                }
                return;
            }
            
            ((this.AdornedElement as TextGraphic).DataContext as XElement).Attribute("Text").Value = text;
            // Rebuilds the records only when their count no longer matches the text length.
            this.ReregistrationCharacter(text);
            (this.AdornedElement as TextGraphic).MeasureTextSize();
            
        }


        /// <summary>
        /// Compares counts only, so records of the same number but with other characters stay as
        /// they are. On a rebuild, all TextCharacters records are removed and new ones are appended
        /// at the end of the graphic element, after any other children.
        /// </summary>
        private void ReregistrationCharacter(string value)
        {
            var xElementsList = ((this.AdornedElement as TextGraphic).DataContext as XElement).Elements("TextCharacters");
            if (xElementsList.Count() != value.Length)
            {
                xElementsList.Remove();

                List<XElement> insert = new List<XElement>();

                foreach(var character in value)
                {
                    insert.Add(GraphicTextTool.CreateChar(character));
                }
                ((this.AdornedElement as TextGraphic).DataContext as XElement).Add(insert);
            }
        }

        /// <summary>
        /// Uses TwoWay with PropertyChanged: every change to the TextBox text, typed or set in
        /// code, goes straight to the target's Text, and changes to the target show in the TextBox.
        /// </summary>
        public void SetBinding()
        {
            Binding binding = new Binding("Text");

            binding.Mode = BindingMode.TwoWay;

            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            binding.Source = (this.AdornedElement as TextGraphic).target;

            this._textBox.SetBinding(TextBox.TextProperty, binding);
        }

        /// <summary>
        /// Runs before the TextBox applies the key, so CaretIndex, Text and the selection still
        /// hold their pre-edit values, and the record edits here mirror what the TextBox does next.
        /// Only Return is marked handled; for every other key the TextBox still makes its own
        /// change.
        /// </summary>
        private void _textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Saves the caret before anything changes, because the TextBox text is set below.
                // One TextLines record is appended at the end of the element for the break,
                // wherever the caret is, while the CR and LF records go in at the caret.
                int caret = this._textBox.CaretIndex;
                ((this.AdornedElement as TextGraphic).DataContext as XElement).Add(GraphicTextTool.CreateLine());
                List<XElement> insert = new List<XElement>();
                
                foreach(var character in "\r\n".ToCharArray())
                {
                    insert.Add(GraphicTextTool.CreateChar(character));
                }
                this.InsertChars(insert, 2);
                // The TextBox gets the same CR LF pair, after the records (InsertChars reads the
                // caret), and the key is handled so the TextBox does not add a second break.
                _textBox.Text = _textBox.Text.Insert(caret, "\r\n");
                _textBox.CaretIndex = caret + 2;
                e.Handled = true;
                return;
            }
            // Cut takes only a selection: with none the TextBox removes nothing.
            else if (e.Key == Key.Delete || (e.Key == Key.X && KeyInputUtility.IsCtrlDown() && _textBox.SelectionLength > 0))
            {
                // Delete and Cut both remove forward from the caret, so '\r' is the half of a CR
                // LF pair met first.
                DeleteEOL(0, 0, '\r');
                return;
            }
            else if (e.Key == Key.Back)
            {
                // Backspace at the start has nothing before it to delete (a selection there still
                // goes).
                if (_textBox.CaretIndex == 0 && _textBox.SelectionLength == 0)
                {
                    return;
                }
                // Backspace removes the character before the caret; when that character is the LF
                // of a break, the CR two places back goes too.
                DeleteEOL(1, 2, '\n');
                return;
            }

            else if (e.Key == Key.Space)
            {
                Console.Write("_textBox_KeyDown Space\n");
                
                List<XElement> insert = new List<XElement>();

                // With the IME on, a space is typed as the ideographic space U+3000.
                if (System.Windows.Input.InputMethod.Current.ImeState == System.Windows.Input.InputMethodState.On)
                {
                    insert.Add(GraphicTextTool.CreateChar('\u3000'));
                    
                }
                else
                {
                    insert.Add(GraphicTextTool.CreateChar(' '));
                }
                
                // A space replaces a selection, as other typed text does.
                if (_textBox.SelectionLength > 0)
                {
                    DeleteEOL(0, 0, '\r');
                }

                // The offset 2 applies only while imeProcessed is set; at caret 4 it gives index 1
                // instead of 3.
                this.InsertChars(insert, 2);
                return;
            }
            else if (e.ImeProcessedKey == Key.Return)
            {
                // A Return during composition only flags the commit. The committed text arrives
                // through OnPreviewTextInput, which inserts it and clears the flag.
                imeProcessed = true;
                return;
            }
            else if (e.Key == Key.V && KeyInputUtility.IsCtrlDown())
            {
                if (!System.Windows.Clipboard.ContainsText())
                {
                    return;
                }
                // Reads the text here only to screen it; it is read again when inserted.
                string clipboradText = System.Windows.Clipboard.GetText();
                
                // クリップボードに文字列があったとしても、それがRWorks文字列かどうか判別し
                // RWorks文字列であれば拒否する
                if (clipboradText.Contains("<R-Wroks_Document>\r\n"))
                {
                    System.Windows.Clipboard.Clear();
                    return;
                }

                // Pasted text replaces a selection, as typed text does.
                if (_textBox.SelectionLength > 0)
                {
                    DeleteEOL(0, 0, '\r');
                }
                // The key is not handled, so the TextBox pastes the same text after its records
                // have been inserted at the caret.
                SendTextCharacters(System.Windows.Clipboard.GetText());
                return;
            }


        }

        /// <summary>
        /// XMLへの文字の挿入とTextBox.Insertと同期
        /// </summary>
        /// <param name="insert"></param>
        /// <param name="offset"></param>
        private void InsertChars(List<XElement> insert, int offset)
        {
            var xCharas = ((this.AdornedElement as TextGraphic).DataContext as XElement).Elements("TextCharacters");
            // An element with no records yet takes the new ones at its end.
            if (xCharas == null || xCharas.Count() == 0)
            {
                ((this.AdornedElement as TextGraphic).DataContext as XElement).Add(insert);
                return;
            }
            var xChars = ((this.AdornedElement as TextGraphic).DataContext as XElement).Elements("TextCharacters");

            this.AddAtCaret(xChars, insert, AftertSelfIndex(_textBox.CaretIndex, imeProcessed ? offset:0));

        }

        /// <summary>
        /// Puts the records after the one at afterSelfIdx, or before the first one when the caret is
        /// at the start.
        /// </summary>
        private void AddAtCaret(IEnumerable<XElement> xChars, List<XElement> insert, int afterSelfIdx)
        {
            // An index of -1 (caret 0) puts the records before the first one. Otherwise ElementAt
            // needs afterSelfIdx to be below the record count.
            if (afterSelfIdx < 0)
            {
                xChars.First().AddBeforeSelf(insert);
                return;
            }
            xChars.ElementAt(afterSelfIdx).AddAfterSelf(insert);
        }
        /// <summary>
        /// BackSpace、X、Deleteの処理
        /// </summary>
        /// <param name="findDirection"></param>
        /// <param name="deletePairChar"></param>
        /// <param name="compareChar"></param>
        private void DeleteEOL(int findDirection, int deletePairChar, char compareChar)
        {
            // findDirection is 0 to remove the character at the caret and 1 to remove the one
            // before it. deletePairChar is how far back from the caret the other half of a CR LF
            // pair lies, and compareChar is the half that starts pair removal. An empty text has
            // no records to remove.
            if (_textBox.Text.Length == 0)
            {
                return;
            }

            // At the end of the text there is nothing after the caret for Delete to remove.
            if (findDirection == 0 && _textBox.Text.Length == _textBox.CaretIndex)
            {
                return;
            }

            // A selection goes whole: its records, and the TextLines record of each line break in
            // it (counted as below).
            if (_textBox.SelectionLength > 0)
            {
                var element = (this.AdornedElement as TextGraphic).DataContext as XElement;
                // The line breaks before the selection give the index of the TextLines record to
                // remove. Each pass deletes the record at SelectionStart because later records
                // shift down. Example: in "ab\r\ncd" with "b\r\nc" selected, four records go at
                // index 1 and TextLines[0] goes once.
                int breaks = _textBox.Text.Substring(0, _textBox.SelectionStart).Count(character => character == '\n');
                foreach (char character in _textBox.SelectedText)
                {
                    GraphicTextTool.DeleteChar(element, _textBox.SelectionStart);
                    if (character == '\n')
                    {
                        element.Elements("TextLines").ElementAt(breaks).Remove();
                    }
                }
                return;
            }

            // Outside a selection this is always 1.
            int delete = (_textBox.SelectionLength == 0) ? 1 : _textBox.SelectionLength;

            // Math.Max keeps the index at 0 or above.
            GraphicTextTool.DeleteChar((this.AdornedElement as TextGraphic).DataContext as XElement, Math.Max(_textBox.CaretIndex - findDirection, 0));

            if (delete == 1)
            {
                // A CR LF break is removed as a pair. The earlier occurrences of the same half
                // locate the break's TextLines record, then the other half's record is deleted.
                // Backspace at caret 4 in "ab\r\ncd" deletes record 3 (LF), finds no earlier LF,
                // removes TextLines[0], then deletes record 2 (CR). For Delete on a CR, the LF has
                // shifted to the caret index, which deletePairChar 0 reaches.
                if (_textBox.Text.ToCharArray()[_textBox.CaretIndex - findDirection] == compareChar)
                {
                    string compareString = _textBox.Text.Substring(0, _textBox.CaretIndex - findDirection);
                    int findCount = 0;

                    foreach(char character in compareString)
                    {
                        if (character == compareChar)
                        {
                            findCount++;
                        }
                    }
                    ((this.AdornedElement as TextGraphic).DataContext as XElement).Elements("TextLines").ElementAt(findCount).Remove();
                    GraphicTextTool.DeleteChar((this.AdornedElement as TextGraphic).DataContext as XElement, _textBox.CaretIndex - deletePairChar);
                }
            }

        }


        void _textBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            (this.AdornedElement as TextGraphic).target.SelectionStart = _textBox.SelectionStart;
            (this.AdornedElement as TextGraphic).target.SelectionLength = _textBox.SelectionLength;

            // Mirrors the TextBox selection onto the target and redraws so the highlight follows
            // it.
            this.InvalidateVisual();
        }

        #endregion

        #region "アニメーター"
        private AnimationClock CreateAnimationClock()
        {
            // Opacity rises from 0 to 1 over one second, and AccelerationRatio 1 makes the whole
            // rise speed up. It then restarts at 0, so the caret fades in and vanishes once a
            // second.
            DoubleAnimation animation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(1)));

            animation.AccelerationRatio = 1.0;

            animation.RepeatBehavior = RepeatBehavior.Forever;

            return animation.CreateClock();

        }

        #endregion

        /// <summary>
        /// 選択マークの表示
        /// </summary>
        /// <param name="drawingContext"></param>
        private void DrawSelectionMark(DrawingContext drawingContext)
        {
            // 変換を全部殺す
            drawingContext.Pop();

            int selectionStart = _textBox.SelectionStart;
            int selectionLength = _textBox.SelectionLength;
            // The pop above runs even with nothing selected, which balances the caret transform.
            if (selectionLength == 0)
            {
                return;
            }

            // Each selected character gets its own box, sized to its formatted text and placed by
            // its own transform.
            for (int i = 0; i < selectionLength; i++)
            {
                var text = (this.AdornedElement as TextGraphic).target.GetFormattedText(selectionStart);

                
                drawingContext.PushTransform((this.AdornedElement as TextGraphic).target.GetTransform(selectionStart));

                SolidColorBrush back = new SolidColorBrush(Colors.Green);
                back.Opacity = 0.2;
                drawingContext.DrawRectangle(back, null, new Rect(0, 0, text.Width, text.Height));

                drawingContext.Pop();
                selectionStart++;
            }


        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // OnRender passes this flag to the type-specific render callback.
            _isCaptured = true;
        }
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            _isCaptured = false;
        }

    }
}

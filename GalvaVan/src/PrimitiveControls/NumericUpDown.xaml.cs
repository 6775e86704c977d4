/*
 * An integer spinner control that keeps Value between Mininum and Maximum and shows it in
 * textBlock1. Every write to Value is clamped by CoerceValue, and the change callback then copies
 * the clamped number into the text box. The plus and minus handlers step Value by one inside the
 * bounds, and typed text is parsed, clamped and stored back into Value. Maximum and Mininum are
 * stored exactly as given, and their change callbacks do nothing, so changing a bound does not
 * re-clamp an existing Value. CheckTextBoxInput checks the box's text against the narrower of the
 * control's bounds and the caller's bounds.
 */
namespace GalvaVan.PrimitiveControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;


    public partial class NumericUpDown : UserControl
    {
        public const int MAX_DEFAULT = 99;

        #region property

        /// <summary>
        /// Defaults to 0 and binds two-way; each set passes through CoerceValue before
        /// OnValuablePropertyChanged refreshes the text.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(NumericUpDown),
                new FrameworkPropertyMetadata(0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(OnValuablePropertyChanged),
                    new CoerceValueCallback(CoerceValue)));

        /// <summary>
        /// Defaults to 10; CoerceMaxMin returns any value unchanged, so nothing keeps Maximum at or
        /// above Mininum.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
           DependencyProperty.Register("Maximum", typeof(int), typeof(NumericUpDown),
               new FrameworkPropertyMetadata(10,
                   FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                   new PropertyChangedCallback(OnMaximumPropertyChanged),
                   new CoerceValueCallback(CoerceMaxMin)));

        /// <summary>
        /// Registered under the name "Mininum", which bindings must use exactly as spelled;
        /// defaults to 1.
        /// </summary>
        public static readonly DependencyProperty MininumProperty =
          DependencyProperty.Register("Mininum", typeof(int), typeof(NumericUpDown),
              new FrameworkPropertyMetadata(1,
                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                  new PropertyChangedCallback(OnMininumPropertyChanged),
                  new CoerceValueCallback(CoerceMaxMin)));

        #endregion

        #region property

        public int Maximum
        {
            get { return (int)this.GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Mininum
        {
            get { return (int)this.GetValue(MininumProperty); }
            set { SetValue(MininumProperty, value); }
        }

        public int Value
        {
            get
            {
                return (int)this.GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
                // Bindings call SetValue directly and skip this line. Code callers write the raw
                // argument here, which textBlock1_TextChanged then parses and clamps again, so
                // Value = 50 with Maximum 10 ends with the text "10".
                this.textBlock1.Text = value.ToString();
            }
        }

        #endregion

        public NumericUpDown()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Steps up only while below Maximum.
        /// </summary>
        private void ValuePlus(object sender, RoutedEventArgs e)
        {
            if (this.Value < this.Maximum)
                ++this.Value;
        }

        /// <summary>
        /// Steps down only while above Mininum.
        /// </summary>
        private void ValueMinus(object sender, RoutedEventArgs e)
        {
            if (this.Value > this.Mininum)
                --this.Value;
        }

        public void SetText(string text)
        {
            this.textBlock1.Text = text;
        }



        #region property update

        /// <summary>
        /// Runs after coercion, so e.NewValue is already clamped.
        /// </summary>
        private static void OnValuablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown thisObj = d as NumericUpDown;
            thisObj.SetText(e.NewValue.ToString());
        }

        private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        private static void OnMininumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }


        #endregion

        #region coerce check

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            NumericUpDown thisObj = d as NumericUpDown;
            return CoerceCheck(thisObj, (int)baseValue);
        }

        /// <summary>
        /// Shared by Maximum and Mininum.
        /// </summary>
        private static object CoerceMaxMin(DependencyObject d, object baseValue)
        {
            return (int)baseValue;
        }

        /// <summary>
        /// Clamps buf into Mininum..Maximum. With 1..10, 15 gives 10, -3 gives 1 and 7 stays 7. The
        /// minimum check runs last, so if Mininum is 5 and Maximum is 3, the value 4 gives 5.
        /// </summary>
        private static int CoerceCheck(NumericUpDown numericUpDowm, int buf)
        {
            int num = buf;
            if (num >= numericUpDowm.Maximum)
            {
                num = numericUpDowm.Maximum;
            }
            if (num <= numericUpDowm.Mininum)
            {
                num = numericUpDowm.Mininum;
            }
            return num;
        }

        #endregion



        /// <summary>
        /// Non-numeric text stays in the box and Value keeps its last number. Typing 15 with
        /// Maximum 10 stores 10, and the setter rewrites the box to "10".
        /// </summary>
        private void textBlock1_TextChanged(object sender, TextChangedEventArgs e)
        {
            int buf = 0;
            if (Int32.TryParse(this.textBlock1.Text, out buf))
            {
                this.Value = CoerceCheck(this, buf);
            }
        }

        /// <summary>
        /// テキストボックスの入力値をチェックする。
        /// 異常な値の場合メッセージを表示し、最頻値を表示する。
        /// </summary>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <param name="dlg">オーナー</param>
        /// <param name="dVal">値</param>
        public bool CheckTextBoxInput(double min, double max, Window dlg, out double dVal)
        {
            double dTmp = 0;
            dVal = 0;

            // Narrows to the overlap of both ranges. With bounds 1..10, min 0 and max 5.7, the
            // check runs over 1..5, because the int cast truncates.
            int shortestMin = this.Mininum;
            int longestMax = this.Maximum;
            if (this.Mininum < min)
                shortestMin = (int)min;

            if (this.Maximum > max)
                longestMax = (int)max;


            // When the text is rejected, dTmp is written to Value unless it is NaN, focus returns
            // to the box, and the method returns false.
            if (!Utilities.TextInputEstimateUtility.EstimateTextBoxInput(this.textBlock1,
                 shortestMin, longestMax, false, dlg, out dTmp))
            {
                if (!Double.IsNaN(dTmp))
                {
                    // The cast truncates toward zero, so 3.9 becomes 3 before coercion clamps it.
                    this.Value = (int)dTmp;
                }
                Utilities.InputValueUtility.TextBoxFoucus(this.textBlock1);
                return false;
            }
            return true;
        }
    }
}

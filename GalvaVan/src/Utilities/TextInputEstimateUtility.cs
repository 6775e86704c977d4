/*
 * Validates numeric text typed into dialogs and combo boxes, returning success and passing a
 * replacement or clamped number through input. The combo-box checks clamp to min or max themselves
 * and show the shared "InputString" warning when parsing fails. The text-box check hands parsing,
 * limit tests and rewriting of the box to InputValueUtility. GetTextPointValue strips a "pt"
 * suffix and rounds away from zero to one decimal with ToRoundUp.
 */
using System.Windows;
using System;
using System.Windows.Controls;

namespace GalvaVan.Utilities
{
    public static class TextInputEstimateUtility
    {
        public static bool EstimateNumericUpDown(string text, double min, double max, bool isInch, Window dlg, out double input) 
        {
            input = 0;
            bool result = true;

            int i;
            // Any text that parses as an integer succeeds with input left at 0; anything else
            // shows a warning and returns false with input -1.
            if(int.TryParse(text,out i))
            return result;
                    
                ShowMessageUtility.ShowWarningMessage("InputString",null);
            input = -1;
            result = false;

            return result;
        }

        public static bool EstimateTextBoxInput(TextBox tBox, double min, double max, bool isInch, Window dlg, out double input)
        {
            input = 0;

            double value = 0;

            // On a parse failure input is NaN; on a limit failure the box is rewritten through
            // SetTextValue and that call's result becomes input. The lower limit is tested first,
            // so a value below min never reaches the upper check.
            if (!InputValueUtility.IsNumericalValue(tBox, dlg, out value))
            {
                input = double.NaN;
                return false;
            }

            if (!InputValueUtility.IsLowerLimit(value, min, isInch))
            {

                input = InputValueUtility.SetTextValue(tBox, min, isInch);
                return false;
            }

            if (!InputValueUtility.IsUpperLimit(value, max, isInch))
            {
                input = InputValueUtility.SetTextValue(tBox, max, isInch);
                return false;
            }

            return true;
        }

        /// <summary>
        /// EditablaComboBox 入力値のチェックを行う
        /// </summary>
        /// <remarks>
        /// EditablaComboBox で入力された値のみで判定する（インチ・m/m表示などが混在しない設定のため）
        /// </remarks>
        /// <param name="text"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="input"></param>
        public static bool EstimateEditablaComboBoxVertexInput(string text, double min, double max,out double input)
        {
            input = 0;

            bool result = true;
            double val;
            // In range the method returns true with input still 0; out of range input carries the
            // clamp, e.g. min 1, max 100 and "150" give input 100 and false.
            if(double.TryParse(text,out val))
            {
                if (val < min)
                {
                    input = min;
                    result = false;
                }
                else if (max < val)
                {
                    input = max;
                    result = false;
                }
                
                return result;
            }
                
         
            ShowMessageUtility.ShowWarningMessage("InputString",null);
            input = -1;
            result = false;

            return result;        
        }


        /// <summary>
        /// 文字サイズで入力されるTextBox
        /// </summary>
        /// <remarks>
        ///フォントポイント表示専用のCheck
        ///使用者　：　TextInffo_TextToolSetting
        ///　　　　：　TextEditor_TextToolSetting
        /// </remarks>
        /// <param name="text"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool EstimateEditablaComboBoxPointInput(string text, double min, double max,out double input)
        {
            input = 0;
            bool result = true;
     
            double val = GetTextPointValue(text);
            // NaN from GetTextPointValue means the text was not a number, and then input is NaN
            // rather than -1.
            if (!double.IsNaN(val))
            {
                if (val < min)
                {
                    input = min;
                    result = false;
                }
                else if (max < val)
                {
                    input = max;
                    result = false;
                }
                return result;
            }
            
           
            ShowMessageUtility.ShowWarningMessage("InputString",null);
            input = val;
            result = false;

            return result;
        }

        public static double GetTextPointValue(string text)
        {
            double result = 1.0;
           
            double val = 0;
            string subText = text;
            // A "pt" is stripped only if at least one character comes before it, so "12pt" becomes
            // "12", while "pt12" is parsed whole and yields NaN.
            int index = subText.IndexOf(POINT_UNIT);
            if (index > 0)
                subText = text.Substring(0, index);

            if (double.TryParse(subText, out result))
                val = TextInputEstimateUtility.ToRoundUp(result, 1);
            else
                val = double.NaN;
            
            return val;
        }

        private static string POINT_UNIT = "pt";
        public static double ToRoundUp(double dValue,int iDigits) 
        {
            double dCoef = System.Math.Pow(10, iDigits);
            // Rounds away from zero at iDigits places: 12.34 with 1 digit gives ceiling(123.4)/10
            // = 12.4, and -12.34 gives floor(-123.4)/10 = -12.4.
            return dValue > 0 ? System.Math.Ceiling(dValue * dCoef) / dCoef : System.Math.Floor(dValue * dCoef) / dCoef;
        }
    }
}

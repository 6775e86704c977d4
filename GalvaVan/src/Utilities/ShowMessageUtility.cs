/*
 * Shows message boxes by severity: error, warning, information and question. Key-based overloads
 * look the text up in a string table named after the severity and pass an empty caption, which the
 * text-based overloads replace with R_WORKS. Each severity fixes its icon, and all but one warning
 * overload also fix the buttons. Every call ends in ShowMessage, which makes the given window the
 * owner or, when none is given, falls back to the static MainWindow field that is assigned from
 * outside this class.
 */
using System.Linq;
using System.Windows;
using GalvaVan.Common;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// ShowMessageUtility
    /// </summary>
    public static class ShowMessageUtility
    {
        #region プロパティ定義
        /// <summary>
        /// リソース名用プロパティ
        /// </summary>
        private static string R_WORKS = "R-Works";
        /// <summary>
        /// リソース名用プロパティ
        /// </summary>
        private static string ERROR = "ErrorMessage";
        /// <summary>
        /// リソース名用プロパティ
        /// </summary>
        private static string WARNING = "WarningMessage";
        /// <summary>
        /// リソース名用プロパティ
        /// </summary>
        private static string INFOMATION = "InfomationMessage";
        /// <summary>
        /// リソース名用プロパティ
        /// </summary>
        private static string QUESTION = "QuestionMessage";
        #endregion プロパティ定義

        #region プロパティ
        /// <summary>
        /// メインウィンドウ用プロパティ
        /// </summary>
        public static Window MainWindow;
        #endregion プロパティ

        #region メッセージボックス表示処理
        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="messge">送信メッセージ</param>
        /// <param name="caption">ウィンドウキャプション名</param>
        /// <param name="button">表示ボタン</param>
        /// <param name="image">表示アイコン</param>
        /// <param name="dlg">メッセージ表示の親ウィンドウ</param>
        /// <returns>メッセージボックスの選択結果を返却する</returns>
        static MessageBoxResult ShowMessage(string messge, string caption, MessageBoxButton button, MessageBoxImage image, Window dlg)
        {
            // 対象ウィンドウが無いときはメインウィンドウをウィンドウオーナーとして設定する
            if (dlg == null)
            {
                // With no dlg, MainWindow as it is currently assigned becomes the owner.
                return MessageBox.Show(MainWindow, messge, caption, button, image);
            }
            else
            {
                // The given window is the owner, so the box belongs to that dialog rather than to
                // the main window.
                return MessageBox.Show(dlg, messge, caption, button, image);
            }
        }
        #endregion メッセージボックス表示処理

        #region 文字列取得処理
        /// <summary>
        /// 文字列の取得処理
        /// </summary>
        /// <param name="resource">リソースファイル名</param>
        /// <param name="key">取得する文字列のキー</param>
        /// <returns>取得した文字列を返却する</returns>
        public static string GetMessageString(string resource, string key)
        {
            // A new StringTableHolder is built on each call, and the first entry whose Key equals
            // key is returned; if none matches, First throws InvalidOperationException. For
            // example, the key overload of ShowErrorMessage reads from the ErrorMessage table.
            return new StringTableHolder(resource).Where(y => y.Key == key).First().Value;            

        }
        #endregion 文字列取得処理
        #region エラーメッセージ
        /// <summary>
        /// エラーメッセージボックス表示処理
        /// </summary>
        /// <param name="key">リソースファイル取得用のキー</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        public static void ShowErrorMessage(string key, Window dlg)
        {
            // 文字列取得
            string msg = GetMessageString(ERROR, key);

            // メッセージボックス表示
            ShowErrorMessage(msg, "", dlg);
        }
        /// <summary>
        /// エラーメッセージボックス表示処理
        /// </summary>
        /// <param name="msg">メッセージボックスに表示する文字列</param>
        /// <param name="cap">メッセージボックスに表示するウィンドウキャプション名</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        public static void ShowErrorMessage(string msg, string cap, Window dlg)
        {
            string caption = cap;
            // Only an empty caption is replaced; a null caption is passed on as it is.
            if (caption == "")
            {
                caption = R_WORKS;
            }

            // Errors show a single OK button with the Hand icon, and the result is discarded.
            ShowMessage(msg, caption, MessageBoxButton.OK, MessageBoxImage.Hand, dlg);
        }
        #endregion エラーメッセージ       
        #region 警告メッセージ
        /// <summary>
        /// 警告メッセージボックス表示処理
        /// </summary>
        /// <param name="key">リソースファイル取得用のキー</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        public static void ShowWarningMessage(string key, Window dlg)
        {
            // 文字列取得
            string msg = GetMessageString(WARNING, key);
            // メッセージボックス表示
            ShowWarningMessage(msg, "", dlg);
        }
        /// <summary>
        /// 警告メッセージボックス表示処理
        /// </summary>
        /// <param name="msg">メッセージボックスに表示する文字列</param>
        /// <param name="cap">メッセージボックスに表示するウィンドウキャプション名</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        public static void ShowWarningMessage(string msg, string cap, Window dlg)
        {
            // Same caption default as the error overload: R_WORKS when cap is empty.
            string caption = cap;
            if (caption == "")
            {
                caption = R_WORKS;
            }
            // Warnings use the Exclamation icon with a single OK button.
            ShowMessage(msg, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation, dlg);
        }
        /// <summary>
        /// 警告メッセージ表示
        /// ボタン制御するバージョン
        /// </summary>
        /// <param name="msg">メッセージボックスに表示する文字列</param>
        /// <param name="cap">メッセージボックスに表示するウィンドウキャプション名</param>
        /// <param name="btn">メッセージボックスに表示するボタン種類</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        public static MessageBoxResult ShowWarningMessage(string msg, string cap, MessageBoxButton btn, Window dlg)
        {
            string caption = cap;
            if (caption == "")
            {
                caption = R_WORKS;
            }

            // This overload lets the caller choose the buttons and returns which one was pressed,
            // so a warning can ask for confirmation.
            return ShowMessage(msg, caption, btn, MessageBoxImage.Exclamation, dlg);
        }
        #endregion 警告メッセージ       
        #region 情報メッセージ
        /// <summary>
        /// 情報メッセージ表示
        /// </summary>
        /// <param name="key">リソースファイル取得用のキー</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        public static void ShowInfomationMessage(string key, Window dlg)
        {
            // 文字列取得
            string msg = GetMessageString(INFOMATION, key);
            // メッセージボックス表示
            ShowInfomationMessage(msg, "", dlg);
        }
        /// <summary>
        /// 情報メッセージ表示
        /// </summary>
        /// <param name="msg">メッセージボックスに表示する文字列</param>
        /// <param name="cap">メッセージボックスに表示するウィンドウキャプション名</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        public static void ShowInfomationMessage(string msg, string cap, Window dlg)
        {
            string caption = cap;
            if (caption == "")
            {
                caption = R_WORKS;
            }
            // Information uses the Asterisk icon with OK only.
            ShowMessage(msg, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk, dlg);
        }
        #endregion 情報メッセージ
        #region 質問メッセージ
        /// <summary>
        /// 質問メッセージ表示
        /// </summary>
        /// <param name="key">リソースファイル取得用のキー</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        /// <returns>メッセージボックスの選択結果を返却する</returns>
        public static MessageBoxResult ShowQuestionMessage(string key, Window dlg)
        {
            // 文字列取得
            string msg = GetMessageString(QUESTION, key);

            // Returns the result of the box, so callers can branch on the answer.
            return ShowQuestionMessage(msg, "", dlg);
        }
        /// <summary>
        /// 質問メッセージ表示
        /// </summary>
        /// <param name="msg">メッセージボックスに表示する文字列</param>
        /// <param name="cap">メッセージボックスに表示するウィンドウキャプション名</param>
        /// <param name="dlg">アイコン表示する親ウィンドウ</param>
        /// <returns>メッセージボックスの選択結果を返却する</returns>
        public static MessageBoxResult ShowQuestionMessage(string msg, string cap, Window dlg)
        {
            string caption = cap;
            if (caption == "")
            {
                caption = R_WORKS;
            }

            // Question boxes always offer Yes, No and Cancel, so callers must handle
            // MessageBoxResult.Cancel as well as Yes and No.
            return ShowMessage(msg, caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, dlg);
        }
        #endregion 質問メッセージ
    }
}

/*
 * Picks a parser plug-in ticket by file extension and exposes the parser built from it.
 * SearchTicket stores the extension in the static _ext, filters the registry's parser-division
 * tickets with search_func, and keeps the first match in Ticket. Parser and Friend read that
 * Ticket, so a search must succeed before they are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalvaVan.Dictionary;
using GalvaVan.PlugIn;
using GalvaVan.PlugIn.PlugInTicket;
using GalvaVan.Parsers;
using GalvaVan.Utilities;

namespace GalvaVan.SpecFactory
{
    /// <summary>
    /// パーサファクトリークラス(シングルトン)
    /// </summary>
    public class ParserSpecFactory
    {
        #region メンバ

        /// <summary>
        /// Holds the last extension searched; search_func is a field initializer with no parameter
        /// for it, so it reads this static instead.
        /// </summary>
        static string _ext = "";

        #endregion

        #region インスタンス

        private static ParserSpecFactory instance;

        /// <summary>
        /// プロパティ:インスタンス
        /// </summary>
        public static ParserSpecFactory Instance
        {
            get
            {
                // Created on first access; later reads return the same object.
                if (instance == null)
                {
                    instance = new ParserSpecFactory();
                }
                return instance;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private ParserSpecFactory()
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// プロパティ:チケット
        /// </summary>
        public PlugIn.PlugInTicket.PlugInTicket Ticket { get; set; }

        /// <summary>
        /// プロパティ:パーサ
        /// </summary>
        public IParser Parser
        {
            get
            {
                // Builds a new parser on each read from the type registered under the ticket
                // header's name.
                return TypeDictionary<IParser, string>.Instance.Create(Ticket.Header.Name);
            }
        }

        #endregion

        #region メソッド

        static Func<KeyValuePair<PlugInTicketKey, PlugIn.PlugInTicket.PlugInTicket>, bool> abs;

        private Func<KeyValuePair<PlugInTicketKey, PlugIn.PlugInTicket.PlugInTicket>, bool> search_func = 
            (x => {
                var body = x.Value.Body as PlugInTicketParserBody;
                // The comparison ignores case, so "CSV" matches "csv".
                return  0 == String.Compare(body.Extension , _ext, true);
            });

        /// <summary>
        /// メソッド：チケットを探す
        /// </summary>
        /// <param name="ext">拡張子</param>
        /// <param name="isShowError">エラーを表示する</param>
        /// <returns>成功：true, 失敗：false </returns>
        public bool SearchTicket(string ext, bool isShowError)
        {
            // Where is deferred, so search_func reads _ext only when Count and ElementAt enumerate
            // below.
            _ext = ext;

            var items = PlugIn.PlugIn.Instance.SearchDivisionTicket(PlugInDivision.Parser).
            Where(search_func);

            // With no match, Ticket keeps its previous value.
            if ( items.Count() <= 0 )
            {
                if(isShowError)
                    ShowMessageUtility.ShowWarningMessage("UnsupportedFileFormat", null);

                return false;
            }

            // When several tickets share the extension, only the first in enumeration order is
            // kept.
            this.Ticket = items.ElementAt(0).Value;

            return true;
        }
        #endregion

        #region 親画像プラグイン情報
        /// <summary>
        /// プロパティ:親画像プラグイン情報
        /// </summary>
        /// <returns>
        /// 親画像プラグインのオブジェクト名
        /// </returns>
        public string Friend
        {
            get
            {
                var body = Ticket.Body as PlugInTicketParserBody;
                // Only the first friend graphic plug-in is read or written.
                return body.FriendGraphicPlugins.ElementAt(0).ObjectName;
            }
            set
            {
                (Ticket.Body as PlugInTicketParserBody).FriendGraphicPlugins.ElementAt(0).ObjectName = value;
            }
        }
        #endregion
    }
}

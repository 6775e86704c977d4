using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DataPool.Common
{
    /// <summary>
    /// 起動時言語の判定
    /// </summary>
    public class DefaultLangIDUtility
    {
        /// <summary>
        /// 対応言語ID一覧
        /// </summary>
        private static List<UInt16> _defaultLangID = new List<ushort>()   //Windows標準
        {
		    0x0407,	//LANG_GERMAN		ドイツ語
		    0x0409,//LANG_ENGLISH		英語
		    0x040c,//LANG_FRENCH		フランス語	
		    0x0410,//LANG_ITALIAN		イタリア語
		    0x0411,//LANG_JAPANESE		日本語	
		    0x0c0a,//LANG_SPANISH		スペイン語
	    };

        /// <summary>
        /// 初期設定することの起動時言語
        /// </summary>
        /// <returns></returns>
        public static UInt16 GetStartupLangID()
        {
            // Calls kernel32 GetUserDefaultLangID, so this works only on Windows.
            UInt16 langID = GetUserDefaultLangID();

            // The check matches the full id, sublanguage included. A user id of 0x0809 is not in
            // the list, so it falls back.
            if (!_defaultLangID.Contains(langID))
            {
                // 1033 is 0x0409, so the fallback is itself a listed id.
                langID = 1033;
            }

            return langID;
        }

        /// <summary>
        /// OSデフォルト言語の獲得
        /// </summary>
        /// <returns></returns>
        [DllImport("kernel32.dll", EntryPoint = "GetUserDefaultLangID")]
        extern static ushort GetUserDefaultLangID();
    }
}

/*
 * Builds a fixed observable list of languages, each pairing a locale id with a display name
 * fetched from the Windows VerLanguageName function.
 */
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Text;

namespace GalvaVan.Collections
{
	public class LanguageInfo
	{
		[DllImport("kernel32")]
		internal static extern int VerLanguageName(
			int wLang, StringBuilder szLang, int nSize);

		public int LCID { get; set; }
		public string Name { get; set; }

		public LanguageInfo(int lcID)
		{
			LCID = lcID;
			StringBuilder builder = new StringBuilder(256);
			// Name becomes whatever text the call writes into the 256-character buffer.
			VerLanguageName(lcID, builder, builder.Capacity);
			Name = builder.ToString();
		}
	}

	public sealed class LanguageInfoCollection : ObservableCollection<LanguageInfo>
	{
		public LanguageInfoCollection()
		{
			this.Add(new LanguageInfo(1036));
			this.Add(new LanguageInfo(1033));
			this.Add(new LanguageInfo(1031));
			this.Add(new LanguageInfo(1040));
			this.Add(new LanguageInfo(1041));
			this.Add(new LanguageInfo(3082));
		}
	}
}

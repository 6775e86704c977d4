namespace GalvaVan.Utilities
{
	/// <summary>
	/// TempFileNameUtilityクラス。一時ファイル名を操作する。
	/// </summary>
	public class TempFileNameUtility
	{
		/// <summary>
		/// 拡張子の指定ファイル名を返す
		/// </summary>
		/// <param name="extention"></param>
		/// <returns></returns>
		public static string GetFileName(string extention)
		{
			// GetRandomFileName only builds a name and creates no file; its extension is replaced
			// below.
			string tmp = System.IO.Path.GetRandomFileName();
			return System.IO.Path.ChangeExtension(tmp, extention);
		}
	}
}

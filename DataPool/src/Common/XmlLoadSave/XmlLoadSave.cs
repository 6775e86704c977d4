/*
 * Loads and saves XML through an XmlSerializer built by the static Func factory, which must be set
 * before either call. SaveXml serializes this instance, replacing any existing file, and returns
 * true or throws.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace DataPool.Common.XmlLoadSave
{
	public class XmlLoadSave<T>
	{
		protected static Func<XmlSerializer> Func { get; set; }

		static public T LoadXml(string filename)
		{
			using (var sr = new StreamReader(filename))
			{
				var serializer = Func();
				return (T) serializer.Deserialize(sr);
			}
		}

		public bool SaveXml(string filename)
		{
			// XmlSerializerが、ファイルストリームにSerializeメソッドで保存する
			using (Stream s = new FileStream (filename, FileMode.Create))
			{
				var serializer = Func ();
				serializer.Serialize (s, this);
				return true;
			}
		}
	}
}

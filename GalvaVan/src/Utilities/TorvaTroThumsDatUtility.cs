/*
 * Stores design thumbnails as PNG streams in a Hashtable, saved with BinaryFormatter in a .dat
 * file beside the executing assembly. To read, a caller opens the file with ReadOpen, loads the
 * table with GetHashTable, which limits deserialization to the types ThumbsBinder accepts, and
 * takes images out with ExtractHashTable. To write, it renders a sheet with CreateMemoryStream and
 * adds it with AddElement under a given or generated numeric key. It then opens the file with
 * CreateOpen, which truncates it, and writes the whole table with Serialize. Close accepts the
 * null that ReadOpen returns for a missing file.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// サムネイル.datファイル共通
    /// </summary>
    public class TorvaTroThumsDatUtility
    {
        /// <summary>
        /// RWorksデザインサムネイル.datファイルのファイル名
        /// </summary>
        public const string MAIN_THUMBSNAME = "TorvaTroThumbs.dat";
        /// <summary>
        /// RWorks工程サムネイル.datファイルのファイル名
        /// </summary>
        public const string PROCESS_THUMBSNAME = "TorvaTroProcessThumbs.dat";

        /// <summary>
        /// JPEG形式のクオリティーレベル（暫定値70を設定）
        /// </summary>
        private const int JPEG_QUALITYLEVEL = 70;

        /// <summary>
        /// 画面表示解像度(DPI)(暫定値96を設定)
        /// </summary>
        private const int DPI = 96;

        /// <summary>
        /// サムネイル.datファイルの復元で許可する型を制限するバインダ
        /// </summary>
        private sealed class ThumbsBinder : SerializationBinder
        {
            /// <summary>
            /// 許可された型のみを返却する
            /// </summary>
            /// <param name="assemblyName">アセンブリ名</param>
            /// <param name="typeName">型名</param>
            /// <returns>許可された型</returns>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Resolves type names only; the assembly name is not checked, and any type not
                // matched below makes deserialization fail.
                if (typeName == typeof(Hashtable).FullName)
                {
                    return typeof(Hashtable);
                }
                if (typeName == typeof(MemoryStream).FullName)
                {
                    return typeof(MemoryStream);
                }
                // The file also names the declared types of the Hashtable's (null) comparer
                // members, which .NET Framework binds here too; they are interfaces, so nothing
                // is built from them.
                if (typeName == typeof(IComparer).FullName || typeName == "System.Collections.IHashCodeProvider")
                {
                    return typeof(Hashtable).Assembly.GetType(typeName);
                }
                // Any other type named in the stream aborts Deserialize with this exception.
                throw new SerializationException(typeName);
            }
        }

        #region サムネイル.datファイル共通
        #region  生成
        /// <summary>
        /// リソースファイルを上書きで開く
        /// </summary>
        /// <param name="datName">ファイル名（フルパスではない）</param>
        /// <returns>リソースファイルのストリーム</returns>
        public static FileStream CreateOpen(string datName)
        {
            // FileMode.Create replaces an existing file with an empty one, so the whole table must
            // be written back with Serialize after this call.
            string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + datName;
            // dat形式はRWorksが管理するファイルをとしてサイズが数MBを超えて使用することは想定されないため
            // BufferSizeはデフォルトのままとする。
            // useAsyncもデフォルト(false)で運用する。
            // これらの明示も考えたが、理解しないままでの定数化は不具合検出のハードルを上げると判断した。
            return new System.IO.FileStream(filePath, FileMode.Create);
        }
        #endregion

        #region  読込
        /// <summary>
        /// リソースファイルを開く
        /// </summary>
        /// <param name="datName">ファイル名（フルパスではない）</param>
        /// <returns>リソースファイルのストリーム</returns>
        public static FileStream ReadOpen(string datName)
        {
            string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + datName;
            // When the file does not exist, null is returned instead of throwing, and GetHashTable
            // turns that null into an empty table.
            if (File.Exists(filePath))
            {
                // CreateOpen()の定数化の理由同様加えて否定的意味を持つ変数名を定数化するのは読むが難しくなると判断した。
                return new System.IO.FileStream(filePath, FileMode.Open);
            }

            return null;
        }
        #endregion

        #region  閉じる
        /// <summary>
        /// ファイルを閉じる
        /// </summary>
        /// <param name="fs">ファイルストリーム</param>
        public static void Close(FileStream fs)
        {
            // Accepts null, so the result of ReadOpen can be passed through unchecked.
            if (fs == null) { return; }
            fs.Close();
        }
        #endregion

        #region  抽出
        /// <summary>
        /// バイナリ形式で保存されているハッシュテーブルを取得する
        /// </summary>
        /// <param name="fs">ファイルストリーム</param>
        /// <returns>ハッシュテーブル</returns>
        public static Hashtable GetHashTable(FileStream fs)
        {
            // A missing file (null stream) and an empty file both give a new empty table, so the
            // first save starts from nothing.
            if ((fs == null) || (fs.Length == 0))
            {   
                return new Hashtable();
            }
            else
            {
                var obj = new BinaryFormatter();
                obj.Binder = new ThumbsBinder();
                // The stream is read from its current position; if the root object is a
                // MemoryStream rather than a Hashtable, the as cast yields null.
                return (obj.Deserialize(fs)) as Hashtable;        
            }
        }

        /// <summary>
        /// ハッシュテーブルからサムネイルを取り出す.
        /// </summary>
        /// <param name="hash">ハッシュテーブル</param>
        /// <param name="key">対象キー</param>
        /// <returns>BitmapSource(Frame)</returns>
        public static BitmapSource ExtractHashTable(Hashtable hash, String key)
        {
            // ハッシュテーブルが空の場合、またはキーが存在しない場合、リソースから取得
            if ((hash == null) || (key == "") || (!hash.Contains(key)))
            {
                // A null table, an empty key or an absent key all fall back to the packaged
                // project.png image.
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.UriSource = new Uri("pack://application:,,,/GalsaVio;component/CustomExplorer/Image/project.png");
                img.EndInit();
                return img;
            }
            else
            {
                MemoryStream ms = hash[key] as MemoryStream;

                // The stored stream is decoded as PNG, matching what CreateMemoryStream writes,
                // and its first frame is returned.
                PngBitmapDecoder pbd = new PngBitmapDecoder(ms, BitmapCreateOptions.None, BitmapCacheOption.Default);
                return pbd.Frames[0];
            }
        }
        #endregion

        #region  追加
        /// <summary>
        /// ハッシュテーブルにサムネイル画像を追加する
        /// </summary>
        /// <param name="hash">ハッシュテーブル</param>
        /// <param name="ms">サムネイル画像</param>
        /// <param name="id">id</param>
        /// <returns>追加したキーを返す</returns>
        public static String AddElement(Hashtable hash, MemoryStream ms, String id)
        {
            // With no table, nothing is added and an empty key comes back.
            if (hash == null) { return ""; }

            // An empty id asks MakeId for a new key; otherwise the caller's id is used, and
            // Hashtable.Add throws ArgumentException if that key is already present.
            var posId = (id.CompareTo("") == 0) ? MakeId(hash) : id;

            hash.Add(posId, ms);

            return posId;
        }

        /// <summary>
        /// idを生成する.
        /// </summary>
        /// <param name="hash"> ハッシュテーブル </param>
        /// <returns>数値idを返す</returns>
        private static String MakeId(Hashtable hash)
        {
            var listInt = new System.Collections.Generic.List<int>();

            foreach (System.Collections.DictionaryEntry entry in hash)
            {
                // Every key must be a string holding an Int32, such as "12"; any other key makes
                // Parse throw, so a non-numeric id added earlier breaks later generation.
                listInt.Add(Int32.Parse(entry.Key as String));
            }

            // The parsed keys go to PropertyIdUtility.MakeId, and its number is returned as a
            // string.
            return PropertyIdUtility.MakeId(listInt).ToString();
        }
        #endregion

        #region  作成
        /// <summary>
        /// 図面シートから画像を作成する
        /// </summary>
        /// <param name="designsheet">図面シート</param>
        /// <param name="size">用紙サイズ</param>
        /// <returns>サムネイル画像を返す</returns>
        public static MemoryStream CreateMemoryStream(ItemsControl designsheet, Size size)
        {
            MemoryStream ms = new MemoryStream();
            // 図面シートをCanvasに入れて、ラップする
            Canvas wrapCanvas = new Canvas()
            {
                Width = size.Width,
                Height = size.Height,
                Background = Brushes.White
            };

            // The sheet becomes the canvas's child, so it must not already have a parent element.
            wrapCanvas.Children.Add(designsheet);

            // Arranged at the paper size and laid out before rendering, so the bitmap captures the
            // positioned content.
            wrapCanvas.Arrange(new Rect(0, 0, wrapCanvas.Width, wrapCanvas.Height));
            wrapCanvas.UpdateLayout();

            // At 96 DPI one pixel matches one device-independent unit; the paper size is truncated
            // to whole pixels.
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)wrapCanvas.Width, (int)wrapCanvas.Height, DPI, DPI, PixelFormats.Default);
            bmp.Render(wrapCanvas);

            TransformedBitmap transedBmp = new TransformedBitmap();
            transedBmp.BeginInit();
            transedBmp.Source = bmp;

            double scale = 0.0;

            // The scale makes the longer side 100 pixels: an 800 by 600 render gets 100 / 800 =
            // 0.125 and becomes 100 by 75.
            if (bmp.Width < bmp.Height)
            {
                scale = 100 / bmp.Height;
            }
            else
            {
                scale = 100 / bmp.Width;
            }
            transedBmp.Transform = new ScaleTransform(scale, scale);
            transedBmp.EndInit();

            PngBitmapEncoder pbEncoder = new PngBitmapEncoder();
            pbEncoder.Frames.Add(BitmapFrame.Create(transedBmp));
            pbEncoder.Save(ms);

            ms.Flush();
            // Rewound to the start, so the stream can be stored and later decoded from its first
            // byte.
            ms.Seek(0, SeekOrigin.Begin);

            return ms;
        }
        #endregion

        #region  保存
        /// <summary>
        /// バイナリを用いてハッシュテーブルをファイルにシリアライズする
        /// </summary>
        /// <param name="fs">ファイルストリーム</param>
        /// <param name="hash">ハッシュテーブル</param>
        public static void Serialize(FileStream fs, Hashtable hash)
        {
            // A null stream or table is ignored without writing; this formatter has no binder,
            // since the binder is only used on reading.
            if ((hash == null) || (fs == null)) { return; }

            var obj = new BinaryFormatter();
            obj.Serialize(fs, hash);
        }
        #endregion
        #endregion
    }
}

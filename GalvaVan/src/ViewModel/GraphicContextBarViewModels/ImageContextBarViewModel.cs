/*
 * Context-bar view model for image items that makes a colour-inverted copy of the image. The
 * constructor builds the source path by prefixing the user images folder to the element's
 * OriginalImagePath. InvertImage loads that file, shrinks it so neither side passes 2000 pixels,
 * redraws it through a matrix that inverts each colour channel, saves it under a new name with the
 * same extension, and adds a new image element to the design document. Each failing step returns
 * false; a failed save also shows an error naming the folder.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.IO;

using System.Drawing;
using System.Drawing.Imaging;

using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Common;
using GalvaVan.GraphicTool;

namespace GalvaVan.ViewModel.GraphicContextBarViewModels
{
    /// <summary>
    /// レタリング、画像用ContextBar
    /// 反転時の機能などを追加
    /// </summary>
    internal class ImageContextBarViewModel : ObjectContextBarViewModel
    {
        public string SourceImageFilePath { get; set; }
        /// <summary>
        /// Keys into the "ErrorMessage" string table, used to build the save-failure message.
        /// </summary>
        private string ERROR_MESSAGE = "ErrorMessage";
        private string INACCESS_FOLDER = "InaccessibleFolder";
        private string INVERT_FAILURE = "InvertFailure";

        private int _maxPixel = 2000;   //反転画像の縦横のpixelの大きさの上限

        /// <summary>
        /// GDI+ applies this matrix to [R G B A 1]: each colour becomes 1 minus itself (red 0.2
        /// becomes 0.8) and alpha is kept.
        /// </summary>
        private ColorMatrix _invertMatrix = new ColorMatrix(
                    new float[][]
                    {
                      new float[] {-1,  0,  0,  0,  0},
                      new float[] {0, -1,  0,  0,  0},
                      new float[] {0,  0, -1,  0,  0},
                      new float[] {0,  0,  0,  1,  0},
                      new float[] {1,  1,  1,  0,  1}
                    });

        public ImageContextBarViewModel(XElement x)
            : base(x)
        {
            // With a null element the base constructor still runs, but SourceImageFilePath stays
            // null.
            if (x == null)
            {
                return;
            }
            _xData = x;
            // Plain string concatenation; no separator is inserted between the folder and the
            // attribute value.
            SourceImageFilePath = SpecialFolderUtility.UserImagesFolder() + XElementUtility.GetAttribute(_xData, "OriginalImagePath");
        }

        /// <summary>
        /// 反転処理を行う
        /// </summary>
        public bool InvertImage()
        {
            Bitmap bm = null;
            Graphics g = null;

            //原画像を加工するのでfinallyでbitmap.Dispose()はしない

            try
            {
                System.Windows.Size actualSize;
                int w, h;
                System.Drawing.Bitmap temp = null;

                //画像の読み込み
                GCUtility.Collection(() =>
                {
                    temp = (Bitmap)System.Drawing.Image.FromFile(SourceImageFilePath);
                });
                actualSize = new System.Windows.Size(temp.Width, temp.Height);
                // The long side is capped and the other side scaled to match: 3000x1500 gives w
                // 2000 and h 2000*1500/3000 = 1000, and images within 2000 keep their size.
                if (temp.Width >= temp.Height)
                {
                    if (temp.Width > _maxPixel)
                    {
                        w = _maxPixel;
                        // Multiplying before dividing keeps integer precision; the result
                        // truncates.
                        h = w * temp.Height / temp.Width;
                    }
                    else
                    {
                        w = temp.Width;
                        h = temp.Height;
                    }
                }
                else
                {
                    if (temp.Height > _maxPixel)
                    {
                        h = _maxPixel;
                        w = h * temp.Width / temp.Height;
                    }
                    else
                    {
                        w = temp.Width;
                        h = temp.Height;
                    }
                }

                GCUtility.Collection(() =>
                {
                    // GetThumbnailImage returns a new w x h bitmap; the abort callback is null and
                    // the callback data is IntPtr.Zero.
                    bm = (Bitmap)temp.GetThumbnailImage(w, h, null,IntPtr.Zero);
                });
                // Disposing the loaded image releases the lock Image.FromFile keeps on the source
                // file.
                temp.Dispose();
            }
            catch
            {
                // Any load or resize failure ends the inversion with false and no new file.
                return false;
            }

            if (bm == null)
            {
                return false;
            }

            try
            {
                g = Graphics.FromImage(bm);
            }
            catch
            {
                return false;
            }

            Rectangle rect = new Rectangle(0, 0, bm.Width, bm.Height);
            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(_invertMatrix);

            try
            {
                // bm is drawn over itself through the inverting attributes, so its own pixels
                // become the inverted image that is saved next.
                g.DrawImage(
                    bm,                     //Image
                    rect,                   //rectangle
                    0,                      //原画像の左上のX座標
                    0,                      //原画像の左上のY座標
                    bm.Width,               //原画像の幅
                    bm.Height,              //原画像の高さ
                    GraphicsUnit.Pixel,     //座標指定の基準とする単位
                    ia);                    //色変換処理を上書きするImageAttributes
            }
            catch
            {
                return false;
            }

            // The new file goes into the user images folder with the source's extension, so the
            // original is never overwritten.
            string destFile = CreateNewImagePath();

            // 指定したパスに画像を出力し、画像処理（反転）の終了
            if (!SaveImage(destFile, bm))
            {
                bm.Dispose();
                return false;
            }

            // デザイン書類に再登録
            ImageDesignRegister(destFile);

            bm.Dispose();
            if (g != null)
            {
                g.Dispose();
            }
            return true;
        }

        /// <summary>
        /// ユーザーフォルダに新規のファイルパスを作成する
        /// </summary>
        /// <returns></returns>
        private string CreateNewImagePath()
        {
            string[] dirtyData = SourceImageFilePath.Split('.');
            int extIndex = dirtyData.Count() - 1;
            // The last dot-separated piece is taken as the extension: "photo.v2.png" gives "png",
            // and a path with no dot gives the whole path.
            string extension = dirtyData[extIndex];
            return SpecialFolderUtility.UserImagesFolder() + TempFileNameUtility.GetFileName(extension);
        }

        /// <summary>
        /// 画像の保存
        /// </summary>
        /// <param name="path">新規ファイルパス</param>
        /// <param name="source">保存画像</param>
        /// <returns></returns>
        private bool SaveImage(string path, Bitmap source)
        {
            try
            {
                source.Save(path);
            }
            catch
            {
                //保存できなかった場合は、どこのフォルダがアクセス権限がなかったか見つけてエラーメッセージを表示する
                int index = path.LastIndexOf("\\");
                // Everything before the last backslash is taken as the folder that could not be
                // written.
                string directory = path.Substring(0, index);
                var invertMessage = new StringTableHolder(ERROR_MESSAGE)
                    .Where(y => y.Key == INVERT_FAILURE).First().Value;
                var folderMessage = new StringTableHolder(ERROR_MESSAGE)
                    .Where(y => y.Key == INACCESS_FOLDER).First().Value;
                // The message is the failure text, a newline, then the folder followed directly by
                // the folder message.
                var message = invertMessage + '\n' + directory + folderMessage;
                ShowMessageUtility.ShowErrorMessage(message, "", null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// デザインデータにアイテムを再登録する機能
        /// </summary>
        /// <param name="path">反転された画像のパス</param>
        private void ImageDesignRegister(string path)
        {
            // The copy sits 50 units right and down of the original, with the same size, scale,
            // rotation, skew and mirror flags.
            var itemLocation = XElementUtility.GetXElementTopLeft(_xData);
            itemLocation.Offset(50, 50);
            var itemSize = XElementUtility.GetXElementWidthHeight(_xData);
            var scale = XElementUtility.GetXElementScaleXY(_xData);
            var rotateAngle = XElementUtility.GetXElementRotateAngle(_xData);
            var skewAngle = XElementUtility.GetXElementSkewAngle(_xData);
            var isHorimirror = XElementUtility.XParserBool(_xData, "IsHorizontalMirror");
            var isVerMirror = XElementUtility.XParserBool(_xData, "IsVerticalMirror");
            // Only the file name is passed on; the file itself sits in the user images folder.
            var imageFileName = Path.GetFileName(path);
            var xData = GraphicImageTool.CreateXElement(imageFileName, itemLocation,
                                                        itemSize, scale, rotateAngle,
                                                        skewAngle, isHorimirror, isVerMirror, false);
            // Adding to DesignDocument is the only registration step; no undo snapshot is taken
            // here.
            MasterDesignDataModel.GetInstance().DesignDocument.Add(xData);
        }

        /// <summary>
        /// bitmapの形式が指定したデコーダの形式か確認する
        /// </summary>
        /// <param name="bitmap">雛形image</param>
        /// <param name="dec">確認用のデコーダ</param>
        /// <returns></returns>
        private bool CheckDecordar(Bitmap bitmap, string dec)
        {
            // Finds the decoder whose FormatID equals the bitmap's raw format and compares its
            // FormatDescription exactly with dec; no match leaves an empty description, so the
            // result is true only if dec is also empty.
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageDecoders();

            string formatDescription = "";
            string filenameExtension = "";

            foreach (ImageCodecInfo ice in imageEncoders)
            {
                if (ice.FormatID == bitmap.RawFormat.Guid)
                {
                    formatDescription = ice.FormatDescription;
                    filenameExtension = ice.FilenameExtension;
                    break;
                }
            }
            if (formatDescription == dec)
            {
                return true;
            }
            return false;
        }
    }
}

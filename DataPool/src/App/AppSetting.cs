/*
 * Keeps the settings carried over from the previous run of the application: the browser and
 * CAD-import folders, the last import file type, the main window and design toolbar geometry, and
 * the default line, solid-fill and gradation styles. The constructor gives every property a
 * starting value, and each style list starts empty. Each default style is stored as a list but
 * used as a single value. Each Get method reads the first entry, or builds a fixed fallback when
 * the list is empty. Each Set method clears the list and adds one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DataPool.Graphic.VectorGraphic;
using System.Xml.Serialization;
using DataPool.Project;

//*****************************************************************************************
// [フォルダ]
// App
//
// [ファイルの概略]
// 前回のアプリを終了時の設定を管理する「AppSetting」クラスとして一括管理する
//*****************************************************************************************

namespace DataPool.App
{
    public class AppSetting
    {
        // CADデータブラウザーで最後に開かれていたフォルダ
        public int BrowserLastOpenedFolder { get; set; }

        // CADデータ読み込みで最後に選択したフォルダ
        public string LastFolderOnImport { get; set; }

        // CADデータ読み込みで最後に選択したファイル種類
        public int LastFileTypeOnImport { get; set; }

        // デフォルトの塗り種類
        public int DefaultFillType { set; get; }

        // デフォルトのエッジの有無
        public bool DefaultLineEdge { set; get; }

        // デフォルトの線色
        public List<SolidColor> DefaultLineColors { set; get; }

        // デフォルトの線色を取り出す
        public SolidColor GetDefaultLineColor()
        {
            // Any stored entry wins. When the list is empty, the branch below builds a new black
            // color on every call and does not store it in the list.
            if (DefaultLineColors.Count() > 0)
            {
                return DefaultLineColors.First();
            }
            else
            {
                return new SolidColor(System.Windows.Media.Colors.Black, 0, "");
            }
        }

        // デフォルトの線色を設定する
        public void SetDefaultLineColor(SolidColor color)
        {
            // Clearing first keeps the list at exactly one entry, so GetDefaultLineColor then
            // returns the color just set.
            DefaultLineColors.Clear();
            DefaultLineColors.Add(color);
        }

        // デフォルトのべた塗りの色
        public List<SolidColor> DefaultSolidFillColors { set; get; }

        // デフォルトのべた塗りの色を取り出す
        public SolidColor GetDefaultSolidFillColor()
        {
            if (DefaultSolidFillColors.Count() > 0)
            {
                return DefaultSolidFillColors.First();
            }
            else
            {
                // The empty-list fallback for fills is white rather than black, and like the line
                // fallback it is not added to the list.
                return new SolidColor(System.Windows.Media.Colors.White, 0, "");
            }
        }

        // デフォルトのべた塗りの色を設定する
        public void SetDefaultSolidFillColor(SolidColor color)
        {
            // A null color is ignored and the stored fill colors stay as they were.
            if (color == null)
                return;

            DefaultSolidFillColors.Clear();
            DefaultSolidFillColors.Add(color);
        }

        // デフォルトのグラデーション
        public List<Gradation> DefaultGradations { set; get; }

        // デフォルトのグラデーションの色を取り出す
        public Gradation GetDefaultGradation()
        {
            // With no stored gradation, a new one is built on each call from two white color stops
            // at 0.0 and two gray ones at 1.0. It is returned without being added to the list.
            if (DefaultGradations.Count() > 0)
            {
                return DefaultGradations.First();
            }
            else
            {
                return new Gradation(
                    true,
                    new System.Windows.Point(0.0, 0.5),
                    new System.Windows.Point(1.0, 0.5),
                    new System.Windows.Point(0.5, 0.5),
                    new ColorStop(System.Windows.Media.Colors.White, 0.0),
                    new ColorStop(System.Windows.Media.Colors.White, 0.0),
                    new ColorStop(System.Windows.Media.Colors.Gray, 1.0),
                    new ColorStop(System.Windows.Media.Colors.Gray, 1.0)
                    );
            }
        }

        // デフォルトのグラデーションの色を設定する
        public void SetDefaultGradation(Gradation gradation)
        {
            // Same one-entry rule as the color setters: every earlier gradation is dropped.
            DefaultGradations.Clear();
            DefaultGradations.Add(gradation);
        }

        // 最後に起動していた時のメインウィンドウ座標
        public Point LastMainWindowPosition { set; get; }

        // 最後に起動していた時のメインウィンドウサイズ
        public Size LastMainWindowSize { set; get; }

        // 最後に起動していた時のメインウィンドウの状態(ウィンドウの状態 or フルスクリーン)
        public int LastMainWindowState { set; get; }

        // 最後に起動していた時のデザインツールバー座標
        public Point LastDesignToolbarPosition { set; get; }

        // constructor
        public AppSetting()
        {
            DefaultLineColors = new List<SolidColor>();
            DefaultSolidFillColors = new List<SolidColor>();
            DefaultGradations = new List<Gradation>();
            BrowserLastOpenedFolder = -1;
            LastFolderOnImport = "C:\\";
            LastFileTypeOnImport = 0;
            LastMainWindowPosition = new Point(-1, -1);
            LastMainWindowSize = new Size(1024, 768);
            // The window state is kept as the int value of WindowState, so readers must cast it
            // back to WindowState.
            LastMainWindowState = (int)WindowState.Normal;
            LastDesignToolbarPosition = new Point(-1,-1);
            // The fill type is an int as well; it starts as the SolidFill constant from
            // VectorGraphicProperty.
            DefaultFillType = VectorGraphicProperty.SolidFill;
            DefaultLineEdge = true;
        }
    }
}

/*
 * Runs the output dialog for a print-and-cut job. The constructor builds the print-and-cut view
 * model, shares it with the ProcessWindowViewModel singleton for the preview, and renders a
 * thumbnail of the design. When output is clicked, the panel's inputs and the metallic ink state
 * are checked. A PrinterSettings copy and raw output data are then prepared with the BN20 private
 * devmode, and a BackgroundWorker hands them to PrintPostProcessor while the window closes at
 * once. The master design's IsBackgroundPrintStop flag is false while that worker runs, and a
 * window hook stops the system Close command from closing the dialog.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace TorvaTro
{
    using System.ComponentModel;
    using System.Drawing.Printing;

    using GalvaVan;
    using GalvaVan.Common;
    using GalvaVan.PostProcessors;
    using GalvaVan.PrivateDevmode;
    using GalvaVan.PrivateDevmode.BN20;
    using GalvaVan.ViewModel;
    using GalvaVan.ViewModel.Interface;
    using GalvaVan.Queries;
    using GalvaVan.States;
    using GalvaVan.Utilities;

    /// <summary>
    /// 出力ダイアログクラス
    /// </summary>
    public partial class ProcessWindow
    {
        /// <summary>
        /// Win32 menu flags and the system command id for Close, used with EnableMenuItem and
        /// compared in the window hook.
        /// </summary>
        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_ENABLED = 0x00000000;
        private const uint SC_CLOSE = 0xF060;

        /// <summary>
        /// With bRevert false this returns the handle of the window's current system menu, whose
        /// Close item the hook greys.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern Boolean EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// 印刷情報の抜粋（コピー）
        /// </summary>
        private PrinterSettings _ps;

        /// <summary>
        /// プリンタへの引渡しデータ
        /// </summary>
        private OutputRawDataModel _rawDataModel;

        /// <summary>
        /// ビューモデル：印刷
        /// </summary>
        public TorvaTroDataModel ViewModel { get; set; }

        /// <summary>
        /// Window message ids that hwndSourceHook reacts to; every other message passes through
        /// unhandled.
        /// </summary>
        private const int WM_SHOWWINDOW = 0x00000018;
        private const int WM_SYSCOMMAND = 0x00000112;
        private const int WM_CLOSE = 0x0010;
        private HwndSource hwndSource;

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // The HwndSource exists only once the native window is created, so the hook is
            // attached here rather than in the constructor.
            this.hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (this.hwndSource != null)
            {
                this.hwndSource.AddHook(this.hwndSourceHook);
            }
        }

        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SHOWWINDOW)
            {
                // Greying is redone on every WM_SHOWWINDOW, so the Close item stays disabled each
                // time the window is shown.
                IntPtr systemMenuPointer = GetSystemMenu(hwnd, false);
                if (systemMenuPointer != IntPtr.Zero)
                {
                    EnableMenuItem(systemMenuPointer, SC_CLOSE, MF_GRAYED);
                }
            }
            else if (msg == WM_SYSCOMMAND && (wParam.ToInt32() & 0xFFF0) == SC_CLOSE)
            {
                // The low four bits of wParam are used by the system, so they are masked off
                // before comparing with SC_CLOSE. Marking the message handled skips default
                // processing, so the title-bar button and Alt+F4 do not close the dialog, while
                // this.Close() still works because it does not go through WM_SYSCOMMAND.
                handled = true;
            }

            return System.IntPtr.Zero;
        }

        public delegate void NextPrimeDelegate();

        /// <summary>
        /// One worker per window; its handlers are attached when output is clicked.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProcessWindow()
        {
            InitializeComponent();
            UseMetalicInkUtility.SetInkModeState();//メタリックインク判定の初期化ここでしかやっていない

            // The same view model instance becomes the panel's data context and is given to the
            // ProcessWindowViewModel singleton, so the panel and the preview work on one set of
            // settings.
            this.ViewModel = new PrintandCutProcessViewModel(MasterDesignDataModel.GetInstance().DesignID);
            this.printandcut_panel.DataContext = this.ViewModel;
            ProcessWindowViewModel.GetInstance().Initialize(this.ViewModel as PrintandCutProcessViewModel);

            this.output_preview.DataContext = ProcessWindowViewModel.GetInstance();

            // The window binds to itself, e.g. to ViewModel; the panel and preview keep the
            // contexts set above.
            this.DataContext = this;

            // The device the output goes to.
            this.process_tblock_model.Text = new StringTableHolder("DeviceName").Where(x => x.Key == "BN20").First().Value;

            CreateThumbnail();

            // Clears any cursor override left in place when the dialog opened.
            Mouse.OverrideCursor = null;
            
            //モーダル時に親ウィンドウを使用不可にする
            ActivateDialogState.SetActivityWindow(this);
        }

        /// <summary>
        /// 出力イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void process_bt_output_Click(object sender, RoutedEventArgs e)
        {
            (this.ViewModel as PrintandCutProcessViewModel).EnableSaveSettings = false;
            // EnableSaveSettings stays false when validation fails or an ink check aborts; it
            // becomes true only after every check passes.
            if (!this.printandcut_panel.CheckInputValues(this))
            {
                e.Handled = true;
                return;
            }
            //検出中のインク情報を取得
            var temp_IsUse = UseMetalicInkUtility.IsUse();
            //プリントハッドからのインク情報を取得できない状態であれば処理を打ち止めてエラーメッセージを表示
            if (UseMetalicInkUtility.GetInkModeState() == 0)
            {
                 ShowMessageUtility.ShowWarningMessage(
                     new StringTableHolder("PrintandCutInkType").Where(
                         x => x.Key == "State_Zero_Retry").First().Value, string.Empty, this);
                 e.Handled = true;
                 // The dialog closes instead of letting the user retry from here.
                 this.Close();
                 return;
            }
            //後から検出したインクのメタリック判定が出力時と違う場合は処理を中止
            else if (temp_IsUse != UseMetalicInkUtility.IsUse())
            {
                // The metallic judgement read before GetInkModeState is compared with one read
                // after it; if they differ, output is abandoned and the dialog closes.
                ShowMessageUtility.ShowWarningMessage(
                    new StringTableHolder("PrintandCutInkType").Where(
                        x => x.Key == "State_Metalic_Abort").First().Value, string.Empty, this);
                e.Handled = true;
                this.Close();
                return;
            }
            (this.ViewModel as PrintandCutProcessViewModel).EnableSaveSettings = true;

            // Only the printer name is set, so the job gets its own settings object; DoWork clones
            // it once more for the post-processor.
            _ps = new PrinterSettings
            {
                //印刷情報の抜粋をコピーする。元の影響を除外。
                PrinterName = new StringTableHolder("DeviceName").Where(x => x.Key == "BN20").First().Value
            };
            _rawDataModel = (this.printandcut_panel.DataContext as ICreateOutputRawDataModel).CreateOutputRawDataModel(); ;
            // GetPrivateDevmode receives _rawDataModel by ref and may replace the model built on
            // the line before; the devmode it returns is then written into _ps.
            DevmodeUtility.SetPrivateDevmode<BN20DEVMODE>(_ps, (this.printandcut_panel.DataContext as IGetPrivateDevMode<BN20DEVMODE>).GetPrivateDevmode(_ps, ref _rawDataModel));

            
            
            // Set false before the worker starts and back to true in RunWorkerCompleted.
            // CalcCoefficient reads the printable width from _ps after its devmode has been set.
            MasterDesignDataModel.GetInstance().IsBackgroundPrintStop = false;
            (this.printandcut_panel.DataContext as ICreateOutputRawDataModel).CalcCoefficient(
                _ps.DefaultPageSettings.PrintableArea.Width);

            

            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            // The panel's data context is passed as the worker's argument and read on a pool
            // thread in DoWork.
            _backgroundWorker.RunWorkerAsync(this.printandcut_panel.DataContext);
            
            // The window closes while the worker keeps running; DoWork still reads the _ps and
            // _rawDataModel fields of this object.
            this.Close();
        }

        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The scale values are divided by 100.0, so a stored 50 reaches the post-processor as
            // 0.5. The coefficient is the one CalcCoefficient computed before the worker started.
            PrintPostProcessor.Excute(_ps.Clone() as PrinterSettings
                , _rawDataModel
                , (e.Argument as ICreateOutputRawDataModel).Coefficient
                , (e.Argument as IOutputCirculation).Circulation
                , (e.Argument as IOutputCirculation).OffsetCoords
                , (e.Argument as IOutputCirculation).PrintableSizeScaleX / 100.0
                , (e.Argument as IOutputCirculation).PrintableSizeScaleY / 100.0
                ,(e.Argument as IInkMode).InkModeIDNumber);
        }

        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is raised whether DoWork finished or threw, so the flag is reset
            // either way.
            MasterDesignDataModel.GetInstance().IsBackgroundPrintStop = true;
        }

        /// <summary>
        /// 出力処理
        /// </summary>
        private void OutpuProc()
        {
            // The same steps as the output click, run synchronously without CalcCoefficient, so
            // the panel's current Coefficient is used as it stands.
            PrinterSettings ps = new PrinterSettings
            {
                //印刷情報の抜粋をコピーする。元の影響を除外。
                PrinterName = new StringTableHolder("DeviceName").Where(x => x.Key == "BN20").First().Value
            };
            OutputRawDataModel outputData = (this.printandcut_panel.DataContext as ICreateOutputRawDataModel).CreateOutputRawDataModel();
            DevmodeUtility.SetPrivateDevmode<BN20DEVMODE>(ps, (this.printandcut_panel.DataContext as IGetPrivateDevMode<BN20DEVMODE>).GetPrivateDevmode(ps, ref outputData));
            PrintPostProcessor.Excute(ps.Clone() as PrinterSettings
                , outputData
                , (this.printandcut_panel.DataContext as ICreateOutputRawDataModel).Coefficient
            , (this.printandcut_panel.DataContext as IOutputCirculation).Circulation
            , (this.printandcut_panel.DataContext as IOutputCirculation).OffsetCoords
            , (this.printandcut_panel.DataContext as IOutputCirculation).PrintableSizeScaleX / 100.0
            , (this.printandcut_panel.DataContext as IOutputCirculation).PrintableSizeScaleY / 100.0
            , (this.printandcut_panel.DataContext as IInkMode).InkModeIDNumber);
        }

        /// <summary>
        /// 終了イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void process_bt_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// サムネイル作成処理（暫定）
        /// </summary>
        private void CreateThumbnail()
        {
            // The picture of the design as it goes to output is written first, under the
            // project's thumbnail key, then read back for both thumbnails.
            ThumbnailImageUtility.CreateThumbnail(TorvaTroThumsDatUtility.PROCESS_THUMBSNAME,
                ThumbnailImageUtility.CreateDesignSheetFromMaster(),
                MasterDesignViewModel.GetInstance().SheetSize,
                MasterDesignDataModel.GetInstance().DesignID);

            // The thumbnail file is read into a hashtable, and the design's image is looked up by
            // its project's ThumbnailId.
            FileStream fs = TorvaTroThumsDatUtility.ReadOpen("TorvaTroProcessThumbs.dat");
            Hashtable ht = TorvaTroThumsDatUtility.GetHashTable(fs);
            //デザイン用サムネイル作成処理
            BitmapSource bs = TorvaTroThumsDatUtility.ExtractHashTable(ht, Project.FindFromDesign(MasterDesignDataModel.GetInstance().DesignID).ThumbnailId) as BitmapSource;

            // One BitmapSource fills both thumbnails; if the entry is not a BitmapSource, the
            // as-cast gives null and both stay empty.
            this.process_rect_design_thumbnail.Source = bs;
            //出力設定用サムネイル作成処理
            this.process_rect_pc_thumbnail.Source = bs;
            
            // The stream is closed only after the image has been extracted from the hashtable.
            TorvaTroThumsDatUtility.Close(fs);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Preview children are released and the parent window is made usable again when the
            // dialog closes by any path.
            this.output_preview.ClearChildren();

            ActivateDialogState.ClearActivityWindow();
        }
    }
}

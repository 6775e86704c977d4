using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Printing;
using System.Windows.Media;
using System.Windows.Shapes;



namespace GalvaVan.PostProcessors
{
	public class Print_Test
	{
		Canvas printCanvas = null;
		/// <summary>
		/// 印刷 "PGS編集画面" の Canvas で印刷を行う
		/// </summary>
		/// <param name="ui"></param>
		public void Print(Canvas ui,double height,double weight)
		{
			// Canvasを印刷用に編集する
			MakeCanvasForPrint(ui,height,weight);

			// 印刷用の FixedDocument を作成する
			FixedDocument fixedDocument = CreateFixedDocumentFromFixedPages();

			// FixedDocument を印刷キューに登録する。
			SendFixedDocumentToPrinter(fixedDocument);
		}

		/// <summary>
		/// Canvasから印刷用に編集を行ったデータに作り直す
		/// </summary>
		/// <param name="ui">対象データのPCB編集画面</param>
		/// <returns></returns>
		private void MakeCanvasForPrint(Canvas ui,double height,double weight)
		{
			// 印刷データ
			this.printCanvas = (Canvas)XamlReader.Parse(XamlWriter.Save(ui));

			// Each path's geometry is flattened in place on the print copy.
			for (int j = 0; j < printCanvas.Children.Count; j++)
			{
				if (printCanvas.Children[j] is Path)
				{
					Path p = printCanvas.Children[j] as Path;
					// If Data is not a PathGeometry, pg is null and the flattening call throws.
					PathGeometry pg = p.Data as PathGeometry;

					Path p2 = new Path();

					// ▼ 注意点
					//   4.0beta１ 時点の Combine を使用すると、印刷対象物が無くなる（問題点）
					((printCanvas.Children[j] as Path).Data) = null;
					((printCanvas.Children[j] as Path).Data) = pg.GetFlattenedPathGeometry();
				}
			}
		}

		/// <summary>
		/// 印刷用のFixedDocumentを作成する
		/// </summary>
		/// <returns></returns>
		private FixedDocument CreateFixedDocumentFromFixedPages()
		{
			FixedDocument fixedDocument = new FixedDocument();

			// 固定ページサイズを指定（上下左右に隙間が出来る感じ）
			fixedDocument.DocumentPaginator.PageSize = new Size(816, 1056);

			// 印刷用の FixedPage を作成する 
			PageContent pageContent1 = CreateFixedPageFromCanvas();
			fixedDocument.Pages.Add(pageContent1);


			return fixedDocument;
		}


		/// <summary>
		/// Canvasを印刷用Pageに設定する
		/// </summary>
		/// <returns></returns>
		private PageContent CreateFixedPageFromCanvas()
		{
			// PageContentを作成（FixedDocument の 子要素になる）
			PageContent pageContent = new PageContent();

			// FixedPage を作成（PageContent の 子要素になる）
			FixedPage fixedPage = new FixedPage();
			
			// Canvas を FixedPage の 左上から貼り付ける
			FixedPage.SetLeft(printCanvas, 0);
			// The canvas must not already have a parent; adding it to the FixedPage below throws
			// otherwise.
			FixedPage.SetTop(printCanvas, 0);

			// FixedPageのサイズを設定する
			double widthMax = 816.0;
			double heightMax = 1056.0;
			fixedPage.Width = widthMax;
			fixedPage.Height = heightMax;

			// Canvas を FixedPage に貼り付ける
			fixedPage.Children.Add(printCanvas);

			// FixedPageのサイズを指定する
			Size pageSize = new Size(816, 1056);

			// FixedPageの描画部品（製作点？）を設定する
			fixedPage.Measure(pageSize);

			// FixedPage の配置場所を指定する
			fixedPage.Arrange(new System.Windows.Rect(new System.Windows.Point(), pageSize));

			// FixedPage を更新
			fixedPage.UpdateLayout();

			// pageContentに、FixedPageの内容を追加する
			((System.Windows.Markup.IAddChild)pageContent).AddChild(fixedPage);

			return pageContent;
		}

		//Canvasを利用したWPF印刷
		/// <summary>
		/// FixedDocumentを、指定の印刷キューに配置する。
		/// </summary>
		/// <param name="fixedDocument">印刷対象の FixedDocument</param>
		private void SendFixedDocumentToPrinter(FixedDocument fixedDocument)
		{
			//印刷処理
			LocalPrintServer lPrintServer = new LocalPrintServer();

				// The default printer of this machine is always used, with no dialog shown.
				PrintQueue pQueue = lPrintServer.DefaultPrintQueue;

				PrintDocumentImageableArea pArea = null;
				System.Windows.Xps.XpsDocumentWriter xpsdw 
					= System.Printing.PrintQueue.CreateXpsDocumentWriter(ref pArea);

				if (xpsdw == null)
					return;

				// Sends the document synchronously; this call blocks until spooling finishes.
				xpsdw.Write(fixedDocument);// 印刷処理）キューに投げる
		}
	}
}

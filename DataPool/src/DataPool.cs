/*
 * Holds the application's single store of settings and adjustment values: one typed property
 * collection per area (project, graphics, rendering, products, devices, media and blades), plus
 * Preference and AppSetting. Callers reach it through Instance, which on first access deserializes
 * DataPool.xml from the folder of the executing assembly through LoadXml. SaveDataPool writes the
 * whole object back to that same file, and the finalizer repeats that save without showing any
 * message. Before each load or save, Func is set to a factory that returns an XmlSerializer for
 * the DataPool type.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;

namespace DataPool
{
	using Common.XmlLoadSave;
	using Common.PropertyInitiator;
	using Project;
	using Graphic;
	using Graphic.VectorGraphic;
	using Graphic.ImageGraphic;
	using Renderer;
	using Process;
	using Product.Common;
	using Product.PrintAndCutProduct;
	using Device.Common;
	using Device.PrintCutDevice;
	using Media;
	using Blade.Common;
	using Blade.SheetCutBlade;
	using App;

	// DataPoolクラスは設定や調整値を記憶するシングルトンクラスです。
	// プログラム終了時に破棄されます。
	public class DataPool : XmlLoadSave<DataPool>
	{
		// staticなプロパティや変数
		private const string _xmlname = "DataPool.xml";
		/// <summary>
		/// Directory of the running assembly, not the working directory. DataPool.xml is read from
		/// and written to this folder, joined to the file name with a backslash.
		/// </summary>
		private static string _location = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
		/// <summary>
		/// Caption of the error message boxes shown by LoadDataPool and SaveDataPool.
		/// </summary>
		private static string RW = "R-Works";

		// シングルトンクラスの実装
		private static DataPool dpInstance;

		/// <summary>
		/// XmlSerializer writes and reads these public read-write properties as XML elements named
		/// after the properties. Renaming one means values stored under the old name in an existing
		/// DataPool.xml are not read back.
		/// </summary>
		public ProjectFolderProperties ProjectFolderProperties { get; set; }
		public ProjectProperties ProjectProperties { get; set; }
		public DesignProperties DesignProperties { get; set; }
		public FixedLayerProperties FixedLayerProperties { get; set; }
		public FlexibleLayerProperties FlexibleLayerProperties { get; set; }
		public GroupProperties GroupProperties { get; set; }

		public GraphicProperties GraphicProperties { get; set; }
		public VectorGraphicProperties VectorGraphicProperties { get; set; }
		public RectangleGraphicProperties RectangleGraphicProperties { get; set; }
		public EllipseGraphicProperties EllipseGraphicProperties { get; set; }
		public StarGraphicProperties StarGraphicProperties { get; set; }
		public PolygonGraphicProperties PolygonGraphicProperties { get; set; }
		public CurveGraphicProperties CurveGraphicProperties { get; set; }
		public TextGraphicProperties TextGraphicProperties { get; set; }
		public ImageGraphicProperties ImageGraphicProperties { get; set; }
		public BoxGraphicProperties BoxGraphicProperties { get; set; }
		public RenderProperties RenderProperties { get; set; }
		public SolidFillProperties SolidFillProperties { get; set; }
		public GradationProperties GradationProperties { get; set; }
		public HatchingProperties HatchingProperties { get; set; }

		public ProcessProperties ProcessProperties { get; set; }
		public ProductProperties ProductProperties { get; set; }
		public ProductGraphicProperties ProductGraphicProperties { get; set; }
		public ProductLayoutProperties ProductLayoutProperties { get; set; }
		public ProductOutputProperties ProductOutputProperties { get; set; }
		public PrintAndCutGraphicProperties PrintAndCutGraphicProperties { get; set; }
		public PrintAndCutLayoutProperties PrintAndCutLayoutProperties { get; set; }
		public PrintAndCutOutputProperties PrintAndCutOutputProperties { get; set; }

		public DeviceSpecs DeviceSpecs { get; set; }
		public DeviceProperties DeviceProperties { get; set; }
		public PrintCutDeviceSpecs PrintCutDeviceSpecs { get; set; }
		public PrintCutDeviceProperties PrintCutDeviceProperties { get; set; }

		public MediaSpecs MediaSpecs { get; set; }
		public PrintCutMediaSpecs PrintCutMediaSpecs { get; set; }
		public BladeSpecs BladeSpecs { get; set; }
		public BladeProperties BladeProperties { get; set; }
		public SheetCutBladeSpecs SheetCutBladeSpecs { get; set; }

		public PreferenceProperty Preference { get; set; }

		public AppSetting AppSetting { get; set; }

		/// <summary>
		/// Private, so other code reaches the pool through Instance. Each collection is passed to
		/// PropertyInitiator.Initialize while it is still null, and the field is replaced by what
		/// that call returns. Preference and AppSetting are instead created directly with new.
		/// </summary>
		private DataPool()
		{
			// 途中をスキップしているが、ライブラリ構築時の定義順序と一致させる必要がある。
			ProjectFolderProperties = PropertyInitiator.Initialize(ProjectFolderProperties);
			ProjectProperties = PropertyInitiator.Initialize(ProjectProperties);
			DesignProperties = PropertyInitiator.Initialize(DesignProperties);
			FixedLayerProperties = PropertyInitiator.Initialize(FixedLayerProperties);
			FlexibleLayerProperties = PropertyInitiator.Initialize(FlexibleLayerProperties);
			GroupProperties = PropertyInitiator.Initialize(GroupProperties);
			GraphicProperties = PropertyInitiator.Initialize(GraphicProperties);
			VectorGraphicProperties = PropertyInitiator.Initialize(VectorGraphicProperties);
			RectangleGraphicProperties = PropertyInitiator.Initialize(RectangleGraphicProperties);
			EllipseGraphicProperties = PropertyInitiator.Initialize(EllipseGraphicProperties);
			StarGraphicProperties = PropertyInitiator.Initialize(StarGraphicProperties);
			PolygonGraphicProperties = PropertyInitiator.Initialize(PolygonGraphicProperties);
			CurveGraphicProperties = PropertyInitiator.Initialize(CurveGraphicProperties);
			TextGraphicProperties = PropertyInitiator.Initialize(TextGraphicProperties);
			ImageGraphicProperties = PropertyInitiator.Initialize(ImageGraphicProperties);
			BoxGraphicProperties = PropertyInitiator.Initialize(BoxGraphicProperties);
			RenderProperties = PropertyInitiator.Initialize(RenderProperties);
			SolidFillProperties = PropertyInitiator.Initialize(SolidFillProperties);
			GradationProperties = PropertyInitiator.Initialize(GradationProperties);
			HatchingProperties = PropertyInitiator.Initialize(HatchingProperties);
			ProcessProperties = PropertyInitiator.Initialize(ProcessProperties);
			ProductProperties = PropertyInitiator.Initialize(ProductProperties);
			ProductGraphicProperties = PropertyInitiator.Initialize(ProductGraphicProperties);
			ProductLayoutProperties = PropertyInitiator.Initialize(ProductLayoutProperties);
			ProductOutputProperties = PropertyInitiator.Initialize(ProductOutputProperties);
			PrintAndCutGraphicProperties = PropertyInitiator.Initialize(PrintAndCutGraphicProperties);
			PrintAndCutLayoutProperties = PropertyInitiator.Initialize(PrintAndCutLayoutProperties);
			PrintAndCutOutputProperties = PropertyInitiator.Initialize(PrintAndCutOutputProperties);
			DeviceSpecs = PropertyInitiator.Initialize(DeviceSpecs);
			DeviceProperties = PropertyInitiator.Initialize(DeviceProperties);
			PrintCutDeviceSpecs = PropertyInitiator.Initialize(PrintCutDeviceSpecs);
			PrintCutDeviceProperties = PropertyInitiator.Initialize(PrintCutDeviceProperties);
			MediaSpecs = PropertyInitiator.Initialize(MediaSpecs);
			PrintCutMediaSpecs = PropertyInitiator.Initialize(PrintCutMediaSpecs);
			BladeSpecs = PropertyInitiator.Initialize(BladeSpecs);
			BladeProperties = PropertyInitiator.Initialize(BladeProperties);
			SheetCutBladeSpecs = PropertyInitiator.Initialize(SheetCutBladeSpecs);
			Preference = new PreferenceProperty();
			AppSetting = new AppSetting();
		}

		/// <summary>
		/// Saves the current settings to the same file as SaveDataPool when the garbage collector
		/// finalizes the instance.
		/// </summary>
		~DataPool()
		{
			// Every exception is swallowed, because an exception that escapes a finalizer ends the
			// process.
			try
			{
				// SaveXml is called directly so that no message box is shown on the finalizer
				// thread.
				Func = () => { return new XmlSerializer(typeof(DataPool)); };
				// Uses the same path as LoadDataPool, so the next start reads back what is written
				// here.
				SaveXml(_location + "\\" + _xmlname);
			}
			catch
			{ }
		}

		/// <summary>
		/// Loads the pool lazily on first read. If LoadDataPool fails, it returns null and
		/// dpInstance stays null. The next read then retries the load and shows the error box
		/// again, so callers can receive null.
		/// </summary>
		public static DataPool Instance
		{
			get
			{
				if (dpInstance == null)
				{
					dpInstance = LoadDataPool();
				}
				return dpInstance;
			}
		}

		// staticなメソッド

		private static DataPool LoadDataPool()
		{
			// Any exception raised while loading is reported in a message box and turned into a
			// null result instead of propagating.
			try
			{
				Func = () => { return new XmlSerializer(typeof(DataPool)); };
				// The as cast yields null, without throwing, if LoadXml returns something that is
				// not a DataPool.
				return DataPool.LoadXml(_location + "\\" + _xmlname) as DataPool;
			}
			catch
			{
				MessageBox.Show("Failed to start the program.\nA required file was not found.\nPlease reinstall.", RW, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
		}

		/// <summary>
		/// Writes the current pool to DataPool.xml beside the assembly and returns SaveXml's
		/// result. If an exception is thrown, it shows an error box and returns false instead.
		/// </summary>
		public bool SaveDataPool()
		{
			try
			{
				// Func is set again here, so a save does not depend on an earlier load having set
				// it.
				Func = () => { return new XmlSerializer(typeof(DataPool)); };
				return SaveXml(_location + "\\" + _xmlname);
			}
			catch
			{
				MessageBox.Show("Failed to save the file.\nA required file was not found.\nPlease reinstall.", RW, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
	}
}

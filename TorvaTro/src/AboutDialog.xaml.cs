using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Reflection;
using System.Diagnostics;

using GalvaVan.Common;
using GalvaVan.States;

namespace TorvaTro
{
	public partial class AboutDialog : Window
	{
		private string TABLE_KEY = "VersionInfo";
		private string VERSION   = "Version";
		private string URL       = "EvlebexUrl";

		public AboutDialog()
		{
			InitializeComponent();
			InitializeDialog();
			ActivateDialogState.SetActivityWindow( this);
		}

		private void InitializeDialog()
		{
			Assembly assemble = Assembly.GetEntryAssembly();
			AssemblyName assemblyName = assemble.GetName();

			// First throws if the table has no entry with this key.
			string aboutValue = new StringTableHolder(TABLE_KEY).Where(s => s.Key == VERSION).First().Value;
			// The text is the table value, then two spaces, then the three-part assembly version.
			this.about_tbox_version.Text = aboutValue + "  " + CreateVersionString(assemblyName.Version);

			aboutValue = "";
			object[] copyrights = assemble.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
			if (copyrights != null && copyrights.Length > 0) {
				aboutValue = ((AssemblyCopyrightAttribute)copyrights[0]).Copyright;
			}
			this.about_tbox_rdgright.Text = aboutValue;

			aboutValue = new StringTableHolder(TABLE_KEY).Where(s => s.Key == URL).First().Value;
			this.about_tbox_url.Text = aboutValue;

		}

		private void about_bt_close_Click(object sender, RoutedEventArgs e)
		{
			ActivateDialogState.ClearActivityWindow();
			this.Close();
		}

		private void about_tbox_url_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			string url = about_tbox_url.Text;

			Hyperlink hylnk = new Hyperlink();
			// The Uri constructor throws on text that is not an absolute URI.
			hylnk.NavigateUri = new Uri( url);
			Paragraph paragraph = new Paragraph();
			paragraph.Inlines.Add(hylnk);

			// The link text is handed to the shell, which opens it in the default browser.
			Process.Start(hylnk.NavigateUri.ToString());
		}

		private string CreateVersionString( Version version)
		{
			return version.Major + "." + version.Minor + "." + version.Build;
		}
	}
}

using System.Reflection;
using ElneVel.LocalControls;
using Jaldadex;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using Xunit;

namespace velleMex.Tests
{
	/// <summary>
	/// 005's panels edit the arguments of 009's tasks as the task editor hands them over
	/// (ICronConfControl: LoadFromString, then SaveToString).
	/// </summary>
	public class PanneauxTests
	{
		[Fact]
		public void The_top_sales_panel_shows_both_sources_and_gives_back_the_ones_the_user_picks()
		{
			ICronConfControl panneau = new ArgsJaldadexTopVente();
			panneau.LoadFromString(new CronArgsJaldadexTopVente { URL = VNWURL.FromString("pftp://jaldadex:secret@127.0.0.1:2121/ventop/"), URL2 = VNWURL.FromString("file:///srv/jaldadex/tables") }.ToXml());
			SendWorkControl ventes = (SendWorkControl)typeof(ArgsJaldadexTopVente).GetField("sendWorkControl1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panneau);
			SendWorkControl tables = (SendWorkControl)typeof(ArgsJaldadexTopVente).GetField("sendWorkControl2", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panneau);
			Assert.Equal(SendWorkMethods.FTP, ventes.SelectedMethod);
			Assert.Equal(SendWorkMethods.File, tables.SelectedMethod);

			// The user moves the sales files to a folder
			ventes.SelectedMethod = SendWorkMethods.File;
			ventes.FilePath = "/srv/jaldadex/ventop";
			CronArgsJaldadexTopVente args = SerializableXml<CronArgsJaldadexTopVente>.LoadFromXML(panneau.SaveToString());
			Assert.Equal("file", args.URL.Protocol);
			Assert.Equal("/srv/jaldadex/ventop", args.URL.Path);
			Assert.Equal("file", args.URL2.Protocol);
		}
	}
}

using System;
using System.Windows.Forms;
using LoadResources;

namespace LienSGBDM
{
	/// <summary>
	/// Fenêtre qui affiche une page de l'interface web du service de réplication, dans la
	/// session de l'utilisateur connecté.
	/// </summary>
	public class WebViewer : ObnoTor.VForm
	{
		private readonly ParamWebIU _Param;
		private readonly WebBrowser _Browser = new WebBrowser { Dock = DockStyle.Fill };

		public WebViewer(ParamWebIU Param)
		{
			_Param = Param;
			Text = LoadPack.Translate(Param.Titre);
			Width = 1000;
			Height = 700;
			Controls.Add(_Browser);
			Load += WebViewer_Load;
		}

		private void WebViewer_Load(object sender, EventArgs e)
		{
			RepClient.WebAPI api = SGBDM.Replicateur.WebAPI;
			_Browser.Navigate(_Param.GetURL(api), null, null, "Authorization: Bearer " + api.SessionID + "\r\n");
		}
	}
}

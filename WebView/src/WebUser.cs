using System;
using System.Windows.Forms;
using LienSGBDM;
using logger;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace WebView
{
	/// <summary>
	/// Une application web du service de réplication (NameApp, sous «/webapps/», plus Chemin)
	/// affichée dans la session de l'utilisateur connecté, par le navigateur WebView2. Sans le
	/// moteur WebView2 sur la machine, le contrôle reste vide.
	/// </summary>
	public class WebUser : UserControl
	{
		private WebView2 _Browser;

		public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;

		public string NameApp { get; set; } = "";
		public string Chemin { get; set; }

		public WebUser()
		{
			string version = null;
			try
			{
				version = CoreWebView2Environment.GetAvailableBrowserVersionString();
			}
			catch (Exception ex) when (ex is WebView2RuntimeNotFoundException || ex is DllNotFoundException)
			{
				ULog.AppLog.Info("Moteur WebView2 absent, les applications web ne sont pas affichées : {0}", ex.Message);
			}
			if (version == null)
				return;
			_Browser = new WebView2 { Dock = DockStyle.Fill };
			_Browser.NavigationStarting += (s, e) => NavigationStarting?.Invoke(this, e);
			Controls.Add(_Browser);
		}

		/// <summary>
		/// Recharge l'application web ; rien tant qu'aucun utilisateur n'est connecté.
		/// </summary>
		public override async void Refresh()
		{
			base.Refresh();
			RepClient.WebAPI api = SGBDM.Replicateur.WebAPI;
			if (_Browser == null || api == null || NameApp == "")
				return;
			try
			{
				CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync();
				await _Browser.EnsureCoreWebView2Async(env);
				CoreWebView2WebResourceRequest request = env.CreateWebResourceRequest(new ParamWebIU("/webapps/" + NameApp + (Chemin ?? ""), NameApp, "").GetURL(api), "GET", null, "Authorization: Bearer " + api.SessionID);
				_Browser.CoreWebView2.NavigateWithWebResourceRequest(request);
			}
			catch (Exception ex)
			{
				ULog.AppLog.Warning(ex, "Affichage de l'application web «{0}»", NameApp);
			}
		}
	}
}

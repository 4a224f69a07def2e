/*
 * Fills a menu with one entry per open window so the user can bring any of them to the front.
 * EvCreationMenuItem seeds the menu with the main window and hooks _Popup, which rebuilds the list
 * each time the menu opens. Every entry's Tag holds its Form, and every click goes to
 * _AvtiveWindow_Click.
 */
using PlugIns;
using System;
using System.Windows.Forms;
using ObnoTor;
using ObnoTor.FormFlottante;
using VegaControl;

namespace Polaris.Utilitaires
{
    public class FenetreActive : IPluggable
	{
		#region IPluggable implementation
		public event EventHandler EvPlugIn;

		public void RunPlug(PlugIns.PluginEntry Options,object Param)
		{
			if (EvPlugIn!=null) EvPlugIn(this,EventArgs.Empty);
		}
		#endregion

		/// <summary>
		/// Only VMMenuItem senders are handled. The first child, tagged with the main window, stays
		/// in place across rebuilds because _Popup keeps item 0.
		/// </summary>
		public static void EvCreationMenuItem(object sender,EventArgs e)
		{
			if (sender is VMMenuItem)
			{
				VMMenuItem MI=(VMMenuItem)sender;
				VMMenuItem MIA=new VMMenuItem();
				MIA.Click+=new EventHandler(_AvtiveWindow_Click);
				MIA.Tag=WindowsManager.Manager.MainWindow;
				MI.MenuItems.Add(MIA);
				MI.Popup+=new EventHandler(_Popup);
			}
		}

		private static void _AvtiveWindow_Click(object sender,EventArgs e)
		{
			Form Fo=(Form)((VMMenuItem)sender).Tag;
			Fo.Activate();
			// Owned forms at any depth that are maximized go back to Normal before the tagged form
			// itself is un-minimized.
			_Reduction(Fo.OwnedForms);
			if (Fo.WindowState==FormWindowState.Minimized) Fo.WindowState=FormWindowState.Normal;
		}

		private static void _Reduction(Form[] Forms)
		{
			foreach (Form Fo in Forms)
			{
				if (Fo.WindowState==FormWindowState.Maximized) Fo.WindowState=FormWindowState.Normal;
				_Reduction(Fo.OwnedForms);
			}
		}

		private static void _Popup(object sender,EventArgs e)
		{
			VMMenuItem MI=(VMMenuItem)sender;
			// Drops every entry after the first, so repeated openings do not pile up duplicates.
			if (MI.MenuItems.Count>1) 
			{
				VMMenuItem MIA=MI.MenuItems[0];
				MI.MenuItems.Clear();
				MI.MenuItems.Add(MIA);
			}
			MI.MenuItems[0].Text=WindowsManager.Manager.MainWindow.Text;
			foreach (Form Form in WindowsManager.Manager)
			{
				if (_DernierFrom(Form,MI)) continue;
				if (Form.Visible)
				{
					VMMenuItem MIA=new VMMenuItem();
					MIA.Click+=new EventHandler(_AvtiveWindow_Click);
					MIA.Tag=Form;
					MIA.Text=Form.Text;
					MI.MenuItems.Add(MIA);
				}
			}
		}

		/// <summary>
		/// Returns true, telling the caller to skip Form, when Form is not a VForm, or when a
		/// visible owned form was added in its place that is neither a VFormFlottante nor excluded
		/// by this same check. Visible floating owned forms get an entry, but the search goes on
		/// past them.
		/// </summary>
		private static bool _DernierFrom(Form Form,VMMenuItem Menu)
		{
			if (Form is VForm)
			{
				foreach (Form V in Form.OwnedForms)
				{
					if (_DernierFrom(V,Menu)) continue;
					if (V.Visible)
					{
						VMMenuItem MIA=new VMMenuItem();
						MIA.Click+=new EventHandler(_AvtiveWindow_Click);
						MIA.Tag=V;
						MIA.Text=V.Text;
						Menu.MenuItems.Add(MIA);
						if (V is VFormFlottante) continue;
						return true;
					}
				}
				return false;
			}
			return true;
		}
	}
}

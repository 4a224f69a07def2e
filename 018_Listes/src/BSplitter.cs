/*
 * A splitter that, while it has focus, shows a help string in a chosen status bar panel and then
 * puts the panel's former text back. When focus arrives, the panel text is saved into
 * OldStatusBarHelp and StatusBarHelp is written in its place; on Leave the saved text is written
 * back. With no panel assigned, both handlers do nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Listes
{
    //----------------------------------------------------------------------------------------------------------------------
    internal class BSplitter : Splitter
    {
        private String OldStatusBarHelp;
        private string statusBarHelp = "";
        private StatusBarPanel winStatusBarPanel;

        public BSplitter()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// GotFocus and Leave work as a pair: the first saves the panel text and replaces it,
			// and the second restores it.
			GotFocus+=new EventHandler(myGotFocus);
			Leave += new EventHandler(myLooseFocus);

			//----Pour le transparent ---------------------
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);

			//le style pour repaindre d'un coup
			SetStyle(ControlStyles.UserPaint|ControlStyles.DoubleBuffer|ControlStyles.OptimizedDoubleBuffer,true);
			// With ResizeRedraw turned off, a resize does not by itself force a full repaint of
			// the splitter.
			SetStyle(ControlStyles.ResizeRedraw,false);
		}

		private void InitializeComponent()
		{
		}

		#region StatusBar
		[Category("Divers"),Description("Aide à afficher dans le panel d'une statusBar"),Browsable(true),DefaultValue("Utilisez cet outils pour aménager votre fenêtre")]
		public string StatusBarHelp
		{
			get
			{
				return statusBarHelp;
			}
			set
			{
				statusBarHelp = value;
			}
		}

		[Category("Divers"),Description("Panel d'une statusBar où afficher l'aide"),Browsable(true),DefaultValue(null)]
		public StatusBarPanel WinStatusBarPanel
		{
			get
			{
				return winStatusBarPanel;
			}
			set
			{
				winStatusBarPanel = value;
			}
		}

		private void myGotFocus(object sender,EventArgs e )
		{
			if(winStatusBarPanel!=null)
			{
				OldStatusBarHelp=winStatusBarPanel.Text;
				winStatusBarPanel.Text = statusBarHelp;
			}
		}

		private void myLooseFocus(object sender, EventArgs e)
		{
			if(winStatusBarPanel!=null)
				winStatusBarPanel.Text = OldStatusBarHelp;
		}
		#endregion
	}
}

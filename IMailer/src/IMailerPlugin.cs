using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;
using VegaControl;

namespace IMailer
{
	/// <summary>
	/// The internal mail on a window's tool bar: a button that opens the user's inbox.
	/// </summary>
	public static class IMailerPlugin
	{
		/// <summary>
		/// The button goes on the first tool bar of the window; false when it has none.
		/// </summary>
		public static bool InsertMessageBubble(VForm parentForm)
		{
			VToolStrip barre = Barre(parentForm);
			if (barre == null)
				return false;
			VToolStripButton bouton = new VToolStripButton
			{
				Text = LoadPack.Translate("Messages"),
				Image = LoadPack.Images("mail32"),
				ImageAlign = ContentAlignment.TopCenter,
				TextAlign = ContentAlignment.BottomCenter,
				TextImageRelation = TextImageRelation.ImageAboveText,
				DisplayStyle = ToolStripItemDisplayStyle.ImageAndText
			};
			bouton.Click += (s, e) => new MsgReceiptBox().ShowOwned(parentForm);
			barre.Items.Add(bouton);
			return true;
		}

		static VToolStrip Barre(Control Parent)
		{
			foreach (Control c in Parent.Controls)
			{
				VToolStrip barre = c as VToolStrip ?? Barre(c);
				if (barre != null)
					return barre;
			}
			return null;
		}
	}
}

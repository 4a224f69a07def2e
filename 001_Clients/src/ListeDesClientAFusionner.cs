/*
 * Lets the user pick which client fields to compare, then runs the duplicate search through a
 * progress task and shows the result in the duplicate list. The click handler builds a flag set
 * from the five check boxes, which start checked. The task's procedure fills a local list, and the
 * completion handler hands that list to the grid only when no error was reported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor;
using torbeZo;
using BrowseDoubleMembre = global::BrowseDoubleMembre;


namespace Clients
{
	/// <summary>
	/// Recherche des doublons possible dans la base clients
	/// </summary>
	public partial class ListeDesClientAFusionner : VForm
	{
		public ListeDesClientAFusionner()
		{
			InitializeComponent();
		}


		private void vFermer_Click( object sender, EventArgs e )
		{
			 Close();
		}


		/// <summary>
		/// Lancement de la recherche des doublons
		/// </summary>
		private void vDoublons_Click( object sender, EventArgs e )
		{
			// Starts at zero and ORs in one flag per checked box, so with every box unchecked the
			// search is still launched, with a value of 0.
			MetierClient.RechercheCorrespondance recherchecorrespondance = 0;
			
			if (vCNom.Checked)
				recherchecorrespondance |= MetierClient.RechercheCorrespondance.NomPrenom;

			if (vCAdr.Checked)
				recherchecorrespondance |= MetierClient.RechercheCorrespondance.Adresse;
			
			if (vCCPV.Checked)
				recherchecorrespondance |= MetierClient.RechercheCorrespondance.CPVille;
			
			if (vCMail.Checked)
				recherchecorrespondance |= MetierClient.RechercheCorrespondance.Mail;

			if (vCTel.Checked)
				recherchecorrespondance |= MetierClient.RechercheCorrespondance.Tel;

			List<MetierClient.ClientDouble> list = new List<MetierClient.ClientDouble>();

			DesignProgress.Traitment t = new DesignProgress.Traitment();
			t.TraitmentProc += delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
			{
				// Replaces the captured list, so the completion handler below reads this result
				// rather than the empty list created above.
				list = MetierClient.RetourClientEnDoublon(new LienSGBDM.ContexteFrontEnd(Source), recherchecorrespondance);
			};

			t.TraitmentComplete += delegate(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				// On error the grid is left as it was and the error is not marked handled here.
				if (Error == null)
				{
					browseDoubleMembre1.Liste = list;
					browseDoubleMembre1.GeneListeNonThread();
				}
			};

			// Passes the owning form to the task, which then calls the procedure and the
			// completion handler.
			t.BeginExecute( this.FindForm() );
		}





	}
}

/*
 * Applies a barcode file through a replicator TRAITMENT query, whose SQL text each subclass builds
 * in ReturnCommande. The OpMaj overload decides from the file's update state whether to process it
 * and whether to force a full redo, asking the user when the file was already updated. The Form
 * overload runs the query in a background Traitment, shows the replicator's answer in the journal
 * on success, then raises TraitmentCompleteEventHandler. The Traitment overload runs the query
 * inline and returns the answer.
 */
using System;
using LienSGBDM;
using DesignProgress;
using System.Windows.Forms;
using IOLicence;
using RepClient;
using ObnoTor;
using DalvaFen;
using RepGestionBase;
using logger;
using TemplateObjet;

namespace SaisieCodeBarres.MajBar
{
	public abstract class MiseAJourBar
	{		
		public event Traitment.TraitmentCompleteEventHandler TraitmentCompleteEventHandler;
		protected abstract string TypeFichier { get; }

		/// <summary>
		/// Contrôle la mise à jour du fichier sélectionné
		/// </summary>
		public void Run(Form Form, string No_Ent, OpMaj Maj, string Libelle)
		{
			bool bTraitement = false;
			bool bForce = false;

			// P refuses with a logged error and N forces a full run. O and B ask the user: Yes
			// redoes everything with force, No processes without force, and Cancel does nothing.
			// Any other value leaves bTraitement false, so nothing runs.
			switch ((int)Maj)
			{
				case Constantes.VRM_Op_Maj_P:
				ULog.AppLog.Error("Vous ne pouvez pas mettre à jour ce fichier {0} [{1}] car il est en cours de Rapatriement et il n'est pas complet !", TypeFichier, API.FormatString.Style(Libelle));
				break;

				case Constantes.VRM_Op_Maj_N:
				bTraitement = true;
				bForce = true;
				break;

				case Constantes.VRM_Op_Maj_O:
				case Constantes.VRM_Op_Maj_B:
				string msg = LoadResources.LoadPack.StringFormat("Ce fichier {0} [{1}] a déjà été mis à jour, partiellement ou totalement.\nEst-ce que le logiciel doit refaire la mise à jour en entier? [OUI]\nOu seulement les enregistrements en erreurs? [NON]", TypeFichier, API.FormatString.Style(Libelle));
				DialogResult result = MessageBox.Show(msg, 
                                        LoadResources.LoadPack.StringFormat("Le fichier {0} a déjà été mis à jour !", TypeFichier),
                                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch (result)
				{
					case DialogResult.Yes:
					bTraitement = true;
					bForce = true;
					break;

					case DialogResult.No:
					bTraitement = true;
					break;
				}
				break;
			}

			if (bTraitement)
			{
				Run(Form, No_Ent, bForce);
			}
		}

		public void Run(Form Form, string No_Ent, bool Force)
		{
			Traitment t = new Traitment(LoadResources.LoadPack.Translate("Traitement du fichier code barres"));
			t.TraitmentProc += new Traitment.TraitmentEventHandler(TraitmentProc);
			t.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(run_TraitmentComplete);
			// No_Ent and Force travel as the Traitment's context array and are read back by index
			// in TraitmentProc, so their order must match.
			t.BeginExecute(Form, No_Ent, Force);
		}
		private void run_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// The journal is shown only when a query was actually sent, because an empty command
			// leaves ContextReturnData null.
			if (Error == null && Source.ContextReturnData != null)
			{
				Journal.ViewJournal((RepMessage)Source.ContextReturnData, ObnoTor.WindowsManager.Manager.MainWindow, false, false, true);
			}
			if (TraitmentCompleteEventHandler != null)
			{
				TraitmentCompleteEventHandler(Source, Error, ref ExceptionHandled);
			}
		}
		protected virtual void TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			// An empty command means nothing is sent. Otherwise any answer other than
			// JobCompleteOK throws RepException, which reaches run_TraitmentComplete as Error.
			string reqSQL = ReturnCommande(Source, (string)((object[])Source.ContextDatas)[0], (bool)((object[])Source.ContextDatas)[1]);
			if (reqSQL != "")
			{
				RepMessage m = SGBDM.Replicateur.Send(Source, NetworkLayer.Comm.VNWPacket.BuildQuery("TRAITMENT", reqSQL));
				if (m.AnswerCode != Constantes.RepCode.JobCompleteOK)
				{
					throw new RepException(m);
				}
				Source.ContextReturnData = m;
			}
			else
			{
				Source.ContextReturnData = null;
			}
		}
		/// <summary>
		/// Synchronous variant for callers already inside a Traitment; it returns null when
		/// ReturnCommande gives an empty string.
		/// </summary>
		public RepMessage Run(Traitment Source, string No_Ent, bool Force)
		{
			string reqSQL = ReturnCommande(Source, No_Ent, Force);
            if (reqSQL != "")
			{
				RepMessage m = SGBDM.Replicateur.Send(Source, NetworkLayer.Comm.VNWPacket.BuildQuery("TRAITMENT", reqSQL));
				if (m.AnswerCode != Constantes.RepCode.JobCompleteOK)
				{
					throw new RepException(m);
				}
				return m;
			}
			return null;
		}

		/// <summary>
		/// Returns the SQL text for the header No_Ent, or an empty string when there is nothing to
		/// run.
		/// </summary>
		protected abstract string ReturnCommande(Traitment Source, string No_Ent, bool Force);
	}
}

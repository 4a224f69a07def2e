using System;
using System.Drawing;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using piu_GestionStock.Metier.Mouvement;
using RepGestionSQL;
using RepMetier;
using VegaControl;

namespace Factures.Facturation
{
	/// <summary>
	/// A customer's invoice (ListeFactures). Given a context (MetierFacture.SaisieFactureArgsDet, set before LoadData("")),
	/// it invoices the sale Nos[0] to the member NoRecept at his household's address, due on the date chosen; given an
	/// invoice number, it shows that invoice and writes nothing.
	/// </summary>
	public class SaisieFactureMembre : TemplateRecord.RecordMetier
	{
		MetierFacture.SaisieFactureArgsDet _Args;
		readonly VLabel vLabelFacture = new VLabel { Location = new Point(8, 8), Size = new Size(360, 20) };
		readonly VLabel vLabelClient = new VLabel { Location = new Point(8, 32), Size = new Size(360, 60) };
		readonly VLabel vLabelMontant = new VLabel { Location = new Point(8, 96), Size = new Size(360, 20) };
		readonly DateTimePicker vDateExigibilite = new DateTimePicker { Location = new Point(8, 120), Size = new Size(200, 20) };

		public SaisieFactureMembre()
		{
			Size = new Size(380, 150);
			Controls.AddRange(new Control[] { vLabelFacture, vLabelClient, vLabelMontant, vDateExigibilite });
		}

		protected override string GetSQLTableName() { return "facture"; }

		protected override string GetTitleOnUpdate() { return LoadPack.Translate(_Args == null ? "Facture" : "Facturer la vente"); }

		public override void SetBrowseContext(object Data)
		{
			_Args = Data as MetierFacture.SaisieFactureArgsDet;
		}

		public override void LoadData(object Ref, bool Clone = false, string NamePluginsAddons = "")
		{
			// Invoicing reads the sale in the read thread: its invoice is made there (new, or a new version).
			base.LoadData(_Args != null && Convert.ToString(Ref ?? "") == "" ? _Args.Nos[0] : Ref, Clone, NamePluginsAddons);
		}

		protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
		{
			ContexteFrontEnd ctx = new ContexteFrontEnd(LoadingTraitment);
			if (_Args == null)
				return MetierFacture.LoadFromNoFacture(ctx, Convert.ToString(_Reference));
			MetierFacture facture = MetierFacture.CreateOrFacture(ctx, _Args.Nos[0], false, DateTime.Today);
			facture.SetFactureNoMembre(_Args.NoRecept);
			return facture;
		}

		protected override void DataLoaded(object LoadedData)
		{
			MetierFacture facture = (MetierFacture)_CMetier;
			vLabelFacture.Text = facture.GetFactureNumero();
			vLabelClient.Text = facture.GetFactureAcNom() + "\n" + facture.GetFactureAcAddr1() + "\n" + facture.GetFactureAcCodePoste() + " " + facture.GetFactureAcVille();
			vLabelMontant.Text = facture.GetFacturePVTTC().ToString("n2");
			vDateExigibilite.Value = facture.GetFactureDateExigibilite();
			vDateExigibilite.Enabled = _Args != null;
		}

		protected override void PrepareData()
		{
			if (_Args != null)
				((MetierFacture)_CMetier).SetFactureDateExigibilite(vDateExigibilite.Value.Date);
		}

		public override void SaveData()
		{
			// An invoice once issued does not change: shown, it is closed without being written.
			if (_Args == null)
				DataWritten();
			else
				base.SaveData();
		}
	}
}

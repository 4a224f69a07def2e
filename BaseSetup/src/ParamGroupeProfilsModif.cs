using System;
using System.Drawing;
using LienSGBDM;
using RepGestionSQL;
using RepMetier;
using TemplateRecord;
using VegaControl;

namespace BaseSetup
{
	/// <summary>
	/// Fiche d'un groupe d'utilisateurs : son nom.
	/// </summary>
	public class ParamGroupeProfilsModif : RecordMetier
	{
		public readonly VTextBox vTextBoxNom = new VTextBox { Location = new Point(80, 8), Width = 240 };

		public ParamGroupeProfilsModif()
		{
			Controls.Add(new VLabel { Text = LoadResources.LoadPack.Translate("Groupe"), Location = new Point(8, 11), AutoSize = true });
			Controls.Add(vTextBoxNom);
			Size = new Size(330, 40);
		}

		protected override string GetSQLTableName()
		{
			return "groupe_profils";
		}

		protected override CMetier CreationMetier()
		{
			return new MetierTable("groupe_profils");
		}

		protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
		{
			MetierTable m = new MetierTable("groupe_profils");
			m.Load(new ContexteFrontEnd(LoadingTraitment), new ChampWhere("groupe_profils", "groupe_profils.no_groupe_profils = " + Convert.ToInt64(_Reference)));
			return m;
		}

		protected override void DataLoaded(object LoadedData)
		{
			vTextBoxNom.Text = Convert.ToString(_CMetier.ClassTables[0]["groupname"]);
		}

		protected override bool CheckData()
		{
			if (vTextBoxNom.Text.Trim() != "")
				return true;
			new ObnoTor.VCtrlHotSpot(vTextBoxNom);
			return false;
		}

		protected override void PrepareData()
		{
			_CMetier.ClassTables[0]["groupname"] = vTextBoxNom.Text.Trim();
		}
	}
}

/*
 * Imports reservation lines and turns them into customer orders of reservation type. Import groups
 * file lines by reservation number in the dictionary that Init creates. It resolves each barcode
 * or model search to critmod and size rows, and accumulates quantities and prices per critmod/size
 * pair. Fin blocks writing when any error was counted and writes only in graphical mode.
 * Enregistrement reuses an order whose tag equals the reservation number, or else creates one for
 * the shop, date and newest member matching the mail. It then adds one detail per collected line
 * by EAN and saves.
 */
namespace mellaNia.Importateur
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;

	using DalvaFen;
	using DalvaFen.Forms;
	using RepMetier;
	using RepGestionSQL;
	using RepGestionSQL.SQLObjetStructure;

	using mellaNia.Common;
	using mellaNia.Utilitaire;

	using TemplateObjet;
	using RepGestionBase;


	//***********************************
	//**        IReservation			**
	//***********************************
	/// <summary>
	/// Importation des réservations 
	/// </summary>
	public class IReservation : Utilitaire.Extracteur
	{
		#region Constructeurs

		/// <summary>
		/// Constructeur
		/// </summary>
		public IReservation(Utilitaire.IExtracteur IExtracteur,
							TemplateObjet.ParamsControl.IParamsValues UserParams,
							OptionImp OptionImp,
							string No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
		{ _RModele = new RModele(this, ""); }
		#endregion
		
		#region Propriétés
		/// <summary>
		/// Type de l'import
		/// </summary>
		public override TImp TypeImport { get { return TImp.Reservation; } }
		#endregion

		#region Variables statistiques
		/// <summary>
		/// Reservations keyed by their number. Lines without a number all share the empty-string
		/// key.
		/// </summary>
		private Dictionary<string, Reservation> _DicLignes;
		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////
		
		#region Variables techniques
		private RModele _RModele;
		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		#region Importation de la ligne
		/// <summary>
		/// Importe la ligne
		/// </summary>
		protected override void Import(TemplateObjet.ProgressTraitment Source, int Cpt, string Ligne)
		{
			string Info = "";
			string gencod = Gencod(Ligne, true);

			Reservation lignereservation = new Reservation();

			InfoChamp ichamp;

			ichamp = _InfoImportation[ChampDImportation.NoReservation];
			if (ichamp.Actif) lignereservation.NoReservation = ichamp.Champ;

			ichamp = _InfoImportation[ChampDImportation.email];
			if (ichamp.Actif) lignereservation.MailClient = ichamp.Champ;

			// The date defaults to now. If the file date fails to parse, an error is reported and
			// the default stays, because the exception is raised before the assignment.
			lignereservation.Date = System.DateTime.Now;
			ichamp = _InfoImportation[ChampDImportation.DateReservation];
			if (ichamp.Actif) {
				try {
					lignereservation.Date = DeFormatDate(ichamp.Champ, OptionImportion.TypeDate);
				} catch {
					MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", ichamp.Champ));
				}
			}
			
			
			ichamp = _InfoImportation[ChampDImportation.Magasin];
			DescriptionChamp dmagasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin").Champs.ReturnObject("code_magasin");
			if (ichamp.Actif) {
				// With MagasinPolaris false, the shop code is resolved through _CalculNo against
				// ref_magasin.code_magasin. Otherwise NoMagasin is used, and an empty result drops
				// the line before it reaches the dictionary.
				if (_InfoImportation[OptionImportion.MagasinPolaris].TBool == TBool.False) {
					lignereservation.No_Magasin = _CalculNo(Source, ALaBonneTaille(ichamp.Champ, dmagasin), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref lignereservation.Magasin, "ref_magasin", "code_magasin", LoadResources.LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref Info);
				}
				else {
					lignereservation.No_Magasin = NoMagasin(Source, ALaBonneTaille(ichamp.Champ, dmagasin));
					if (lignereservation.No_Magasin == "") { return; }
				}
			}

			// Same row lookup as the description import: a model search through RModele, which may
			// rewrite gencod, or an exact barcode match.
			string query = "";
			if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True) {
				query = $"SELECT distinct a.no_critmod, a.no_libtaille FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE {_RModele.RetourWhere(Source, Cpt, Ligne, ref gencod, false)}";
			}
			else {
				query = $"SELECT cc.no_critmod, cc.no_libtaille FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{gencod.Replace("'", "''")}' AND {ConditionCode.RetourWhereArticle("c")}";
			}
			
			// Only the first line of a reservation keeps its shop, mail and date. Later lines with
			// the same number switch to that stored object and only add detail rows to it.
			Info = string.Format("{0}", lignereservation.NoReservation);
			if (!_DicLignes.ContainsKey(Info)) {
				_DicLignes.Add(Info, lignereservation);
			}
			else {
				lignereservation = _DicLignes[Info];
			}

			#region Détails Tailles
			SQLDirectReader rdr = new SQLDirectReader(_IExtracteur.SqlConnection, query);
			rdr.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((SQLDirectReader Reader, SQLReaderResult SqlDataResult)=>
				{
					Reader.ContextReturnData = null;
					while (SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();

						string No_Critmod = SqlDataResult.DataReader.GetString(0);
						string No_LibTaille = SqlDataResult.DataReader.GetString(1);

						// Example: two lines for reservation R1 with the same EAN and quantities 2
						// and 3 resolve to the same critmod_libtaille key, so Qte becomes 5. PVU
						// and PVT take the value from the last line.
						ligneReservation reservationligne = AddTaille(Reader, lignereservation, gencod, No_Critmod, No_LibTaille);
						reservationligne.Ean = gencod;
						
						// Each row overwrites the cancel flag, and the flag decides whether this
						// row's quantity goes to QteAnnule or to Qte.
						ichamp = _InfoImportation[ChampDImportation.AnnuleLigCde];
						if (ichamp.Actif) reservationligne.Annulation = ichamp.ChampBool;

						ichamp = _InfoImportation[ChampDImportation.Qte];
						if (ichamp.Actif) {
							if (reservationligne.Annulation) {
								reservationligne.QteAnnule += ichamp.ChampInt;
							}
							else {
								reservationligne.Qte += ichamp.ChampInt;
							}
						}

						ichamp = _InfoImportation[ChampDImportation.PVU];
						if (ichamp.Actif) reservationligne.PVUTTC = ichamp.ChampNumeric;

						ichamp = _InfoImportation[ChampDImportation.PVT];
						if (ichamp.Actif) reservationligne.PVTTTC = ichamp.ChampNumeric;

						// Set after each row, so a non-null value after Execute means at least one
						// row matched.
						Reader.ContextReturnData = new object[] { No_Critmod, No_LibTaille };
					}
			});

			rdr.Execute(Source);

			// No matching row: an error is reported with the barcode part before the first hyphen.
			// The reservation stays in the dictionary, even if it has no details.
			if (rdr.ContextReturnData == null) {
				MessageErr(LoadResources.LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", gencod.Split('-')[0]));
				return;
			}
			#endregion
		}

		/// <summary>
		/// Returns the detail for this critmod and size, creating it on first use with both numbers
		/// converted to long. The key joins the two numbers, so critmod 12 and size 3 give "12_3".
		/// </summary>
		private ligneReservation AddTaille(TemplateObjet.ProgressTraitment Source, Reservation reservation, string gencod, string No_Critmod, string No_LibTaille)
		{
			string cle = string.Format("{0}_{1}", No_Critmod, No_LibTaille);
			if (!reservation.detailles.ContainsKey(cle)) {
				ligneReservation ligne = new ligneReservation();
				ligne.NoLibTaille = Convert.ToInt64(No_LibTaille);
				ligne.NoCritmod = Convert.ToInt64(No_Critmod);
				reservation.detailles.Add(cle, ligne);
			}

			return reservation.detailles[cle];
		}
		#endregion

		#region -- Init --
		/// <summary>
		/// Préparation pour l'import
		/// </summary>
		protected override void Init(TemplateObjet.ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Importation des réservations"), LoadResources.LoadPack.Translate("Traitement du fichier"), false));
			Source.Stats.Invalidate();

			_IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des réservations"));
			_DicLignes = new Dictionary<string, Reservation>();
		}
		#endregion
		
		#region -- Fin --
		/// <summary>
		/// Ecriture en base
		/// </summary>
		protected override void Fin(TemplateObjet.ProgressTraitment Source)
		{
			if (CptError != 0) {
				_ToBeContinue = false;
				return;
			}

			if (_IExtracteur.Graphique) Enregistrement(Source);
		}
		#endregion

		#region -- Enregistrement --
		/// <summary>
		/// Ecriture en base
		/// </summary>
		public override void Enregistrement(TemplateObjet.ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Importation des réservation"), LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
			Source.Stats.ChangeToStep(0, _DicLignes.Values.Count);
			Source.Stats.Invalidate();

			evroBex.CdeClient.MetierCdeClient csi = null;
			RepGestionBase.ContexteMetier CTX = _IExtracteur.CreateContexteMetier(Source);
			foreach (Reservation l in _DicLignes.Values) {
				Source.Stats.CurrentNbMade++;
				if (l.detailles.Count > 0) {
					long? reservation = null;
					// %nil% marks a member not found yet. The fallback query below runs only while
					// it is still set.
					string membre = "%nil%";
					string addresse = "%nil%";
					
					// An existing order is recognised by si_entcdecli.tag equal to the reservation
					// number, with quotes doubled before embedding.
					if (l.NoReservation != "") CTX.SQLReader($"SELECT no_si_entcdecli FROM si_entcdecli WHERE tag = '{l.NoReservation.Replace("'", "''")}'", (SQLReaderResult data) => reservation = data.DataReader.GetInt64(0));
					// The most recently modified member with this mail wins, through ORDER BY
					// t_lastmodif DESC LIMIT 1. For new orders, its address also serves as the
					// delivery address.
					if (l.MailClient != "") CTX.SQLReader($"SELECT no_membre, no_adresses FROM membre LEFT JOIN familleclient USING(no_familleclient) WHERE mail = '{l.MailClient.Replace("'", "''")}' ORDER BY membre.t_lastmodif DESC LIMIT 1", (SQLReaderResult data) => { membre = data.DataReader.GetString(0); addresse = data.DataReader.GetString(1); });

					// When no member matched, the member with a fixed default mail is used
					// instead.
					if (membre == "%nil%") CTX.SQLReader($"SELECT no_membre, no_adresses FROM membre LEFT JOIN familleclient USING(no_familleclient) WHERE mail = '{"default@default.fr"}' ORDER BY membre.t_lastmodif DESC LIMIT 1", (SQLReaderResult data) => { membre = data.DataReader.GetString(0); addresse = data.DataReader.GetString(1); });
					
					// A new order is built only when no tag matched. Otherwise the stored order is
					// loaded, and its member and addresses are left as they are.
					if (reservation == null) {
						csi = new evroBex.CdeClient.MetierCdeClient(Convert.ToInt64(l.No_Magasin), evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Reservation, l.Date);
						csi.NoMembre = Convert.ToInt64(membre);
						csi.NoAdresses = Convert.ToInt64(addresse);
						csi.NoAdressesLiv = Convert.ToInt64(addresse);
						csi.Tag = l.NoReservation;
					}
					else if (reservation != null) {
						csi = evroBex.CdeClient.MetierCdeClient.LoadFromCdeClient(CTX, reservation.Value);
					}

					// Each collected detail is added by its EAN as a UCC/EAN code, with the
					// ordered quantity and the unit price including tax.
					foreach (ligneReservation ligne in l.detailles.Values) {
						evroBex.CdeClient.MetierCdeClient.SiDetCdeCli SiDetCdeCLi = csi.AddSiDetCdeCli(CTX, ligne.Ean, DalvaFen.TTypeDeCode.UCC_EAN);
						SiDetCdeCLi.QteCde = ligne.Qte;
						SiDetCdeCLi.PVTTC = ligne.PVUTTC;
					}
					
					csi.Sauvegarde(CTX, false);
				}
			}

			_IExtracteur.SendToReplicateur(Source, AddControlFile());
		}

		/// <summary>
		/// One reservation header. Magasin is passed by reference to _CalculNo when the shop is
		/// resolved.
		/// </summary>
		private class Reservation
		{
			public string NoReservation = "";
			public string No_Magasin = "";
			public string Magasin = "";
			public string MailClient = "";
			public DateTime Date;
			public Dictionary<string, ligneReservation> detailles = new Dictionary<string, ligneReservation>();
		}

		/// <summary>
		/// One critmod/size detail. Qte and QteAnnule accumulate across file lines, while the
		/// prices keep the last value read.
		/// </summary>
		private class ligneReservation
		{
			public string Ean = "";
			public decimal PVUTTC;
			public decimal PVUHT;
			public decimal PVTTTC;
			public decimal PVTHT;
			public int Qte;
			public int QteAnnule;
			public bool Annulation;
			public long NoCritmod;
			public long NoLibTaille;
		}
		#endregion
	}
}

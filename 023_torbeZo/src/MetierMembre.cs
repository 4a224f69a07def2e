/*
 * Business object for one membre row, held in _Membre, which NewClass builds from
 * MetierClient.Ref_Membre in readWrite mode. Typed getters and setters read and write its columns,
 * and the setters normalise text. ListCheckData validates the row and may swap the two phone
 * numbers. A handler run after save, before commit, creates a client card for a newly created
 * member. Mailing-list membership is kept as clidiffusionlien child rows, and the Diffusion
 * objects from GetDiffusions edit those rows.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using DalvaFen;
using TemplateObjet;
using TemplateObjet.API;
using norroZo;

namespace torbeZo
{
	public partial class MetierMembre : CMetier
	{
		private TClassTable _Membre;

		public bool ImportFidelisa;

		/// <summary>
		/// The constructor is private, so instances come from LoadFromMembre or CreateClient.
		/// </summary>
		private MetierMembre() 
		{
			this.EvApresSauvegardeAvantCommit += delegate(object sender, CMetier.ContexteMetierNoReturnsEnTransactionEventArgs e)
			{
				if (_Membre.IsPrimaryKey == false) // C'est une création
				{
					// The new card gets the current local time as its emit date, the member's
					// no_type_carte (unboxed as long, so it must be set) and the member's number.
					// It is saved with the event's ContexteMetier.
					MetierCarteClient mcarteclient = new MetierCarteClient();
					mcarteclient.SetCarteClientDateEmit(DateTime.Now);
					mcarteclient.SetCarteClientNoTypeCarte(e.ContexteMetier, (long)_Membre["no_type_carte"]);
					mcarteclient.SetCarteClientNoMembre(_Membre.GetMagicField("no_membre"));
					mcarteclient.Sauvegarde(e.ContexteMetier);
				}
			};
		}

		public override void Sauvegarde(ContexteMetier ContexteMetier,bool Reload=false)
		{
			base.Sauvegarde(ContexteMetier, Reload);
		}		

		/// <summary>
		/// Collects every failing rule as a code instead of stopping at the first one. An empty
		/// list means the row passed.
		/// </summary>
		[ErreurAttribut(@"1 : Le nom n'est pas définie
                         2 : Date 1 incohérente
                         3 : Date 2 incohérente
                         4 : Date 3 incohérente
                         5 : l'email n'est pas correct
                         6 : le type de carte n'est pas défini
                         7 : La famille client n'est pas définie
                         8 : La date de compte n'est pas renseigné 
                         13 : Le téléphone portable n'est pas correct
                         14 : Le Téléphone fixe n'est pas correct")]
		public override List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			List<int> ret = new List<int>();
			if (_Membre["nom"]==null || (string)_Membre["nom"] == "")
				ret.Add((int)EMetierError.MEMBRE_NOM_NON_VIDE);
			// A date part fails when it is non-zero and out of range: year below 1850, month above
			// 12, or day above 31. For example, aa1 = 1700 fails, aa1 = 0 with mm1 = 13 fails, and
			// 31 February passes. && binds tighter than ||, so each "non-zero" test applies only
			// to its own comparison.
			if (((GetMembreAA1() < 1850 && GetMembreAA1() != 0) || GetMembreMM1() > 12 && GetMembreMM1()!=0 || GetMembreJJ1() > 31 && GetMembreJJ1() != 0))
				ret.Add((int)EMetierError.MEMBRE_DATE1_INCOHERENTE);
			if (((GetMembreAA2() < 1850 && GetMembreAA2() != 0) || GetMembreMM2() > 12 && GetMembreMM2() != 0 || GetMembreJJ2() > 31 && GetMembreJJ2() != 0))
				ret.Add((int)EMetierError.MEMBRE_DATE2_INCOHERENTE);
			if (((GetMembreAA3() < 1850 && GetMembreAA3() != 0) || GetMembreMM3() > 12 && GetMembreMM3() != 0 || GetMembreJJ3() > 31 && GetMembreJJ3() != 0))
				ret.Add((int)EMetierError.MEMBRE_DATE3_INCOHERENTE);
			if (GetMembreMail() != "")
				if (FormatString.IsMail(GetMembreMail()) == false)
					ret.Add((int)EMetierError.MEMBRE_MAIL_NON_VALIDE);
			// A card type is required only when creating a member, that is, before it has a
			// primary key.
			if (_Membre.IsPrimaryKey == false && _Membre["no_type_carte"] == null)
				ret.Add((int)EMetierError.MEMBRE_NO_TYPE_CARTE);
			if (_Membre["no_familleclient"] == null)
				ret.Add((int)EMetierError.MEMBRE_NO_FAMILLE);
			else 
			{
				// The phone rules need the country, which is taken from the family head's address.
				MetierClient Chef = MetierClient.LoadChefFromFamille(ContexteMetier, (long)_Membre["no_familleclient"]);
				MetierPays Pays = MetierPays.LoadFromPays(ContexteMetier, Chef.GetAdressesNoPays().ToString());

				string tel1 = GetMembreTel1();
				string tel2 = GetMembreTel2();

				// Validation has side effects here: if tel1 passes the plain IsPhone test but
				// fails the test with the extra true argument, the two numbers are swapped. tel1
				// and tel2 hold the values read before any swap.
				if (tel1 != "" && FormatString.IsPhone(tel1, ContexteMetier.UserParams, Pays.GetNoPays()) && !FormatString.IsPhone(tel1, ContexteMetier.UserParams, Pays.GetNoPays(), true))
				{
					SetMembreTel2(tel1);
					SetMembreTel1(tel2);
				}

				// Swaps the other way when tel2 passes both tests and the original tel1 fails the
				// stricter one.
				if (tel2 != "" && FormatString.IsPhone(tel2, ContexteMetier.UserParams, Pays.GetNoPays()) && FormatString.IsPhone(tel2, ContexteMetier.UserParams, Pays.GetNoPays(), true) && !FormatString.IsPhone(tel1, ContexteMetier.UserParams, Pays.GetNoPays(), true))
				{
					SetMembreTel1(tel2);
					SetMembreTel2(tel1);
				}

				// After any swap, tel1 must pass the stricter test and tel2 only the plain one.
				if (!FormatString.IsPhone(GetMembreTel1(), ContexteMetier.UserParams, Pays.GetNoPays(), true))
					ret.Add((int)EMetierError.MEMBRE_TEL1_NON_VALIDE);

				if (!FormatString.IsPhone(GetMembreTel2(), ContexteMetier.UserParams, Pays.GetNoPays()))
					ret.Add((int)EMetierError.MEMBRE_TEL2_NON_VALIDE);

			}

			// A non-zero opening balance requires its date. A null or zero balance needs none.
			if (_Membre["comptedepart"] != null && ((decimal)_Membre["comptedepart"]) != 0 && _Membre["datecomptedepart"] == null)
				ret.Add((int)EMetierError.MEMBRE_DATE_COMPTE_DEPART);


			return ret;
		}


		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Membre = new TClassTable(Parent, new MetierClient.Ref_Membre(TypeRW.readWrite), ContexteCMetier);
			return new TClassTable[] { _Membre };
		}

		public static MetierMembre LoadFromMembre(ContexteMetier Contexte, long No_Membre)
		{
			MetierMembre metiercard = new MetierMembre();
			// The member number is inlined into the where clause as a long.
			metiercard.Load(Contexte,new ChampWhere("membre",string.Format("membre.no_membre = {0}",No_Membre)));
			return metiercard;
		}

		public static MetierMembre CreateClient(ContexteMetier ctx)
		{
			MetierMembre Membre = new MetierMembre();
			// The default ident goes through SetMembreIdent, so it is trimmed and lowercased. A
			// null UserParams value would throw there.
			Membre.SetMembreIdent(ctx.UserParams.GetString("IdentDefaut"));
			Membre.SetMembreSexe((Sexe)ctx.UserParams.GetValue("SexeDefaut"));
			return Membre;		
		}

		public long? GetMembreNoMembre()
		{
			// Returns null until the row has a number, that is, before it is first saved.
			return (long?)_Membre["no_membre"];
		}

		public long GetMembreNoFamilleClient()
		{
			// Unboxes to a non-nullable long, so this throws if no_familleclient is still null.
			return (long)_Membre["no_familleclient"];
		}

        public string GetMembreIdent()
        {
            return (string)_Membre["ident"];
        }

        public string GetMembreNom()
        {
			return (string)_Membre["nom"];
		}

        public string GetMembrePrenom()
        {
            return  (string)_Membre["prenom"];
		}

        public string GetMembreTel2()
        {
            return (string)_Membre["tel2"];
		}

        public string GetMembreTel1()
        {
            return (string)_Membre["tel1"];
		}

        public string GetMembreMail()
        {
            return (string)_Membre["mail"];
		}

        /// <summary>
        /// These (short) casts need the column to hold an Int16, which Ref_Membre's defaults and
        /// the short setters ensure.
        /// </summary>
        public short GetMembreJJ1()
        {
            return (short)_Membre["jj1"];
		}


        public short GetMembreJJ2()
        {
			return (short)_Membre["jj2"];
		}


        public short GetMembreJJ3()
        {
			return (short)_Membre["jj3"];
		}


        public short GetMembreMM1()
        {
            return (short)_Membre["mm1"];
		}


        public short GetMembreMM2()
        {
            return (short)_Membre["mm2"];
		}


        public short GetMembreMM3()
        {
			return (short)_Membre["mm3"];
		}

        public short GetMembreAA1()
        {
            return (short)_Membre["aa1"];
		}

        public short GetMembreAA2()
        {
            return (short)_Membre["aa2"];
		}

        public short GetMembreAA3()
        {
            return (short)_Membre["aa3"];
		}

        public short GetMembreCrit1()
        {
	       return (short)_Membre["crit1"];
        }

        public short GetMembreCrit2()
        {
            return (short)_Membre["crit2"];
        }

        public short GetMembreCrit3()
        {
			return (short)_Membre["crit3"];
		}

        public Sexe GetMembreSexe()
        {
			// Convert.ToInt16 accepts any numeric type stored in sexe, unlike the direct casts
			// above.
			return (Sexe)Convert.ToInt16(_Membre["sexe"]);
		}

		public void SetDateCompteDepart(DateTime? datecomptedepart)
		{
			_Membre["datecomptedepart"] = datecomptedepart;
		}

		/// <summary>
		/// Any change of value resets the balance date to one month before today, with the time
		/// removed. Nullable comparison counts null versus 0 as a change. Setting the same value
		/// leaves the date as it is.
		/// </summary>
		public void SetCompteDepart(decimal? comptedepart)
		{
			if (GetCompteDepart() != comptedepart)
			{
				DateTime dt = DateTime.Now;
				dt=dt.AddMonths(-1);
				SetDateCompteDepart(dt.Date);
			}
			_Membre["comptedepart"] = comptedepart;
		}

		public DateTime? GetDateCompteDepart()
		{
			return (DateTime?)_Membre["datecomptedepart"];
		}

		public decimal? GetCompteDepart()
		{
			return (decimal?)_Membre["comptedepart"];
		}

		private int Flag
		{
			get
			{
				return (int)_Membre["flag"];
			}

			set
			{
				_Membre["flag"] = value;
			}
		}

		public int GetAge()
		{
			// Returns 0 when any of day, month or year is null. Otherwise FormatDate.CalculAge
			// computes the age from the three parts.
			if (_Membre["jj1"] != null && _Membre["mm1"] != null && _Membre["aa1"] != null)
			{
				return FormatDate.CalculAge(GetMembreJJ1(), GetMembreMM1(), GetMembreAA1());
			}

			return 0;
		}

		public bool GetMembreChef()
		{
			return (bool)_Membre["chef"];
		}

		public string GetMembreMemo()
		{
			return (string)_Membre["memo"];
		}

		public void SetMembreMemo(string memo)
		{
			_Membre["memo"] = memo;
		}

		public bool GetMembreOkMail()
		{
			// Reads subscription to the PostEMail list, not the okmail column.
			return IsListeDiffusion((long)eClientDiffusion.PostEMail);
		}

		public void SetMembreNoFamilleClient(long NoFamilleClient)
		{
			_Membre["no_familleclient"] = NoFamilleClient;
		}

		public void SetMembreChef(bool Chef)
		{
			_Membre["chef"] = Chef;
		}

		public void SetMembreIdent(string ident)
		{
			// The text setters trim, and most also lowercase. A null argument throws at Trim.
			_Membre["ident"] = (ident.Trim().ToLower());
		}

		public void SetMembreNom(string nom)
		{
			_Membre["nom"] = (nom.Trim().ToLower());
		}

		public void SetMembrePrenom(string prenom)
		{
			_Membre["prenom"] = prenom.Trim().ToLower();
		}

		public void SetMembreTel2(string tel2)
		{
			// Phone numbers are trimmed and then passed through StringSQL.PhoneNumberToSQL before
			// storage.
			_Membre["tel2"] = DalvaFen.StringSQL.PhoneNumberToSQL(tel2.Trim());
		}

		public void SetMembreTel1(string tel1)
		{
			_Membre["tel1"] = DalvaFen.StringSQL.PhoneNumberToSQL(tel1.Trim());
		}

		public void SetMembreMail(string mail)
		{
			_Membre["mail"] = mail.Trim().ToLower();
		}

		public void SetMembreJJ1(short jj1)
		{
			_Membre["jj1"] = jj1;
		}

		public void SetMembreJJ2(short jj2)
		{
			_Membre["jj2"] = jj2;
		}

		public void SetMembreJJ3(short jj3)
		{
			_Membre["jj3"] = jj3;
		}

		public void SetMembreMM1(short mm1)
		{
			_Membre["mm1"] = mm1;
		}

		public void SetMembreMM2(short mm2)
		{
			_Membre["mm2"] = mm2;
		}

		public void SetMembreMM3(short mm3)
		{
			_Membre["mm3"] = mm3;
		}

		public void SetMembreAA1(short aa1)
		{
			_Membre["aa1"] = aa1;
		}

		public void SetMembreAA2(short aa2)
		{
			_Membre["aa2"] = aa2;
		}

		public void SetMembreAA3(short aa3)
		{
			_Membre["aa3"] = aa3;
		}

		public void SetMembreCrit1(short Crit1)
		{
			_Membre["crit1"] = Crit1;
		}

		public void SetMembreCrit2(short Crit2)
		{
			_Membre["crit2"] = Crit2;
		}

		public void SetMembreCrit3(short Crit3)
		{
			_Membre["crit3"] = Crit3;
		}

		public void SetMembreSexe(Sexe Sexe)
		{
			_Membre["sexe"] = (Int16)Sexe;
		}

		public void SetNoTypeCarte(long? no_type_carte)
		{
			_Membre["no_type_carte"] = no_type_carte;
		}

		public long? GetNoTypeCarte()
		{
			return (long?)_Membre["no_type_carte"];
		}


		public bool IsMail
		{
			get
			{
				// An empty mail counts as valid here; only a non-empty malformed address returns
				// false.
				if (GetMembreMail() != "" && FormatString.IsMail(GetMembreMail()) == false)
					return false;
				return true; // Dans le doute on y va
			}
		}

		public bool IsPostEMail
		{
			get
			{
				if (IsMail == true && GetMembreOkMail()== true)
					return true;
				return false;
			}
		}

        private List<MetierClient.Diffusion> _ListDiffusion = null;

        /// <summary>
        /// Loads the lists whose quarantaine is 0 on the first call and caches them for this
        /// instance, so later calls skip the query even if the table changes. Each Diffusion is
        /// bound to this member, so setting Actif edits this member's link rows.
        /// </summary>
        public List<MetierClient.Diffusion> GetDiffusions(ContexteMetier ContexteMetier)
        {
            if (_ListDiffusion == null)
            {
                _ListDiffusion = new List<MetierClient.Diffusion>();
                ContexteMetier.SQLReader("SELECT no_clidiffusion, libelle FROM clidiffusion WHERE quarantaine = 0", delegate (SQLReaderResult data)
                {
                    _ListDiffusion.Add(new MetierClient.Diffusion(this, data.DataReader.GetInt64(0), data.DataReader.GetString(1)));
                });
            }
            return _ListDiffusion;
        }

        public bool IsListeDiffusion(long No_CliDiffusion)
        {
            // The first link row for the list decides. A row already marked for deletion counts as
            // not subscribed.
            foreach (TClassTable Membre in (TClassTable)_Membre.GetTables("clidiffusionlien"))
            {
                if ((long)Membre["no_clidiffusion"] == No_CliDiffusion)
                    return !Membre.A_Supprimer;
            }
            return false;
        }

        public void RemoveListDiffustion(long No_CliDiffusion)
        {
            // Deletes every link row for this list, in case there are several.
            foreach (TClassTable Membre in (TClassTable)_Membre.GetTables("clidiffusionlien"))
            {
                if ((long)Membre["no_clidiffusion"] == No_CliDiffusion)
                    Membre.Delete();
            }
            IsListeDiffusion(No_CliDiffusion);
        }

        public void RemoveListDiffustionAll()
        {
            foreach (TClassTable Membre in (TClassTable)_Membre.GetTables("clidiffusionlien"))
            {
                Membre.Delete();
            }
        }

        public void AddListDiffusion(long No_CliDiffusion)
        {
            // An existing link row, even one marked for deletion, is restored rather than
            // duplicated, and it keeps its original dateentrer.
            foreach (TClassTable Membre in (TClassTable)_Membre.GetTables("clidiffusionlien"))
            {
                if ((long)Membre["no_clidiffusion"] == No_CliDiffusion)
                {
                    Membre.Restore();
                    return;
                }
            }
            // A new link is dated with today's UTC date, time removed.
            TClassTable TableMembre = ((TClassTables)_Membre.GetTables("clidiffusionlien")).AddNewClassTable();
            TableMembre["no_clidiffusion"] = No_CliDiffusion;
            TableMembre["dateentrer"] = DateTime.UtcNow.Date;
        }
    }
}

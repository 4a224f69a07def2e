/*
 * Turns the fields of the row held by an Extracteur into a SQL WHERE fragment that identifies a
 * modele, and builds a key returned through KeyModele. RetourWhere first resolves the sous-famille
 * code (RFS) and the size unless AutoMappeRFS is set, then resolves brand, categories and levels
 * through the extractor. It then adds one condition per criterion that _AModifier accepts and
 * whose control option is off. The extractor's _InfoImportation settings drive every choice;
 * RModele keeps only the extractor and an optional brand number.
 */
namespace fenroLix.Utilitaire
{
    using System.Text;
    using RepGestionBase;
    using logger;
    using TemplateObjet;
    using Common;
    using DalvaFen;

    using ralrifen_GestionStock;
    using LoadResources;
    using ralrifen_GestionStock.Metier.Import;
    class RModele
    {
        private Extracteur _Extracteur;
        /// <summary>
        /// Passed to ExtractChampNoInterne for the brand field; null when the caller gives none.
        /// </summary>
        private long? _No_Marque;
        public RModele(Extracteur Extracteur, long? No_Marque = null)
        {
            this._Extracteur = Extracteur;
            this._No_Marque = No_Marque;
        }
        /// <summary>
        /// The fragment uses the aliases m, n1 to n4 and lt, which the query that embeds it must
        /// define.
        /// </summary>
        public string RetourWhere(ContexteMetier ContexteMetier, ref string KeyModele, bool AutoMappeRFS = false)
        {
            StructNo RFS = null, Marque, Categorie1, Categorie2, Categorie3, Categorie4,
                     Niveau1, Niveau2, Niveau3, Niveau4;
            string CodeRFS = "";
            string CodeModele = "";
            string Taille = "";

            // The modele code is the one criterion always present in both the WHERE fragment and
            // the key.
            CodeModele = _Extracteur.ExtractChampString(ContexteMetier, ChampDImportation.Code_modele, true);

            if (!AutoMappeRFS)
            {
                // With the RFSPolaris option, the Groupe3 field alone is the sous-famille code,
                // and an inactive Groupe3 raises FENBEZO_Exception.
                if (_Extracteur._InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.True)
                {
                    InfoChamp ICRFS = _Extracteur._InfoImportation[ChampDImportation.Groupe3];
                    if (ICRFS.Actif)
                        RFS = _Extracteur.CalculMapping(ContexteMetier, MetierRefMapping.TypeRefMapping.RFS, ICRFS.Champ, ref CodeRFS);
                    else
                        throw new FENBEZO_Exception(16777319, LoadPack.Translate("Sous-Famille"));
                }
                else
                {
                    InfoChamp Info = _Extracteur._InfoImportation[ChampDImportation.Groupe0];
                    InfoChamp InfoG1 = _Extracteur._InfoImportation[ChampDImportation.Groupe1];
                    InfoChamp InfoG2 = _Extracteur._InfoImportation[ChampDImportation.Groupe2];
                    InfoChamp InfoG3 = _Extracteur._InfoImportation[ChampDImportation.Groupe3];
                    // Otherwise each active field from Groupe0 to Groupe3 is appended in order,
                    // with the SepRFS separator only between values, while i counts active fields.
                    // Example: Groupe0 "A" and Groupe2 "B" active, the others inactive, separator
                    // "/", gives Code "A/B".
                    string SrcCodeRFS = _Extracteur._InfoImportation[OptionImportion.SepRFS].String;
                    string Code = "";
                    int i = 0;
                    if (Info.Actif)
                    {
                        Code += Info.Champ;
                        ++i;
                    }
                    if (InfoG1.Actif)
                    {
                        if (i > 0)
                            Code += SrcCodeRFS;
                        Code += InfoG1.Champ;
                        ++i;
                    }
                    if (InfoG2.Actif)
                    {
                        if (i > 0)
                            Code += SrcCodeRFS;
                        Code += InfoG2.Champ;
                        ++i;
                    }
                    if (InfoG3.Actif)
                    {
                        if (i > 0)
                            Code += SrcCodeRFS;
                        Code += InfoG3.Champ;
                        ++i;
                    }

                    // The combined code must fit the t_coderef column of the classification table,
                    // so a longer code is rejected before mapping.
                    if (Code.Length > ContexteMetier.Pool.BaseSchema["classification"]["t_coderef"].Taille)
                        throw new FENBEZO_Exception(16777331);
                    // With no active group, RFS stays null and the sous-famille criterion is
                    // skipped later. If groups are active but the code is empty, FENBEZO_Exception
                    // is raised.
                    if (Code != "")
                        RFS = _Extracteur.CalculMapping(ContexteMetier, MetierRefMapping.TypeRefMapping.RFS, Code, ref CodeRFS);
                    else if (i != 0)
                        throw new FENBEZO_Exception(16777319, LoadPack.Translate("Sous-Famille"));
                }
            }
            // CodeRFS is passed by reference to each extraction, so these calls share the code
            // built above. The brand call passes the constructor's optional number.
            Marque = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Marque, ref CodeRFS, _No_Marque);
            Categorie1 = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Categorie1, ref CodeRFS, 16384L);
            Categorie2 = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Categorie2, ref CodeRFS, 16384L);
            Categorie3 = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Categorie3, ref CodeRFS, 16384L);
            Categorie4 = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Categorie4, ref CodeRFS, 16384L);
            Niveau1 = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Niveau1, ref CodeRFS, 16384L);
            Niveau2 = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Niveau2, ref CodeRFS, 16384L);
            Niveau3 = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Niveau3, ref CodeRFS, 16384L);
            Niveau4 = _Extracteur.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Niveau4, ref CodeRFS, 16384L);

            if (!AutoMappeRFS)
            {
                InfoChamp ICTaille = _Extracteur._InfoImportation[ChampDImportation.Taille];
                if (ICTaille.Actif)
                {
                    string TailleTmp = "";
                    Taille = ContexteMetier.ALaBonneTaille(ICTaille.Champ, "ref_taille", "code_taille");
                    // With CodeTaille off, the size field is used as it is. With it on, a
                    // non-empty size is treated as a code and replaced by its label.
                    if (_Extracteur._InfoImportation[OptionImportion.CodeTaille].TBool == TBool.False)
                        Taille = ContexteMetier.ALaBonneTaille(ICTaille.Champ, "ref_taille", "code_taille");
                    else
                    {
                        if (ICTaille.Champ != "")
                        {
                            string ChampRechercheTaill = "";
                            InfoChamp ICRGrille = _Extracteur._InfoImportation[ChampDImportation.Code_Grille];
                            // When a grid code is active, the size is searched as grid, hyphen,
                            // size, e.g. grid "G1" and size "42" give "G1-42". The label is then
                            // read from ref_taille for the current referencer through
                            // _CalculLabel, with the translated not-defined message.
                            if (ICRGrille.Actif)
                                ChampRechercheTaill = ICRGrille.Champ + "-" + ICTaille.Champ;
                            else
                                ChampRechercheTaill = ICTaille.Champ;
                            Taille = _Extracteur._CalculLabel(ContexteMetier, ContexteMetier.ALaBonneTaille(ChampRechercheTaill, "ref_taille", "code_taille"), _Extracteur._ErrTaille, "SELECT libtaille FROM ref_taille WHERE code_taille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenTaille, ref Taille, "ref_taille", "code_taille", LoadPack.Translate("Le code taille ({0}) n'est pas défini"), ref TailleTmp, null);
                        }
                    }
                }
                else
                    Taille = ContexteMetier.ALaBonneTaille(LoadPack.Translate("tu"), "libtaille", "libelle");
                CodeRFS = CodeRFS + "-" + Taille;
            }

            // The escaped modele code also starts KeyModele, so key and WHERE grow from the same
            // values.
            StringBuilder SBWhere = new StringBuilder();
            SBWhere.AppendFormat("m.code_modele = '{0}'", CodeModele.Replace("'", "''"));
            KeyModele = CodeModele.Replace("'", "''");

            // Each optional criterion below is added only when _AModifier accepts its number and
            // the matching Crontrole option is False. The same test extends KeyModele.
            if (_Extracteur._AModifier(Marque.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleMarque].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND m.no_marque = '{0}'", Marque.No);
                KeyModele += '-' + Marque.No;
            }
            if (_Extracteur._AModifier(Categorie1.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleCat1].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND m.no_categorie1 = '{0}'", Categorie1.No);
                KeyModele += '-' + Categorie1.No;
            }
            if (_Extracteur._AModifier(Categorie2.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleCat2].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND m.no_categorie2 = '{0}'", Categorie2.No);
                KeyModele += '-' + Categorie2.No;
            }
            if (_Extracteur._AModifier(Categorie3.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleCat3].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND m.no_categorie3 = '{0}'", Categorie3.No);
                KeyModele += '-' + Categorie3.No;
            }
            if (_Extracteur._AModifier(Categorie4.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleCat4].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND m.no_categorie4 = '{0}'", Categorie4.No);
                KeyModele += '-' + Categorie4.No;
            }

            // RFS is null under AutoMappeRFS or when no group field is active, hence the extra
            // null check.
            if (RFS != null && _Extracteur._AModifier(RFS.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleRFS].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND m.no_sous_famille = '{0}'", RFS.No);
                KeyModele += '-' + RFS.No;
            }

            if (_Extracteur._AModifier(Niveau1.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleNiv1].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND n1.no_niveau1 = '{0}' ", Niveau1.No);
                KeyModele += '-' + Niveau1.No;
            }
            if (_Extracteur._AModifier(Niveau2.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleNiv2].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND n2.no_niveau2 = '{0}' ", Niveau2.No);
                KeyModele += '-' + Niveau2.No;
            }
            if (_Extracteur._AModifier(Niveau3.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleNiv3].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND n3.no_niveau3 = '{0}' ", Niveau3.No);
                KeyModele += '-' + Niveau3.No;
            }
            if (_Extracteur._AModifier(Niveau4.No) && _Extracteur._InfoImportation[OptionImportion.CrontroleNiv4].TBool == TBool.False)
            {
                SBWhere.AppendFormat(" AND n4.no_niveau4 = '{0}' ", Niveau4.No);
                KeyModele += '-' + Niveau4.No;
            }

            // The size criterion needs the size computed above, so it is skipped under
            // AutoMappeRFS as well as when CrontroleTaille is True.
            if (!AutoMappeRFS && _Extracteur._InfoImportation[OptionImportion.CrontroleTaille].TBool == TBool.False)
            {
                // With RechTaille, a subquery takes the critmod tag of the modele matched by the
                // criteria so far and joins it with "-" and the size. It then reads libtaille from
                // ref_taille for NoMappageReferencier, e.g. tag "T1" and size "42" look up code
                // "T1-42". This must run before the size clause is appended, because it reuses
                // SBWhere as built up to here.
                if (_Extracteur._InfoImportation[OptionImportion.RechTaille].TBool == TBool.True)
                {
                    StringBuilder SBRequete = new StringBuilder();

                    SBRequete.AppendFormat("SELECT libtaille FROM ref_taille WHERE no_param_referencier = {0} and code_taille = concat((  ", _Extracteur.NoMappageReferencier);

                    SBRequete.Append("SELECT c.tag ");
                    SBRequete.Append("FROM critmod AS c ");
                    SBRequete.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    SBRequete.Append("LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) ");
                    SBRequete.Append("LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) ");
                    SBRequete.Append("LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) ");
                    SBRequete.Append("LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) ");
                    SBRequete.AppendFormat("WHERE {0}), '-'::character varying,'{1}'::character varying)", SBWhere.ToString(), Taille.Replace("'", "''"));
                    Taille = ((string)ContexteMetier.SQLReader(SBRequete.ToString())).Trim();
                }
                // The size label, looked up or given, is the final condition and the last part of
                // the key.
                SBWhere.AppendFormat("AND lt.libelle = '{0}'", Taille.Replace("'", "''"));
                KeyModele = KeyModele + "-" + Taille;
            }
            return SBWhere.ToString();
        }
    }
}

/*
 * Turns the mapped fields of one import line into a SQL WHERE fragment that identifies an existing
 * model, and into a matching composite key returned through Code_Modele. The constructor reads
 * table and column descriptions once from the Extracteur. RetourWhere uses their sizes to cut each
 * field with ALaBonneTaille, then resolves codes to numbers or labels through _CalculNo. Each
 * criterion (brand, categories 1 to 4, sub-family, levels 1 to 4, size) joins the clause and the
 * key only when its control option is False, and always in the same order. The size criterion may
 * itself query the database with the clause built so far, so it is appended last.
 */
using logger;
using RepClient;
using DalvaFen;
using System.Text;
using TemplateObjet;

namespace mellaNia.Utilitaire
{
    /// <summary>
    /// Holds the Extracteur and the column descriptions needed to build model lookup clauses. An
    /// instance must be built with the constructor before RetourWhere is called, since every field
    /// RetourWhere reads is filled there.
    /// </summary>
    internal class RModele
    {
        /// <summary>
        /// retourne la clause dynamique where sur les modèles
        /// </summary>
        /// <param name="Cpt">Compteur</param>
        public string RetourWhere(ProgressTraitment Source, int Cpt, string Ligne, ref string Code_Modele, bool AutoMappeRFS = false)
        {
            // Resolves every active mapped field into a code, number or label, then assembles the
            // clause. It throws when the model code column is not mapped, and AutoMappeRFS skips
            // both the sub-family and the size steps. The returned string uses the aliases m, n1
            // to n4 and lt, so the query it is inserted into must define them. err collects the
            // resolved values and is passed by reference to every _CalculNo call.
            string err = "";
            // Every resolved value starts empty. A criterion whose column is inactive therefore
            // stays "", and for levels it still yields a condition on an empty label.
            string TC_Code_Modele = "";
            string TC_Sous_Famille = "";
            string TC_Retour_Sous_Famille = "";
            string TC_Marque = "";
            string TC_Retour_Marque = "";
            string TC_NiveauCategorie1 = "";
            string TC_NiveauCategorie2 = "";
            string TC_NiveauCategorie3 = "";
            string TC_NiveauCategorie4 = "";
            string TC_Retour_Categorie1 = "";
            string TC_Retour_Categorie2 = "";
            string TC_Retour_Categorie3 = "";
            string TC_Retour_Categorie4 = "";
            string TC_Niveau1 = "";
            string TC_Niveau2 = "";
            string TC_Niveau3 = "";
            string TC_Niveau4 = "";
            string TC_Taille = "";
            // The model code is mandatory. Its value is cut to the code_modele column size; when
            // the column is not mapped, the import fails with the translated "Modèles" label as
            // argument.
            Common.InfoChamp infocodemod = _Extracteur._InfoImportation[Common.ChampDImportation.Code_modele];
            if (infocodemod.Actif)
                TC_Code_Modele = _Extracteur.ALaBonneTaille(infocodemod.Champ, infocodemodele);
            else
                throw new FENBEZO_Exception(16777319, new object[] { LoadResources.LoadPack.Translate("Modèles") });
            //sous-famille
            if (!AutoMappeRFS)
            {
                #region Vérification Sous-Famille
                // With the RFS option on, Groupe3 alone holds the supplier RFS code and is looked
                // up in sous_famille by code_rfs. Groupe3 must be mapped or the import fails.
                if (_Extracteur._InfoImportation[Common.OptionImportion.RFSPolaris].TBool == Common.TBool.True)
                {
                    Common.InfoChamp SF_Code_rfs = _Extracteur._InfoImportation[Common.ChampDImportation.Groupe3];
                    // Unlike the other lookups, this value is passed without cutting it to a
                    // column size.
                    if (SF_Code_rfs.Actif)
                        TC_Sous_Famille = _Extracteur._CalculNo(Source, SF_Code_rfs.Champ, _Extracteur._ErrSous_Famille, "SELECT no_sous_famille FROM sous_famille WHERE code_rfs = '{0}' AND quarantaine = 0", ref _Extracteur._OpenSous_Famille, ref TC_Retour_Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadResources.LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref err);
                    else
                        throw new FENBEZO_Exception(16777319, new object[] { LoadResources.LoadPack.Translate("Sous-Famille") });
                }
                else
                {
                    //definition du code de rfs a partir de celle de l'importation
                    Common.InfoChamp SF_Code_Grp = _Extracteur._InfoImportation[Common.ChampDImportation.Groupe0];
                    Common.InfoChamp SF_Code_SGrp = _Extracteur._InfoImportation[Common.ChampDImportation.Groupe1];
                    Common.InfoChamp SF_Code_Four = _Extracteur._InfoImportation[Common.ChampDImportation.Groupe2];
                    Common.InfoChamp SF_Code_rfs = _Extracteur._InfoImportation[Common.ChampDImportation.Groupe3];
                    string sep = _Extracteur._InfoImportation[Common.OptionImportion.SepRFS].String;

                    // The RFS code joins the active group columns in order Groupe0 to Groupe3,
                    // with sep between them. For example, Groupe0 "A", Groupe1 inactive, Groupe2
                    // "B" and Groupe3 "C" with sep "." give "A.B.C" and NbParams 3.
                    string CodeRfs = "";
                    int NbParams = 0;
                    if (SF_Code_Grp.Actif) { CodeRfs += SF_Code_Grp.Champ; NbParams++; }
                    if (SF_Code_SGrp.Actif) { if (NbParams > 0) CodeRfs += sep; CodeRfs += SF_Code_SGrp.Champ; NbParams++; }
                    if (SF_Code_Four.Actif) { if (NbParams > 0) CodeRfs += sep; CodeRfs += SF_Code_Four.Champ; NbParams++; }
                    if (SF_Code_rfs.Actif) { if (NbParams > 0) CodeRfs += sep; CodeRfs += SF_Code_rfs.Champ; NbParams++; }

                    // The composed code must fit the code_sous_famille column read in the
                    // constructor; otherwise the line is rejected before any lookup.
                    if (CodeRfs.Length > infocoderfs.Taille)
                        throw new FENBEZO_Exception(16777331);
                    // When groups are mapped but all empty, CodeRfs is "" while NbParams is above
                    // zero, which throws. When no group is mapped at all, no lookup happens and
                    // the sub-family stays "".
                    if (CodeRfs != "")
                        TC_Sous_Famille = _Extracteur._CalculNo(Source, CodeRfs, _Extracteur._ErrSous_Famille, "SELECT no_sous_famille FROM ref_sous_famille WHERE code_sous_famille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenSous_Famille, ref TC_Retour_Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadResources.LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref err);
                    else if (NbParams != 0)
                        throw new FENBEZO_Exception(16777319, new object[] { LoadResources.LoadPack.Translate("Sous-Famille") });
                }
                #endregion
            }
            //marque
            Common.InfoChamp marque = _Extracteur._InfoImportation[Common.ChampDImportation.Marque];
            // Each lookup passes several arguments to _CalculNo: the field cut to its column size,
            // an error store, a query template with {0} and {1} slots, an open flag and a return
            // value by reference, the table and code column names, and a translated message. The
            // result of _CalculNo is the number used later in the clause.
            if (marque.Actif)
                TC_Marque = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(marque.Champ, infocodemarque), _Extracteur._ErrMarque, "SELECT no_marque FROM ref_marque WHERE code_marque = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenMarque, ref TC_Retour_Marque, "ref_marque", "code_marque", LoadResources.LoadPack.Translate("Le code marque ({0}) n'est pas défini"), ref err);
            else
            {
                // Without a mapped brand column, the brand number given to the constructor is used
                // instead, so a default brand still filters the model.
                TC_Marque = _No_Marque;
                err += "-" + TC_Marque;
            }
            //categorie1
            Common.InfoChamp Cat1 = _Extracteur._InfoImportation[Common.ChampDImportation.Categorie1];
            // Categories 1 to 4 follow the same pattern as the brand, but with no default. An
            // inactive category keeps "" and is then tested by _AModifier before it can join the
            // clause.
            if (Cat1.Actif)
                TC_NiveauCategorie1 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(Cat1.Champ, infocodecat1), _Extracteur._ErrCategorie1, "SELECT no_categorie1 FROM ref_categorie1 WHERE code_categorie1 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenCategorie1, ref TC_Retour_Categorie1, "ref_categorie1", "code_categorie1", LoadResources.LoadPack.Translate("Le code categorie1 ({0}) n'est pas défini"), ref err);

            //categorie2
            Common.InfoChamp Cat2 = _Extracteur._InfoImportation[Common.ChampDImportation.Categorie2];
            if (Cat2.Actif)
                TC_NiveauCategorie2 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(Cat2.Champ, infocodecat2), _Extracteur._ErrCategorie2, "SELECT no_categorie2 FROM ref_categorie2 WHERE code_categorie2 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenCategorie2, ref TC_Retour_Categorie2, "ref_categorie2", "code_categorie2", LoadResources.LoadPack.Translate("Le code categorie2 ({0}) n'est pas défini"), ref err);

            //categorie3
            Common.InfoChamp Cat3 = _Extracteur._InfoImportation[Common.ChampDImportation.Categorie3];
            if (Cat3.Actif)
                TC_NiveauCategorie3 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(Cat3.Champ, infocodecat3), _Extracteur._ErrCategorie3, "SELECT no_categorie3 FROM ref_categorie3 WHERE code_categorie3 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenCategorie3, ref TC_Retour_Categorie3, "ref_categorie3", "code_categorie3", LoadResources.LoadPack.Translate("Le code categorie3 ({0}) n'est pas défini"), ref err);

            //categorie4
            Common.InfoChamp Cat4 = _Extracteur._InfoImportation[Common.ChampDImportation.Categorie4];
            if (Cat4.Actif)
                TC_NiveauCategorie4 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(Cat4.Champ, infocodecat4), _Extracteur._ErrCategorie4, "SELECT no_categorie4 FROM ref_categorie4 WHERE code_categorie4 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenCategorie4, ref TC_Retour_Categorie4, "ref_categorie4", "code_categorie4", LoadResources.LoadPack.Translate("Le code categorie4 ({0}) n'est pas défini"), ref err);

            //niveaux
            var n1 = _Extracteur._InfoImportation[Common.ChampDImportation.Niveau1];
            // For each level, the CodeNivN option decides what the field means. False means the
            // field is already the label and is only cut to the libelle size. True means it is a
            // code, resolved to the label of niveauN through ref_niveauN.
            if (n1.Actif)
            {
                if (_Extracteur._InfoImportation[Common.OptionImportion.CodeNiv1].TBool == Common.TBool.False)
                {
                    TC_Niveau1 = _Extracteur.ALaBonneTaille(n1.Champ, (infon1));
                    err += "-" + TC_Niveau1;
                }
                else if (n1.Champ != "")
                    TC_Niveau1 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(n1.Champ, (infon1)), _Extracteur._ErrNiveau1, "SELECT libelle FROM ref_niveau1 AS r LEFT JOIN niveau1 AS n ON(r.no_niveau1 = n.no_niveau1) WHERE r.code_niveau1 = '{0}' AND r.no_param_referencier = '{1}' AND r.quarantaine = 0", ref _Extracteur._OpenNiveau1, ref TC_Niveau1, "ref_niveau1", "code_niveau1", LoadResources.LoadPack.Translate("Le code niveau1 ({0}) n'est pas défini"), ref err);
            }

            // Levels 2 to 4 repeat level 1. An empty field with code lookup on leaves the label ""
            // without any query. TC_NiveauN is passed as the return slot and also receives the
            // result.
            var n2 = _Extracteur._InfoImportation[Common.ChampDImportation.Niveau2];
            if (n2.Actif)
            {
                if (_Extracteur._InfoImportation[Common.OptionImportion.CodeNiv2].TBool == Common.TBool.False)
                {
                    TC_Niveau2 = _Extracteur.ALaBonneTaille(n2.Champ, (infon2));
                    err += "-" + TC_Niveau2;
                }
                else
                    if (n2.Champ != "")
                    TC_Niveau2 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(n2.Champ, (infon2)), _Extracteur._ErrNiveau2, "SELECT libelle FROM ref_niveau2 AS r LEFT JOIN niveau2 AS n ON(r.no_niveau2 = n.no_niveau2) WHERE r.code_niveau2 = '{0}' AND r.no_param_referencier = '{1}' AND r.quarantaine = 0", ref _Extracteur._OpenNiveau2, ref TC_Niveau2, "ref_niveau2", "code_niveau2", LoadResources.LoadPack.Translate("Le code niveau2 ({0}) n'est pas défini"), ref err);
            }

            var n3 = _Extracteur._InfoImportation[Common.ChampDImportation.Niveau3];
            if (n3.Actif)
            {
                if (_Extracteur._InfoImportation[Common.OptionImportion.CodeNiv3].TBool == Common.TBool.False)
                {
                    TC_Niveau3 = _Extracteur.ALaBonneTaille(n3.Champ, (infon3));
                    err += "-" + TC_Niveau3;
                }
                else
                    if (n3.Champ != "")
                    TC_Niveau3 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(n3.Champ, (infon3)), _Extracteur._ErrNiveau3, "SELECT libelle FROM ref_niveau3 AS r LEFT JOIN niveau3 AS n ON(r.no_niveau3 = n.no_niveau3) WHERE r.code_niveau3 = '{0}' AND r.no_param_referencier = '{1}' AND r.quarantaine = 0", ref _Extracteur._OpenNiveau3, ref TC_Niveau3, "ref_niveau3", "code_niveau3", LoadResources.LoadPack.Translate("Le code niveau3 ({0}) n'est pas défini"), ref err);
            }

            var n4 = _Extracteur._InfoImportation[Common.ChampDImportation.Niveau4];
            if (n4.Actif)
            {
                if (_Extracteur._InfoImportation[Common.OptionImportion.CodeNiv4].TBool == Common.TBool.False)
                {
                    TC_Niveau4 = _Extracteur.ALaBonneTaille(n4.Champ, (infon4));
                    err += "-" + TC_Niveau4;
                }
                else if (n4.Champ != "")
                    TC_Niveau4 = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(n4.Champ, (infon4)), _Extracteur._ErrNiveau4, "SELECT libelle FROM ref_niveau4 AS r LEFT JOIN niveau4 AS n ON(r.no_niveau4 = n.no_niveau4) WHERE r.code_niveau4 = '{0}' AND r.no_param_referencier = '{1}' AND r.quarantaine = 0", ref _Extracteur._OpenNiveau4, ref TC_Niveau4, "ref_niveau4", "code_niveau4", LoadResources.LoadPack.Translate("Le code niveau4 ({0}) n'est pas défini"), ref err);
            }

            //taille
            if (!AutoMappeRFS)
            {
                // Size is handled only outside AutoMappeRFS. An unmapped size column falls back to
                // the translated "tu" text, cut to the libelle size of libtaille.
                Common.InfoChamp Taille = _Extracteur._InfoImportation[Common.ChampDImportation.Taille];
                if (Taille.Actif)
                {
                    string err2 = "";
                    TC_Taille = _Extracteur.ALaBonneTaille(Taille.Champ, (infotaille));
                    // With CodeTaille False, the raw size text is kept as the label. Otherwise a
                    // non-empty field is treated as a code and looked up in ref_taille.
                    if (_Extracteur._InfoImportation[Common.OptionImportion.CodeTaille].TBool == Common.TBool.False)
                        TC_Taille = _Extracteur.ALaBonneTaille(Taille.Champ, (infotaille));
                    else if (Taille.Champ != "")
                    {
                        //calcul de la taille modélé à partir de la grille si elle existe sinon juste sur la valeur de la taille
                        string TC_Code_Grille = "";
                        // When a grid column is mapped, the lookup code is the grid and the size
                        // joined by a dash; for example, grid "G1" and size "42" give "G1-42".
                        // Without a grid column, the size alone is the code.
                        Common.InfoChamp CodeGrille = _Extracteur._InfoImportation[Common.ChampDImportation.Code_Grille];
                        if (CodeGrille.Actif)
                            TC_Code_Grille = CodeGrille.Champ + "-" + Taille.Champ;
                        else
                            TC_Code_Grille = Taille.Champ;
                        // This lookup uses its own error store err2, so size lookup messages stay
                        // out of err.
                        TC_Taille = _Extracteur._CalculNo(Source, _Extracteur.ALaBonneTaille(TC_Code_Grille, (infotaille)), _Extracteur._ErrTaille, "SELECT libtaille FROM ref_taille WHERE code_taille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0", ref _Extracteur._OpenTaille, ref TC_Taille, "ref_taille", "code_taille", LoadResources.LoadPack.Translate("Le code taille ({0}) n'est pas défini"), ref err2);
                    }
                }
                else
                    TC_Taille = _Extracteur.ALaBonneTaille(LoadResources.LoadPack.Translate("tu"), (infotaille));
                // The final size text, whether raw, looked up or the fallback, is added to err
                // after a dash.
                err += "-" + TC_Taille;
            }
            // Conditions are appended in a fixed order, and that same order fixes the parts of
            // Code_Modele. Two lines with equal criteria therefore yield the same key.
            StringBuilder _Where = new StringBuilder();
            // Single quotes in the model code are doubled in both the clause and the key. A code
            // AB'C appears as 'AB''C' in SQL and as AB''C at the start of Code_Modele.
            _Where.AppendFormat("m.code_modele = '{0}'", TC_Code_Modele.Replace("'", "''"));
            Code_Modele = TC_Code_Modele.Replace("'", "''");
            // Brand, categories and sub-family join only when _AModifier accepts the value and the
            // matching control option is False. A True control option leaves that criterion out of
            // both the clause and the key.
            if (_Extracteur._AModifier(TC_Marque) && _Extracteur._InfoImportation[Common.OptionImportion.CrontroleMarque].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND m.no_marque = '{0}'", TC_Marque);
                Code_Modele += "-" + TC_Marque;
            }
            if (_Extracteur._AModifier(TC_NiveauCategorie1) && _Extracteur._InfoImportation[Common.OptionImportion.CrontroleCat1].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND m.no_categorie1 = '{0}'", TC_NiveauCategorie1);
                Code_Modele += "-" + TC_NiveauCategorie1;
            }
            if (_Extracteur._AModifier(TC_NiveauCategorie2) && _Extracteur._InfoImportation[Common.OptionImportion.CrontroleCat2].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND m.no_categorie2 = '{0}'", TC_NiveauCategorie2);
                Code_Modele += "-" + TC_NiveauCategorie2;
            }
            if (_Extracteur._AModifier(TC_NiveauCategorie3) && _Extracteur._InfoImportation[Common.OptionImportion.CrontroleCat3].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND m.no_categorie3 = '{0}'", TC_NiveauCategorie3);
                Code_Modele += "-" + TC_NiveauCategorie3;
            }
            if (_Extracteur._AModifier(TC_NiveauCategorie4) && _Extracteur._InfoImportation[Common.OptionImportion.CrontroleCat4].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND m.no_categorie4 = '{0}'", TC_NiveauCategorie4);
                Code_Modele += "-" + TC_NiveauCategorie4;
            }
            if (_Extracteur._AModifier(TC_Sous_Famille) && _Extracteur._InfoImportation[Common.OptionImportion.CrontroleRFS].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND m.no_sous_famille = '{0}'", TC_Sous_Famille);
                Code_Modele += "-" + TC_Sous_Famille;
            }
            // Level conditions depend only on the control option, not on whether the level was
            // mapped, so an unmapped level adds a test for an empty label. Their text has quotes
            // doubled like the model code.
            if (_Extracteur._InfoImportation[Common.OptionImportion.CrontroleNiv1].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND n1.libelle = '{0}' ", TC_Niveau1.Replace("'", "''"));
                Code_Modele += "-" + TC_Niveau1.Replace("'", "''");
            }
            if (_Extracteur._InfoImportation[Common.OptionImportion.CrontroleNiv2].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND n2.libelle = '{0}' ", TC_Niveau2.Replace("'", "''"));
                Code_Modele += "-" + TC_Niveau2.Replace("'", "''");
            }
            if (_Extracteur._InfoImportation[Common.OptionImportion.CrontroleNiv3].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND n3.libelle = '{0}' ", TC_Niveau3.Replace("'", "''"));
                Code_Modele += "-" + TC_Niveau3.Replace("'", "''");
            }
            if (_Extracteur._InfoImportation[Common.OptionImportion.CrontroleNiv4].TBool == Common.TBool.False)
            {
                _Where.AppendFormat(" AND n4.libelle = '{0}' ", TC_Niveau4.Replace("'", "''"));
                Code_Modele += "-" + TC_Niveau4.Replace("'", "''");
            }

            // The size criterion is skipped under AutoMappeRFS, since no size was resolved in that
            // mode, and also when its control option is True.
            if (!AutoMappeRFS && _Extracteur._InfoImportation[Common.OptionImportion.CrontroleTaille].TBool == Common.TBool.False)
            {
                //si l'option de recherche de la taille est activée
                if (_Extracteur._InfoImportation[Common.OptionImportion.RechTaille].TBool == Common.TBool.True)
                {
                    // This query runs before the size condition is appended, so the subquery
                    // filters critmod with only the criteria gathered above. It takes the tag of
                    // the matching criterion row, joins it to the size with a dash, and reads
                    // libtaille from ref_taille for the current referencer. For tag "G1" and size
                    // "42", it looks up code "G1-42".
                    StringBuilder Sql = new StringBuilder();
                    Sql.AppendFormat("SELECT libtaille FROM ref_taille WHERE no_param_referencier = {0} and code_taille = concat((  ", _Extracteur._No_Param_Referencier);
                    Sql.Append("SELECT c.tag ");
                    Sql.Append("FROM critmod AS c ");
                    Sql.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    Sql.Append("LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) ");
                    Sql.Append("LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) ");
                    Sql.Append("LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) ");
                    Sql.Append("LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) ");
                    Sql.AppendFormat("WHERE {0}), '-'::character varying,'{1}'::character varying)", _Where.ToString(), TC_Taille.Replace("'", "''"));
                    // The trimmed result replaces the size text used in the final condition and
                    // key.
                    TC_Taille = _Extracteur.IExtracteur.DonneeMoiLeNoDe(Source, Sql.ToString()).Trim();
                }

                _Where.AppendFormat("AND lt.libelle = '{0}'", TC_Taille.Replace("'", "''"));
                // For example, with brand number 12 and size M included and every other control
                // True, model code AB'C gives the key AB''C-12-M.
                Code_Modele += "-" + TC_Taille;
            }
            // Only the clause is returned; the composite key reaches the caller through
            // Code_Modele.
            return _Where.ToString();
        }

        /// <summary>
        /// The shared Extracteur supplies the import field mappings, the options, the lookup
        /// helpers and the referencer number.
        /// </summary>
        private Extracteur _Extracteur;

        /// <summary>
        /// Table descriptions are read in the constructor and used only to reach the column
        /// descriptions below.
        /// </summary>
        private InfoTable
            infomodele,//modele
            inforfs,//sous_famille
            infomarque,//marque
            infocategorie1,
            infocategorie2,
            infocategorie3,
            infocategorie4,
            infolniveau1,
            infolniveau2,
            infolniveau3,
            infolniveau4,
            infolgrtaille;

        /// <summary>
        /// The sizes of these column descriptions cap each value before lookup or comparison.
        /// infocoderfs also bounds the composed RFS code.
        /// </summary>
        private DescriptionChamp
            infocodemodele,//modele
            infocoderfs,//sous_famille
            infocodemarque,//marque
            infocodecat1,
            infocodecat2,
            infocodecat3,
            infocodecat4,
            infon1,
            infon2,
            infon3,
            infon4,
           infotaille;

        /// <summary>
        /// Brand number used when no brand column is mapped.
        /// </summary>
        private string _No_Marque = "";

        /// <summary>
        /// Constructeur
        /// </summary>
        public RModele(Extracteur Extracteur, string No_Marque)
        {
            // Table descriptions must be read before their Champs indexers are used, so these two
            // blocks must keep this order.
            _Extracteur = Extracteur;
            _No_Marque = No_Marque;
            infomodele = _Extracteur._IExtracteur.InfoTables[("modele")];
            inforfs = _Extracteur._IExtracteur.InfoTables[("ref_sous_famille")];
            infomarque = _Extracteur._IExtracteur.InfoTables[("ref_marque")];
            infocategorie1 = _Extracteur._IExtracteur.InfoTables[("ref_categorie1")];
            infocategorie2 = _Extracteur._IExtracteur.InfoTables[("ref_categorie2")];
            infocategorie3 = _Extracteur._IExtracteur.InfoTables[("ref_categorie3")];
            infocategorie4 = _Extracteur._IExtracteur.InfoTables[("ref_categorie4")];
            infolniveau1 = _Extracteur._IExtracteur.InfoTables[("niveau1")];
            infolniveau2 = _Extracteur._IExtracteur.InfoTables[("niveau2")];
            infolniveau3 = _Extracteur._IExtracteur.InfoTables[("niveau3")];
            infolniveau4 = _Extracteur._IExtracteur.InfoTables[("niveau4")];
            infolgrtaille = _Extracteur._IExtracteur.InfoTables[("libtaille")];

            infocodemodele = infomodele.Champs[("code_modele")];
            infocoderfs = inforfs.Champs[("code_sous_famille")];
            infocodemarque = infomarque.Champs[("code_marque")];
            infocodecat1 = infocategorie1.Champs[("code_categorie1")];
            infocodecat2 = infocategorie2.Champs[("code_categorie2")];
            infocodecat3 = infocategorie3.Champs[("code_categorie3")];
            infocodecat4 = infocategorie4.Champs[("code_categorie4")];
            // The level and size limits come from the libelle columns, since those values are
            // compared as labels rather than codes.
            infon1 = infolniveau1.Champs[("libelle")];
            infon2 = infolniveau2.Champs[("libelle")];
            infon3 = infolniveau3.Champs[("libelle")];
            infon4 = infolniveau4.Champs[("libelle")];
            infotaille = infolgrtaille.Champs[("libelle")];
        }
    }
}

/*
 * Turns raw database column values into display strings, builds the SQL select-list fragments that
 * supply those values, and packs or unpacks numbers that hold two fields in one long. A ChampSql*
 * or ChampModele fragment emits columns in a fixed order, and ExtractObjects can cut one block of
 * them out of an IDataReader row. The matching P-prefixed formatter then reads that block by
 * position. Display choices such as store, seller, model and member layout, decimals and price
 * codes come from UserParams.LocalComportement. Many packed numbers keep one value in the low 14
 * bits and a second value in the bits above. The price formatters share one cached
 * NumberFormatInfo, and some formatters blank null entries in the caller's array in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using TemplateObjet.API;
using LoadResources;

namespace DalvaFen
{
    /// <summary>
    /// All members are static. The formatters share the PTransform signature so they can be picked
    /// per column. PMagasin, PCritere, PPays, PReglement, PLibReglement and PVendeur overwrite null
    /// or DBNull slots of the Reader array they are given, so the caller sees the blanked values
    /// afterwards.
    /// </summary>
    public class ProcedureFormatage
    {
        /// <summary>
        /// Extraire une liste d'elements d'un reader
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="index"></param>
        /// <param name="nb"></param>
        /// <returns></returns>
        public static object[] ExtractObjects(IDataReader dr, int index, int nb)
        {
            // Copies nb consecutive columns starting at column index into a new zero-based array.
            // For example, index 3 and nb 2 read GetValue(3) and GetValue(4) into slots 0 and 1.
            // DBNull values are copied as they are, which is why the formatters test for them. An
            // nb of 0 gives an empty array.
            object[] objs = new object[nb];
            int j = 0;
            for (int i = index; i < index + nb; i++)
            {
                objs[j++] = dr.GetValue(i);
            }
            return objs;
        }

        /// <summary>
        /// code postal, ville
        /// </summary>
        /// <param name="UserParams"></param>
        /// <param name="Reader"></param>
        /// <returns></returns>
        public static String PCodePostal(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Reader[0] is trimmed and followed by a space, and Reader[1] is appended styled. The
            // final Trim removes that space when only Reader[0] is present. With only Reader[1],
            // the result is the styled second value alone.
            String ret = "";
            if (Reader[0] != null && Reader[0] != System.DBNull.Value)
                ret = ((String)Reader[0]).Trim() + " ";
            if (Reader[1] != null && Reader[1] != System.DBNull.Value && (String)Reader[1] != "")
                ret += FormatString.Style((String)Reader[1]);
            return ret.Trim();
        }

        /// <summary>
        /// Codage des prix d'achat de type 50 qui sont incompréhensible pour le client
        /// </summary>
        /// <param name="Prix"></param>
        /// <param name="UserParams"></param>
        /// <returns></returns>
        public static string PrixAchatCode(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, string Prix)
        {
            // Rewrites a price string digit by digit. Each character 0–9 is replaced by the entry
            // at that position in MotAchatCode, and every other character is copied unchanged. For
            // "12.5" the result is MotAchatCode[1] + MotAchatCode[2] + "." + MotAchatCode[5].
            string PrixStr = "";
            string PrixAchat = Prix;
            foreach (char caractere in PrixAchat)
            {
                int Chiffre = -1;

                // Only the ASCII digits set Chiffre. Separators, signs or letters leave it at -1
                // and fall through to the copy branch.
                switch (caractere)
                {
                    case '0': Chiffre = 0; break; // Positionner l'index
                    case '1': Chiffre = 1; break;
                    case '2': Chiffre = 2; break;
                    case '3': Chiffre = 3; break;
                    case '4': Chiffre = 4; break;
                    case '5': Chiffre = 5; break;
                    case '6': Chiffre = 6; break;
                    case '7': Chiffre = 7; break;
                    case '8': Chiffre = 8; break;
                    case '9': Chiffre = 9; break;
                }

                if (Chiffre >= 0)
                {
                    // Chiffre is 0 to 9 here, so MotAchatCode must hold at least ten entries.
                    PrixStr += UserParams.LocalComportement.MotAchatCode[Chiffre];
                }
                else
                {
                    PrixStr += caractere;
                }
            }

            return PrixStr;
        }

        /// <summary>
        /// Conversion inverse de code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static long PCodeRevert(string code)
        {
            // Inverse of PCode: the part before the dash is the low value and the part after it is
            // shifted left 14 bits. For example, "3-000025" gives 3 + (25 << 14) = 3 + 409600 =
            // 409603. Text with no dash is parsed as the whole number. Convert.ToInt64 throws
            // FormatException when a part is not numeric.
            string[] codes = code.Split(new char[] { '-' });
            if (codes.Length > 1)
            {
                return Convert.ToInt64(codes[0]) + (Convert.ToInt64(codes[1]) << 14);
            }
            else
            {
                return Convert.ToInt64(codes[0]);
            }
        }

        /// <summary>
        /// Code NO-VERSION
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public static string PCode(long no)
        {
            // Splits the long into its low 14 bits (0–16383) and the bits above, printing the
            // upper part padded to six digits. For example, 409603 gives 409603 & 0x3FFF = 3 and
            // 409603 >> 14 = 25, so "3-000025".
            return string.Format("{0}-{1:000000}", no & 0x3FFF, no >> 14);
        }

        /// <summary>
        /// Code NO-VERSION
        /// </summary>
        /// <param name="UserParams"></param>
        /// <param name="Reader"></param>
        /// <returns></returns>
        public static String PCode(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Returns "" for a null or empty value before any conversion. DBNull.Value.ToString()
            // is an empty string, so DBNull also stops here.
            if (Reader[0] == null || Reader[0].ToString() == "") return "";
            long no = Convert.ToInt64(Reader[0]);
            // Zero is shown as blank rather than as "0-000000".
            if (no == 0) return "";
            string ret = "";
            try
            {
                ret = string.Format("{0}-{1:000000}", no & 0x3FFF, no >> 14);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Code NO-VERSION formatué pour les factures
        /// </summary>
        /// <param name="UserParams"></param>
        /// <param name="Reader"></param>
        /// <returns></returns>
        public static String CodeFacture(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Reader holds the prefix, the exercice and the packed number, in that order. For
            // example, prefix "ab", exercice 7 and number 409603 give "AB7-0003-000000025". A null
            // or DBNull prefix or a zero number gives "".
            if (Reader[0] == DBNull.Value || Reader[0] == null) return "";
            string prefix = Convert.ToString(Reader[0]);
            long exercice = Convert.ToInt64(Reader[1]);
            long no = Convert.ToInt64(Reader[2]);
            if (no == 0) return "";
            string ret = "";
            try
            {
                ret = string.Format("{0}{1}-{2:0000}-{3:000000000}",
                    prefix.ToUpper(), exercice, no & 0x3FFF, no >> 14);
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Formats a model block with the layout chosen in the user's TypeModele setting.
        /// </summary>
        public static String PModele(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            return FormatModele(UserParams, IDonneeTransform, Reader);
        }

        /// <summary>
        /// Ignores the user setting and always uses the ModeleLibModele layout.
        /// </summary>
        public static String PModeleOnly(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            return FormatModele(Formats.TypeModele.ModeleLibModele, Reader);
        }

        public static String ChampModele(String alias_modele, String alias_critmod, String alias_crit1, String alias_crit2, String alias_crit3, String alias_crit4)
        {
            // Emits exactly seven columns, in the slot order FormatModele reads. When
            // alias_critmod is null, five null literals keep the count at seven. For example,
            // alias "m" with no criteria gives "m.code_modele, m.libelle,null, null, null, null,
            // null". Each missing criterion alias also becomes null so later columns keep their
            // position.
            String ret = alias_modele.Trim() + ".code_modele";
            ret += ", " + alias_modele.Trim() + ".libelle";
            if (alias_critmod != null)
            {
                ret += ", " + alias_critmod.Trim() + ".libelle";
                if (alias_crit1 != null)
                    ret += ", " + alias_crit1.Trim() + ".libelle";
                else ret += ", null";
                if (alias_crit2 != null)
                    ret += ", " + alias_crit2.Trim() + ".libelle";
                else ret += ", null";
                if (alias_crit3 != null)
                    ret += ", " + alias_crit3.Trim() + ".libelle";
                else ret += ", null";
                if (alias_crit4 != null)
                    ret += ", " + alias_crit4.Trim() + ".libelle";
                else ret += ", null";
            }
            else ret += ",null, null, null, null, null";
            return ret;
        }

        /// <summary>
        /// Libellé du modele
        /// </summary>
        /// <param name="UserParams"></param>
        /// <param name="Reader"></param>
        /// <returns></returns>
        public static String FormatModele(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Champ)
        {
            // The stored setting goes through int before the enum cast so that it maps onto the
            // TypeModele flag values.
            return FormatModele((Formats.TypeModele)(int)UserParams.LocalComportement.TypeModele, false, Champ);
        }

        public static String FormatModele(Formats.TypeModele type, params object[] Champ)
        {
            // These overloads never insert a line break between the model and its criteria.
            return FormatModele(type, false, Champ);
        }
        /// <summary>
        /// Libellé du modele
        /// </summary>
        /// <param name="UserParams"></param>
        /// <param name="Reader"></param>
        /// <returns></returns>
        public static String FormatModele(Formats.TypeModele type, bool SupportNewLine, params object[] Champ)
        {
            /// 0 = code modele
            /// 1 = libelle modele
            /// 2 = lib crit
            /// 3 = crit 1
            /// 4 = crit 2
            /// 5 = crit 3
            /// 6 = crit 4
            StringBuilder ret = null;

            // code modele
            if (Champ[0] != null && Champ[0] != DBNull.Value && ((type & Formats.TypeModele.Modele) != 0))
                ret = FormatString.SansChaineVide(ret, ((String)Champ[0]).ToUpper());

            // libelle Modele
            if (Champ[1] != null && Champ[1] != DBNull.Value && ((type & Formats.TypeModele.LibModele) != 0))
                ret = FormatString.SansChaineVide(ret, (String)Champ[1]);

            // TypeModele is tested as bit flags, so several parts can be combined. Criteria values
            // (slots 3–6) are appended before the criteria label (slot 2). The output order is
            // therefore code, label, criteria, then criteria label.
            if ((type & Formats.TypeModele.Critere) != 0)
            {
                // The line break goes in only when something already precedes the criteria, so the
                // text never starts with an empty line.
                if (ret != null && ret.Length > 0 && SupportNewLine)
                    ret.AppendLine();

                for (int i = 3; i < 7; i++)
                {
                    if (Champ[i] != null && Champ[i] != DBNull.Value)
                        ret = FormatString.SansChaineVide(ret, (String)Champ[i]);
                }
            }

            // libelle crit
            if ((type & Formats.TypeModele.LibCritere) != 0)
            {
                if (Champ[2] != null && Champ[2] != DBNull.Value)
                    ret = FormatString.SansChaineVide(ret, (String)Champ[2]);
            }

            // While ret is still null, "-" is returned instead of an empty string.
            if (ret == null) return "-";
            return ret.ToString();
        }

        /// <summary>
        /// Le libellé du réglement
        /// </summary>
        /// <param name="UserParams"></param>
        /// <param name="Reader"></param>
        /// <returns></returns>
        public static String PLibReglement(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // A DBNull slot is replaced by "" in the caller's array. The text is then lowercased
            // before styling, and any "{0}" placeholder becomes the literal "monnaie secondaire".
            if (Reader[0] is DBNull) Reader[0] = "";
            return FormatString.Style(((String)Reader[0]).ToLower().Trim().Replace("{0}", "monnaie secondaire"));
        }

        public static String PMarque(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Returns "" for a null array or a null or DBNull first value.
            if (Reader == null || Reader[0] == System.DBNull.Value || Reader[0] == null) return "";
            // When ParamCodeFournisseur is on, only the text before the first space is kept. For
            // example, "abc def" is styled from "abc".
            if (UserParams.GetBool("ParamCodeFournisseur"))
                return FormatString.StylePrenom(((String)Reader[0]).Split(new char[] { ' ' })[0]);
            
            return FormatString.StylePrenom((String)Reader[0]);
        }

        public static String PCodeRef(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            if (Reader == null || Reader[0] == System.DBNull.Value || Reader[0] == null) return "";
            // With no usable second value, the first value is padded to six digits, so 42 gives
            // "000042". The zero-pad formats apply only to numeric values; a string value is
            // printed unchanged.
            if (Reader.Length == 1 || Reader[1] == System.DBNull.Value || Reader[1] == null) return String.Format("{0:000000}", Reader[0]);
            // The second value is appended as two digits. For example, 42 and 3 give "00004203".
            return String.Format("{0:000000}{1:00}", Reader[0], Reader[1]);
        }

        public static String PMagasin(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Accepts either the five columns from ChampSqlMagasin (ordermagasin first) or four
            // columns without it. Fewer than four gives "".
            if (Reader == null || Reader.Length < 4) return "";
            // The loop starts at 1, so slot 0 is never blanked. It is used through ToString rather
            // than a string cast, and in the five-column case it is the ordermagasin column, which
            // is not shown.
            for (int i = 1; i < Reader.Length; i++)
            {
                if (Reader[i] is DBNull || Reader[i] == null) Reader[i] = "";
            }
            // Four values map straight onto code, name, city and company. With five values the
            // leading ordermagasin is skipped, and any other count gives "".
            if (Reader.Length == 4)
                return NomMagasin(UserParams, IDonneeTransform, Reader[0].ToString(), ((String)Reader[1]).Trim(), ((String)Reader[2]).Trim(), ((String)Reader[3]).Trim());
            else if (Reader.Length == 5)
                return NomMagasin(UserParams, IDonneeTransform, Reader[1].ToString(), ((String)Reader[2]).Trim(), ((String)Reader[3]).Trim(), ((String)Reader[4]).Trim());
            return "";
        }

        public static String PCritere(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // With fewer than four values, the first value's text is returned as it is.
            if (Reader == null || Reader.Length < 1 || Reader[0] == null || Reader[0] == System.DBNull.Value) return "";
            if (Reader.Length < 4)
                return Reader[0].ToString();
            else if (Reader.Length == 5)
            {
                if (Reader[1] == null || Reader[1] == System.DBNull.Value)
                {
                    Reader[1] = ""; Reader[2] = ""; Reader[3] = ""; Reader[4] = "";
                }
                return NomCritere(UserParams, IDonneeTransform, (String)Reader[0], (String)Reader[1], (String)Reader[2], (String)Reader[3], (String)Reader[4]);
            }
            else
                return NomCritere(UserParams, IDonneeTransform, "", (String)Reader[0], (String)Reader[1], (String)Reader[2], (String)Reader[3]);
        }

        public static String ChampSqlMagasin(params String[] alias)
        {
            // Five columns, in the order PMagasin expects: ordermagasin, code_magasin, nom, ville,
            // t_nomsociete. The count matches NbSqlField_Magasin.
            return alias[0].Trim() + ".ordermagasin," + alias[0].Trim() + ".code_magasin, " + alias[0].Trim() + ".nom," + alias[0].Trim() + ".ville," + alias[0].Trim() + ".t_nomsociete";
        }

        public static String ChampSqlMagasin(int type, String casewhen, params String[] alias)
        {
            // Builds the same five columns as the single-alias overload. Each one is a CASE that
            // takes alias[0] when the casewhen SQL text is true and alias[1] otherwise, so
            // PMagasin reads the result unchanged. casewhen is inserted verbatim into each CASE.
            StringBuilder ret = new StringBuilder();
            ret.Append("CASE WHEN ");
            ret.Append(casewhen);
            ret.Append(" THEN ");
            ret.Append(alias[0].Trim());
            ret.Append(".ordermagasin");
            ret.Append(" ELSE ");
            ret.Append(alias[1].Trim());
            ret.Append(".ordermagasin");
            ret.Append(" END, ");

            ret.Append("CASE WHEN ");
            ret.Append(casewhen);
            ret.Append(" THEN ");
            ret.Append(alias[0].Trim());
            ret.Append(".code_magasin");
            ret.Append(" ELSE ");
            ret.Append(alias[1].Trim());
            ret.Append(".code_magasin");
            ret.Append(" END, ");

            ret.Append("CASE WHEN ");
            ret.Append(casewhen);
            ret.Append(" THEN ");
            ret.Append(alias[0].Trim());
            ret.Append(".nom");
            ret.Append(" ELSE ");
            ret.Append(alias[1].Trim());
            ret.Append(".nom");
            ret.Append(" END, ");

            ret.Append("CASE WHEN ");
            ret.Append(casewhen);
            ret.Append(" THEN ");
            ret.Append(alias[0].Trim());
            ret.Append(".ville");
            ret.Append(" ELSE ");
            ret.Append(alias[1].Trim());
            ret.Append(".ville");
            ret.Append(" END, ");

            ret.Append("CASE WHEN ");
            ret.Append(casewhen);
            ret.Append(" THEN ");
            ret.Append(alias[0].Trim());
            ret.Append(".t_nomsociete");
            ret.Append(" ELSE ");
            ret.Append(alias[1].Trim());
            ret.Append(".t_nomsociete");
            ret.Append(" END ");

            return ret.ToString();
        }

        public static String ChampSqlMembre(params String[] alias)
        {
            // COALESCE turns a null nom or prenom into '', which lets PMembre cast both values to
            // string without null checks.
            return "COALESCE(" + alias[0].Trim() + ".nom,''), COALESCE(" + alias[0].Trim() + ".prenom, '')";
        }

        public static String NomMagasin(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params String[] Champ)
        {
            String ret = "";

            // Champ is code, name, city, company, following ChampSqlMagasin without ordermagasin.
            // Names use Style and cities use StylePrenom. A TypeMagasin value not listed here
            // gives "".
            switch ((Formats.TypeMagasin)UserParams.LocalComportement.TypeMagasin)
            {
                case Formats.TypeMagasin.CodeMag_NomMag:
                    ret = Champ[0] + " " + FormatString.Style(Champ[1]);
                    break;
                case Formats.TypeMagasin.CodeMag_NomMag_VilleMag:
                    ret = Champ[0] + " " + FormatString.Style(Champ[1]) + " " + FormatString.StylePrenom(Champ[2]);
                    break;
                case Formats.TypeMagasin.CodeMag_NomSoc_VilleMag:
                    ret = Champ[0] + " " + FormatString.Style(Champ[3]) + " " + FormatString.StylePrenom(Champ[2]);
                    break;
                case Formats.TypeMagasin.NomSoc_VilleMag:
                    ret = FormatString.Style(Champ[3]) + " " + FormatString.StylePrenom(Champ[2]);
                    break;
                case Formats.TypeMagasin.NomMag_VilleMag:
                    ret = FormatString.Style(Champ[1]) + " " + FormatString.StylePrenom(Champ[2]);
                    break;
                case Formats.TypeMagasin.CodeMag:
                    ret = Champ[0];
                    break;
                case Formats.TypeMagasin.CodeMagVille:
                    ret = Champ[0] + " " + FormatString.StylePrenom(Champ[2]);
                    break;
            }
            return ret;
        }


        public static String NomCritere(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, String Code_Modele, String N1, String N2, String N3, String N4)
        {
            String ret;

            // An int[] display context switches from the fixed layout to per-item ordering. A null
            // IDonneeTransform, or a context of another type, falls back to the fixed layout.
            int[] ContextAffichage = IDonneeTransform != null ? IDonneeTransform.ContextAffichage as int[] : null;
            if (ContextAffichage == null)
            {
                // Joins the upper-cased code and each non-empty criterion with ", ". An empty code
                // leaves a leading ", ", which the final trim removes.
                ret = Code_Modele.ToUpper() + (N1 != "" ? ", " + FormatString.Style(N1) : "") + (N2 != "" ? ", " + FormatString.Style(N2) : "") + (N3 != "" ? ", " + FormatString.Style(N3) : "") + (N4 != "" ? ", " + FormatString.Style(N4) : "");
            }
            else
            {
                // Each of the five parts takes its position from ContextAffichage[0..4], so the
                // array must hold at least five entries.
                List<CalculLibelleModele> list = new List<CalculLibelleModele>(new CalculLibelleModele[]{
                                new CalculLibelleModele(Code_Modele.ToUpper(), ContextAffichage[0]),
                                new CalculLibelleModele(FormatString.Style(N1), ContextAffichage[1]),
                                new CalculLibelleModele(FormatString.Style(N2), ContextAffichage[2]),
                                new CalculLibelleModele(FormatString.Style(N3), ContextAffichage[3]),
                                new CalculLibelleModele(FormatString.Style(N4), ContextAffichage[4])
                            }
                );
                // Parts are sorted by ascending Ordre. List.Sort is not stable, so parts with the
                // same Ordre have no guaranteed relative order.
                list.Sort(delegate(CalculLibelleModele x, CalculLibelleModele y) { return x.Ordre.CompareTo(y.Ordre); });

                StringBuilder sb = new StringBuilder();
                int nb = 0;
                foreach (CalculLibelleModele item in list)
                {
                    // A part is skipped when its text is empty or its Ordre is 0 or negative, so a
                    // 0 hides that part. For example, {2,1,0,3,0} gives N1, then the code, then
                    // N3.
                    if (item.Text.Length > 0 && item.Ordre > 0)
                    {
                        if (nb > 0) sb.Append(", ");
                        sb.Append(item.Text);
                        nb++;
                    }
                }
                ret = sb.ToString();
            }


            // Removes surrounding spaces and any leading commas. For example, ", Abc" becomes
            // "Abc".
            return ret.Trim().TrimStart(new char[] { ',' }).Trim();
        }

        /// <summary>
        /// Column counts produced by ChampSqlMagasin (5), ChampModele (7) and ChampSqlSousFamille
        /// (2). They can be passed as nb to ExtractObjects to take one block from a row.
        /// </summary>
        public static Int32 NbSqlField_Magasin = 5;
        public static Int32 NbSqlField_Modele = 7;
        public static Int32 NbSqlField_RFS = 2;

        /// <summary>
        /// Pairs a text with its display position for the sort in NomCritere.
        /// </summary>
        private class CalculLibelleModele
        {
            public int Ordre;
            public string Text = "";

            public CalculLibelleModele(string Text, int Ordre)
            {
                this.Text = Text;
                this.Ordre = Ordre;
            }
        }

        public static String PMembre(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            String ret = "";
            // TypeMembre 0 puts the upper-cased surname first ("NOM Prénom"). Any other value puts
            // the styled first name first ("Prénom NOM"). Both values are cast to string directly.
            if (UserParams.LocalComportement.TypeMembre == 0)
            {
                ret = FormatString.StylePrenom((String)Reader[1]);
                ret = ((String)Reader[0]).Trim().ToUpper() + " " + ret.Trim();
            }
            else
            {
                ret = FormatString.StylePrenom((String)Reader[1]);
                ret = ret.Trim() + " " + ((String)Reader[0]).Trim().ToUpper();
            }
            return ret;
        }

        public static String PPays(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            for (int i = 0; i < 2; i++)
            {
                // Null or DBNull country and region are blanked in the caller's array before the
                // string casts.
                if (Reader[i] is DBNull || Reader[i] == null) Reader[i] = "";
            }
            String pays = ((String)Reader[0]).ToLower().Trim();
            String region = ((String)Reader[1]).ToLower().Trim();

            // The region is appended after ", " only when it is non-empty, so a missing region
            // leaves just the country.
            if (region.Length != 0)
                return FormatString.Style(pays) + ", " + FormatString.Style(region);
            else
                return FormatString.Style(pays);
        }

        /// <summary>
        /// Built lazily from LoadPack.CurrentCulture and shared by PPrix and PPrixVide. It is a
        /// clone so that changing its currency symbol and decimals leaves the culture's own format
        /// untouched. Each call overwrites both properties before formatting.
        /// </summary>
        static System.Globalization.NumberFormatInfo _Num = null;

        public static String PPrix(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            if (_Num == null) _Num = (System.Globalization.NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
            // A missing currency name gives "" even when an amount is present.
            if ((Reader[1] == null) || (Reader[1] == DBNull.Value)) return "";
            // The styled currency name becomes the currency symbol, and TailleDecimal sets the
            // number of decimals used by the "c" format.
            _Num.CurrencySymbol = FormatString.Style((String)Reader[1]).Trim();
            _Num.CurrencyDecimalDigits = UserParams.LocalComportement.TailleDecimal;
            // A zero amount gives "" rather than a formatted zero.
            if ((Reader[0] != null) && (Reader[0] != DBNull.Value) && (Convert.ToDecimal(Reader[0]) != 0))
                return String.Format(_Num, "{0:c}", Reader[0]);
            return "";
        }

        public static String PPrixVide(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Tests the amount first and sets up the shared format only when there is a non-zero
            // amount to print.
            if ((Reader[0] != null) && (Reader[0] != DBNull.Value) && (Convert.ToDecimal(Reader[0]) != 0))
            {
                if (_Num == null) _Num = (System.Globalization.NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                _Num.CurrencySymbol = FormatString.Style((String)Reader[1]).Trim();
                _Num.CurrencyDecimalDigits = UserParams.LocalComportement.TailleDecimal;
                return String.Format(_Num, "{0:c}", Reader[0]);
            }
            return "";
        }

        public static String PReglement(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            for (int i = 0; i < 2; i++)
            {
                if (Reader[i] is DBNull || Reader[i] == null) Reader[i] = "";
            }
            // Both values are lowercased before styling. The amount part gets the same "{0}"
            // replacement as PLibReglement and is appended after ", " only when non-empty.
            String lib = ((String)Reader[0]).ToLower().Trim();
            String mnt = ((String)Reader[1]).ToLower().Trim();

            if (mnt.Length != 0)
                return FormatString.Style(lib) + ", " + FormatString.Style(mnt.Replace("{0}", "monnaie secondaire"));
            else
                return FormatString.Style(lib);
        }

        public static String PSexe(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            try
            {
                // Accepts either an already typed Sexe or a number convertible to int.
                TemplateObjet.Sexe sexe;
                if (Reader[0] is TemplateObjet.Sexe)
                {
                    sexe = ((TemplateObjet.Sexe)Reader[0]);
                }
                else
                {
                    sexe = ((TemplateObjet.Sexe)Convert.ToInt32(Reader[0]));
                }
                // Only the text before the first "=" of the enum description is shown. Any
                // exception, such as an unconvertible value, gives "".
                return TemplateObjet.EnumDescription.ReturnDescription((Enum)sexe).Split(new Char[] { '=' })[0].Trim();
            }
            catch
            {
                return "";
            }
        }

        public static String ChampSqlSousFamille(String alias_rfs)
        {
            return alias_rfs.Trim() + ".code_rfs" + ", " + alias_rfs.Trim() + ".libelle";
        }

        public static String PSousFamille(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Starts from the translated default label, which is replaced by the styled label when
            // one is present. If a code exists it is upper-cased and put in front. For example,
            // code "ab" with no label gives "AB" followed by the translated default.
            String ret = LoadPack.Translate("Sous-famille par défaut");
            if (Reader[1] != null && Reader[1] != DBNull.Value && (String)Reader[1] != "")
                ret = FormatString.Style((String)Reader[1]);
            if (Reader[0] != null && Reader[0] != DBNull.Value)
                ret = ((String)Reader[0]).ToUpper().Trim() + " " + ret.Trim();
            return ret.Trim();
        }

        public static String PRayon(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Unlike PSousFamille, the code is shown only together with a non-empty label.
            // Otherwise the translated default stands alone.
            String ret = LoadPack.Translate("Rayon par défaut");
            if (Reader[1] != null && Reader[1] != DBNull.Value && (String)Reader[1] != "")
                ret = ((String)Reader[0]).ToUpper() + " " + FormatString.Style((String)Reader[1]);
            return ret.Trim();
        }

        public static String PFamille(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Same rule as PRayon, with the family default label.
            String ret = LoadPack.Translate("Famille par défaut");
            if (Reader[1] != null && Reader[1] != DBNull.Value && (String)Reader[1] != "")
                ret = ((String)Reader[0]).ToUpper() + " " + FormatString.Style((String)Reader[1]);
            return ret.Trim();
        }

        /// <summary>
        /// le téléphone
        /// </summary>
        /// <param name="UserParams"></param>
        /// <param name="Reader"></param>
        /// <returns></returns>
        public static String PTelephone(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // The phone value is cast to string, so the column must hold text.
            return DisplayNumber(UserParams, IDonneeTransform, (String)Reader[0]);
        }

        public static String DisplayNumber(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, string number)
        {
            // Finds the country of the user's current store in the cached store list and formats
            // the number for that country.
            long noPays = UserParams.SystemCache.Magasins.GetByNo(Convert.ToInt64(UserParams.No_Magasin), true).NoPays;
            return DisplayNumber(UserParams, number, noPays);
        }

        public static String DisplayNumber(TemplateObjet.ParamsControl.IParamsValues UserParams, string number, long no_pays)
        {
            // A null or empty number gives "".
            if ((number == null) || (number == "")) return "";
            string tel_prefixe = "";

            try
            {
                // A leading "?!" marker is kept in front of the output as "?! ", and the rest of
                // the number is formatted on its own.
                if (number.StartsWith("?!"))
                {
                    tel_prefixe = "?! ";
                    number = number.Substring(2, number.Length - 2).Trim();
                }

                // The country is chosen by GetByTel from the number and the default country. Its
                // patterns decide whether the number is mobile, fixed or unknown.
                TemplateObjet.SystemCaches.Pays pays = UserParams.SystemCache.Pays.GetByTel(number, no_pays, false);
                System.Text.RegularExpressions.Regex regex_mobile = new System.Text.RegularExpressions.Regex(pays.RegExTelMobile);
                // An empty pattern would match any text, so a match counts only when the pattern
                // is non-empty. If both patterns match, the mobile display is used.
                bool istelmobile = (regex_mobile.IsMatch(number) && (pays.RegExTelMobile != ""));
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pays.RegExTel);
                bool istel = (regex.IsMatch(number) && (pays.RegExTel != ""));

                // The number is parsed as a decimal and printed through the country's custom
                // numeric pattern. International numbers keep their "+" and use the international
                // pattern. Numbers that match neither pattern are passed through as they are.
                if (istelmobile || istel)
                {
                    if (number.StartsWith("+"))
                    {
                        if (istelmobile)
                            tel_prefixe += String.Format("+{0:" + pays.AffichageTelMobileInter + "}", Convert.ToDecimal(number.TrimStart(new Char[] { '+' })));
                        else
                            tel_prefixe += String.Format("+{0:" + pays.AffichageTelInter + "}", Convert.ToDecimal(number.TrimStart(new Char[] { '+' })));
                    }
                    else if (istelmobile)
                        tel_prefixe += String.Format("{0:" + pays.AffichageTelLocalMobile + "}", Convert.ToDecimal(number.TrimStart(new Char[] { '+' })));
                    else
                        tel_prefixe += String.Format("{0:" + pays.AffichageTelLocal + "}", Convert.ToDecimal(number.TrimStart(new Char[] { '+' })));
                }
                else
                    tel_prefixe += number;
            }
            catch
            {
                // Any failure, such as characters that do not parse as a decimal, returns the
                // number as received.
                tel_prefixe = number;
            }
            return tel_prefixe;
        }

        public static String PTypeCde(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            try
            {
                // Accepts a typed TypeCde or a number convertible to int. It shows the description
                // text before "=", or "" on any exception.
                TypeCde type;
                if (Reader[0] is TypeCde)
                {
                    type = ((TypeCde)Reader[0]);
                }
                else
                {
                    type = ((TypeCde)Convert.ToInt32(Reader[0]));
                }
                return TemplateObjet.EnumDescription.ReturnDescription((Enum)type).Split(new Char[] { '=' })[0].Trim();
            }
            catch
            {
                return "";
            }
        }

        public static String PTypeRec(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            try
            {
                // Same handling as PTypeCde, for TypeMvt values.
                TypeMvt type;
                if (Reader[0] is TypeMvt)
                {
                    type = ((TypeMvt)Reader[0]);
                }
                else
                {
                    type = ((TypeMvt)Convert.ToInt32(Reader[0]));
                }
                return TemplateObjet.EnumDescription.ReturnDescription((Enum)type).Split(new Char[] { '=' })[0].Trim();
            }
            catch
            {
                return "";
            }
        }

        public static String PVendeur(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Needs at least three values: code, name and first name. Null or DBNull name and
            // first name are blanked in the caller's array before trimming.
            if (Reader == null) return "";
            if (Reader.Length < 3) return "";
            for (int i = 1; i < 3; i++)
            {
                if (Reader.Length <= i || (Reader[i] == null) || (Reader[i] == System.DBNull.Value))
                {
                    Reader[i] = "";
                }
            }
            return NomVendeur(UserParams, IDonneeTransform, Reader[0].ToString(), ((String)Reader[1]).Trim(), ((String)Reader[2]).Trim());
        }

        public static String ChampSqlVendeur(String alias)
        {
            // Three columns, in the order NomVendeur reads them: code, name, first name.
            return alias.Trim() + ".code_vendeur," + alias.Trim() + ".nom," + alias.Trim() + ".prenom";
        }

        public static String ChampSqlRevUser(String alias)
        {
            // Same three-column shape as ChampSqlVendeur, so its output can also go through
            // PVendeur.
            return alias.Trim() + ".code_user," + alias.Trim() + ".nom," + alias.Trim() + ".prenom";
        }

        public static String NomVendeur(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params String[] Champ)
        {
            String ret = "";

            // Champ is code, name, first name. Names use Style and first names use StylePrenom. A
            // TypeVendeur value not listed here gives "".
            switch ((Formats.TypeVendeur)UserParams.LocalComportement.TypeVendeur)
            {
                case Formats.TypeVendeur.Code:
                    ret = Champ[0];
                    break;
                case Formats.TypeVendeur.Code_Nom:
                    ret = Champ[0] + " " + FormatString.Style(Champ[1]);
                    break;
                case Formats.TypeVendeur.Code_Nom_Prenom:
                    ret = Champ[0] + " " + FormatString.Style(Champ[1]) + " " + FormatString.StylePrenom(Champ[2]);
                    break;
                case Formats.TypeVendeur.Code_Prenom:
                    ret = Champ[0] + " " + FormatString.StylePrenom(Champ[2]);
                    break;
                case Formats.TypeVendeur.Code_Prenom_Nom:
                    ret = Champ[0] + " " + FormatString.StylePrenom(Champ[2]) + " " + FormatString.Style(Champ[1]);
                    break;
                case Formats.TypeVendeur.Nom:
                    ret = FormatString.Style(Champ[1]);
                    break;
                case Formats.TypeVendeur.Nom_Prenom:
                    ret = FormatString.Style(Champ[1]) + " " + FormatString.StylePrenom(Champ[2]);
                    break;
                case Formats.TypeVendeur.Prenom:
                    ret = FormatString.StylePrenom(Champ[2]);
                    break;
                case Formats.TypeVendeur.Prenom_Nom:
                    ret = FormatString.StylePrenom(Champ[2]) + " " + FormatString.Style(Champ[1]);
                    break;
            }
            return ret.Trim();
        }

        public static String PTaille(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Only the second value is shown, upper-cased. The first value is ignored.
            return ((String)Reader[1]).ToUpper();
        }

        public static String PJourSemaine(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // The day name comes from LoadPack.CurrentCulture. An unknown AffJourSemaine setting
            // gives "?".
            switch ((Formats.TypeJourSemaine)UserParams.LocalComportement.AffJourSemaine)
            {
                // UltraCourt keeps only the first letter of the abbreviated day name, upper-cased.
                case Formats.TypeJourSemaine.UltraCourt: return ((DateTime)Reader[0]).ToString("ddd", LoadPack.CurrentCulture).Substring(0, 1).ToUpper();
                case Formats.TypeJourSemaine.Court: return FormatString.Style(((DateTime)Reader[0]).ToString("ddd", LoadPack.CurrentCulture));
                case Formats.TypeJourSemaine.Long: return FormatString.Style(((DateTime)Reader[0]).ToString("dddd", LoadPack.CurrentCulture));
            }
            return "?";
        }

        public static String PNomTarification(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Reader[0] must already be a boxed Tarification or its underlying type for the
            // unboxing cast. Each of A–F returns its label from the user's settings, and any other
            // value gives "".
            switch ((Tarification)Reader[0])
            {
                case Tarification.A: return UserParams.LocalComportement.TarificationA;
                case Tarification.B: return UserParams.LocalComportement.TarificationB;
                case Tarification.C: return UserParams.LocalComportement.TarificationC;
                case Tarification.D: return UserParams.LocalComportement.TarificationD;
                case Tarification.E: return UserParams.LocalComportement.TarificationE;
                case Tarification.F: return UserParams.LocalComportement.TarificationF;
            }
            return "";
        }

        public static String PSaisieMetrique(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Shows the trimmed second value. A missing or non-string value gives "".
            if (Reader == null || Reader.Length < 2) return "";
            try
            {
                return ((String)Reader[1]).Trim();
            }
            catch { return ""; }
        }

        public class CEnum<T>
        {
            public static String PEnum(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
            {
                // The value is cast to T before its description is looked up. A Reader[0] that
                // cannot be unboxed as T throws an exception out of this method.
                return TemplateObjet.EnumDescription.ReturnDescription((object)(T)Reader[0]);
            }
        }

        public static String PEnum(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Passes the value as it is, leaving type handling to EnumDescription.
            return TemplateObjet.EnumDescription.ReturnDescription(Reader[0]);
        }

        public static String PCodeBarre(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Formats only when exactly one non-null, non-DBNull value is given.
            if (Reader.Length == 1 && Reader[0] != null && Reader[0] != DBNull.Value)
                return TemplateObjet.API.Ean13.FormatEan((String)Reader[0]);
            return "";
        }

        public static String PCodeSigneDebit(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            if (Reader.Length == 1 && Reader[0] != null && Reader[0] != DBNull.Value)
            {
                // The value is split on tab characters, and the third field is passed to
                // CodeCleDebit.
                string[] sig = (Reader[0] as string).Split(new char[] { '\t' });
                if (sig.Length > 1)
                {
                    return logger.Crypte.CodeCleDebit(sig[2]);
                }
            }
            return "";
        }

        public static String PFormatNF525DocumentTicket(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Prints the low 14 bits as four digits and the upper bits as nine digits. For
            // example, 409603 gives "0003000000025". Reader[0] must be a boxed long.
            long noMvt = (long)Reader[0];            
            return string.Format("{0:0000}{1:000000000}", noMvt & 0x3FFF, noMvt >> 14);
        }

        public static string PFormatNF525DocumentGrandTotalTicket(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Concatenates the date as yyyyMMdd, two boxed Int32 values of four digits each, and
            // the low 14 bits of the packed long in Reader[3], also as four digits.
            long noMvt = (long)Reader[3]; 
            return string.Format("{0:yyyyMMdd}{1:0000}{2:0000}{3:0000}", (DateTime)Reader[0], (Int32)Reader[1], (Int32)Reader[2], noMvt & 0x3FFF);
        }

        public static String PFormatNF525DocumentGDH(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Date and time as a 14-digit yyyyMMddHHmmss string.
            return string.Format("{0:yyyyMMddHHmmss}", (DateTime)Reader[0]);
        }

        public static String PFormatNF525DocumentDate(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Date only, as an 8-digit yyyyMMdd string.
            return string.Format("{0:yyyyMMdd}", (DateTime)Reader[0]);
        }

        public static String PFormatNF525DocumentNoInterne(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            long noMvt = (long)Reader[0];
            // Zero gives "". The low part has no leading zeros here, so 409603 gives "3000000025".
            if(noMvt == 0) return "";
            return string.Format("{0:###0}{1:000000000}", noMvt & 0x3FFF, noMvt >> 14);
        }

        public static String PFormatNF525DocumentNoInterne2(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            long noMvt = (long)Reader[0];
            if (noMvt == 0) return "";
            // Same as PFormatNF525DocumentNoInterne but the low part is zero-padded to four
            // digits, so 409603 gives "0003000000025".
            return string.Format("{0:0000}{1:000000000}", noMvt & 0x3FFF, noMvt >> 14);
        }

        public static string RetourCode(long noMvtMagasin)
        {
            // The upper part is padded to eight digits here rather than nine. This gives a
            // 12-digit string, for example "000300000025" for 409603, which is passed to
            // CalculEan.
            return TemplateObjet.API.Ean13.CalculEan(string.Format("{0:0000}{1:00000000}", noMvtMagasin & 0x3FFF, noMvtMagasin >> 14));
        }

        public static string PFormatVersion(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // Reader[0] must be a boxed long holding the packed version.
            long ver = (long)Reader[0];
            return VersionExtaction(ver).ToString();
        }

        public static System.Version VersionExtaction(long ver)
        {
            return new System.Version((int)(ver >> 56) & 0xFF, (int)((ver >> 48) & 0xFF), (int)(ver >> 40) & 0xFF, (int)(ver & 0x7FFFFFFF));
        }

        public static String PCodeNF525(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            if (Reader.Length == 3 && Reader[0] != null && Reader[0] != DBNull.Value)
            {
                // Needs exactly three values: tab-separated signature text, a value shown in angle
                // brackets, and a packed version. The result is "(NF525) <code> <value> V a.b.c.d"
                // using the third tab field.
                string[] sig = (Reader[0] as string).Split(new char[] { '\t' });
                if (sig.Length > 1)
                {
                    return string.Format("(NF525) {0} <{1}> V {2}", logger.Crypte.CodeCleDebit(sig[2]), Reader[1], VersionExtaction(Convert.ToInt64(Reader[2])).ToString());
                }
            }
            return "";
        }

        public enum CptCode { MaxCpt = 999999 }

        /// <summary>
        /// Image de la colonne code modèle des listes de choix.
        /// </summary>
        public enum ModeleOrType { ModeleButMessage }

        /// <summary>
        /// Common signature of the P-prefixed formatters. A method declared with params object[]
        /// still matches it, since the delegate passes the array directly.
        /// </summary>
        public delegate String PTransform(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader);

    }
}

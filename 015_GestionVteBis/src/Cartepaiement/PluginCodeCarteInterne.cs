/*
 * Handles a numeric code typed into an article search and, when it starts with a prefix configured
 * for this plugin, looks up the matching article by model criterion and size rank. RunPlug reads
 * the search object from the plugin environment, checks the code, then scans the plugin parameters
 * for its own entry. On a match it starts a background treatment whose SQL reader builds one
 * RetourArticle. The completion handler adds that article to the search results and calls the
 * search's completion callback. EvPlugIn is raised at the end of RunPlug unless an early check
 * returned first.
 */
using DalvaFen;
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using Parametre;
using GestionBase;
using TemplateObjet;
using TemplateRecord;
using AvControl;

using BPlugins;
using FiltersPiu;
using RepMetier;
using ObnoTor;
using IOLicence;
using PlugIns.Addons.PluginComportement;
using VegaTools;
using System;
using LoadResources;
using PlugIns;
using System.Security.Cryptography;
using AvSaisie;
using API = TemplateObjet.API;
using PiuListesSyst;
using RepGestionSQL;
using RepClient;
using FiltersTools;
using RepGestionBase;
using System.Windows.Forms.Layout;

using Vega;
using AvTextBox;
using DesignProgress;
using evroBex;
using piu_GestionStock;
using LectureCodeBarres;

using static piu_GestionStock.QueVeuxTu.RetourRecherche;

namespace GestionVteBis.Cartepaiement
{
    public class PluginCodeCarteInterne : PlugIns.IPluggable
    {
        /// <summary>
        /// Set on each RunPlug call and read later by the completion lambda through this field, so
        /// a second call made before a treatment finishes changes which search object that
        /// treatment reports to.
        /// </summary>
        QueVeuxTuTA _QueVeuxTu = null;
        public event EventHandler EvPlugIn;

        public void RunPlug(PlugIns.PluginEntry Options, object Param)
        {
           
            // Param must be the behaviour environment whose Context is an object array holding the
            // search object at index 0, or these casts throw.
            PlugIns.Addons.PluginComportement.PluginComportementEnvironment environemnt = (PlugIns.Addons.PluginComportement.PluginComportementEnvironment)Param;
            _QueVeuxTu = (QueVeuxTuTA)((object[])environemnt.Context)[0];
            // With no plugin parameters nothing can match, so the method returns without raising
            // EvPlugIn.
            if (_QueVeuxTu.ParamsPlug.Count == 0)
            {
                return;
            }

            // Leading zeros are dropped before the length test, so a 13-character entry such as 0
            // followed by 12 digits is treated as its 12 digits.
            string code = _QueVeuxTu.ChampRecherche.TrimStart(new char[] { '0' });
            QueVeuxTu.TAction action = _QueVeuxTu.Action;

            // && binds tighter than ||, so the action test is a single term: the method returns
            // unless the action is A_PARTIR_RECHERCHE_LOCALE or 0, in addition to the length,
            // digit and key checks.
            if (code.Length != 12 || !API.FormatString.IsNumeric(code) || !API.Ean13.VerificationKey(code)  || action != QueVeuxTu.TAction.A_PARTIR_RECHERCHE_LOCALE && action != 0 )
            {
                return;
            }
            foreach (QueVeuxTu.ParamPlugRecherche _paramPluginRecherche in _QueVeuxTu.ParamsPlug)
            {
                // Only parameter entries whose TypeName equals this class name are considered;
                // their Params must be a RechercheCode.
                if (_paramPluginRecherche.TypeName == this.GetType().Name)
                {
                    RechercheCode rc = (RechercheCode)_paramPluginRecherche.Params;
                    if (code.Substring(0, rc.RCode.Length) == rc.RCode)
                    {

                        // The two digits after the prefix give the size rank plus one: with RCode
                        // "29" and code "290312345678", Substring(2, 2) is "03", 3 + 1 gives ordre
                        // "4", matched against lt.ordre.
                        String ordre = (Convert.ToInt32(code.Substring(rc.RCode.Length, 2)) + 1).ToString();
                        Traitment traitement = new Traitment();
                        // Shared by the reader callback and the completion handler; it stays null
                        // when the query returns no row.
                        QueVeuxTu.RetourArticle ra = null;
                        traitement.TraitmentProc += (Source, Stats) =>
                        {
                            // The first two selected columns are constants that become
                            // TypeInformation 0 and Action A_PARTIR_RECHERCHE; the last is the
                            // smallest type 0 code with the same criterion and size.
                            SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, String.Format("SELECT '{0}','{3}', cc.no_critmod, cc.no_libtaille, c.code, m.code_modele, m.libelle,n1.libelle, n2.libelle, n3.libelle, n4.libelle,m.libelle , cm.libelle, lt.libelle, m.no_modele, c.type, (SELECT MIN(c1.code) FROM code As c1 LEFT JOIN critcode AS cc1 ON(c1.no_code = cc1.no_code) WHERE c1.type = 0 AND cc1.no_critmod = cc.no_critmod AND cc1.no_libtaille = cc.no_libtaille) FROM critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code) LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = cm.no_niveau1) LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = cm.no_niveau2) LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = cm.no_niveau3) LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = cm.no_niveau4) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) WHERE cc.no_critmod = '{1}' AND ({2}) AND lt.ordre = '{4}'", 0, rc.No_CritMod, DalvaFen.ConditionCode.RetourWhereArticle("c"), (int)QueVeuxTu.TAction.A_PARTIR_RECHERCHE, ordre));
                            reader.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
                            {
                                // The return inside the loop means only the first row is turned
                                // into an article.
                                while (SqlDataResult.DataReader.Read())
                                {
                                    Reader.CancelCheck();
                                    ra = new QueVeuxTu.RetourArticle();
                                    ra.TypeInformation = (QueVeuxTu.TypeInformation)SqlDataResult.DataReader.GetInt32(0);
                                    ra.Action = (QueVeuxTu.TAction)SqlDataResult.DataReader.GetInt32(1);

                                    ra.No_CritMod = SqlDataResult.DataReader.GetInt64(2);
                                    ra.No_LibTaille = SqlDataResult.DataReader.GetInt64(3);
                                    ra.Code = SqlDataResult.DataReader.GetString(4);
                                    ra.Code_Modele = SqlDataResult.DataReader.GetString(5);
                                    ra.LibelleModele = SqlDataResult.DataReader.GetString(6);
                                    ra.Niveau1 = SqlDataResult.DataReader.GetString(7);
                                    ra.Niveau2 = SqlDataResult.DataReader.GetString(8);
                                    ra.Niveau3 = SqlDataResult.DataReader.GetString(9);
                                    ra.Niveau4 = SqlDataResult.DataReader.GetString(10);
                                    // Column 11, a repeat of m.libelle, is not read.
                                    ra.LibelleCrit = SqlDataResult.DataReader.GetString(12);
                                    ra.LibelleTaille = SqlDataResult.DataReader.GetString(13);
                                    ra.No_Modele = SqlDataResult.DataReader.GetString(14);
                                    ra.TypeCode = (TTypeDeCode)SqlDataResult.DataReader.GetInt32(15);
                                    ra.CodeEan = SqlDataResult.DataReader.GetString(16);
                                    // For principal or EAN13 code types the displayed code becomes
                                    // the smallest type 0 code from the last column.
                                    if (ra.TypeCode == TTypeDeCode.PRINCIPAL || ra.TypeCode == TTypeDeCode.EAN13)
                                    {
                                        ra.Code = ra.CodeEan;
                                    }
                                    // The tag keeps the full scanned code and the card parameter
                                    // number alongside the criterion.
                                    RechercheCode rcResult = new RechercheCode();
                                    rcResult.No_CritMod = ra.No_CritMod.Value;
                                    rcResult.RCode = code;
                                    rcResult.No_CP_Param = rc.No_CP_Param;
                                    ra.Tag = rcResult;
                                    return;
                                }
                            };
                            reader.Execute(Source, new object[] { });
                        };
                        traitement.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                        {
                            // A failed treatment or an empty result adds nothing and leaves the
                            // search callback uncalled.
                            if (Error == null && ra != null)
                            {
                                _QueVeuxTu.Informations.Add((QueVeuxTu.RetourRecherche)ra);
                                if (_QueVeuxTu.TraitmentCompleteEventHandler != null)
                                {
                                    bool eh = false;
                                    // The callback receives this treatment with a null error, and
                                    // its handled flag is ignored.
                                    _QueVeuxTu.TraitmentCompleteEventHandler(traitement, null, ref eh);
                                }
                            }
                        };
                        traitement.BeginExecute(_QueVeuxTu.Form, new object[] { rc.No_CritMod, code, ordre });

                        // The environment is told to wait for the treatment, and break stops after
                        // the first entry whose prefix matches.
                        environemnt.NoReturns = "Attendre"; 
                        break;
                    }
                }
            }
            // Raised whether or not an entry matched, but never after the early returns above.
            if (EvPlugIn != null)
            {
                EvPlugIn(this, EventArgs.Empty);
            }

        }

    }
}

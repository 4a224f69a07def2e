/*
 * Barcode-reading plugin for 10-digit numeric codes scanned during a loyalty profile read or a
 * search. It first scans the shared list of customer card types under a lock. A card type
 * qualifies if it has non-default encoding, its trimmed FormatCode is a prefix of the code, and
 * its store list contains the current store; the first one found gives strCode. If none qualifies,
 * it opens the customer record window browsing on the code and sets NoReturns to "Attendre". When
 * that window reports a validated record, Window_ApresParentReactive adds the member to the
 * request and calls its completion handler. EvPlugIn is raised at the end of every RunPlug call.
 */
using System;
using System.Windows.Forms;
using TemplateObjet.API;
using TemplateObjet;

namespace Ventes
{
    public class PluginCodeClientEsprit : PlugIns.IPluggable
    {
        public void RunPlug(PlugIns.PluginEntry Options, object Param)
        {
            // Param is expected to be a plugin environment whose Context is an object array with
            // the request at index 0.
            PlugIns.Addons.PluginComportement.PluginComportementEnvironment PluginEnv = (PlugIns.Addons.PluginComportement.PluginComportementEnvironment)Param;

            _QueVeuxTu = (LectureCodeBarres.QueVeuxTuTA)((object[])PluginEnv.Context)[0];
            string codeBarreSaisie = _QueVeuxTu.ChampRecherche;
            piu_GestionStock.QueVeuxTu.TAction action = _QueVeuxTu.Action;
            string strCode = "";

            // Si code à lire est numérique sur 10 caractères
            if(codeBarreSaisie.Length == 10 && FormatString.IsNumeric(codeBarreSaisie))
            {
                // Si lecture de code barre profil de fidélité pour rechercher client
                if (action == piu_GestionStock.QueVeuxTu.TAction.taProfilFidelite || action == piu_GestionStock.QueVeuxTu.TAction.taRecherche)
                {
                    // The collection is iterated while holding its own lock, so other code locking
                    // the same object waits.
                    lock (evroBex.MetierJourneeVente.MetierTypeCarteClients)
                    {
                        foreach (torbeZo.MetierTypeCarteClient TypeCarte in evroBex.MetierJourneeVente.MetierTypeCarteClients)
                        {
                            torbeZo.TOptionCarte OptionCarte = TypeCarte.GetOptionCarte();   // OptionCarte sert à comparer le code barre attendu de la carte de fidélité
                            // Card types using default encoding have no prefix to compare and are
                            // skipped.
                            if (!OptionCarte.EncodageDefaut)
                            {
                                // The trimmed prefix is written back onto the option object.
                                OptionCarte.FormatCode = OptionCarte.FormatCode.Trim();
                                // Compares the prefix with the start of the scanned code. For
                                // example, FormatCode "12" matches "1234567890".
                                if (OptionCarte.FormatCode == codeBarreSaisie.Substring(0, OptionCarte.FormatCode.Length))     // Si on a trouvé le préfixe attendu
                                {
                                    bool isMatch = false;
                                    // Store numbers are compared as text with the request's
                                    // No_Magasin.
                                    foreach (long Code in TypeCarte.GetMagasins())                                            // Parcours le multi-select des magasin associé à la carte de fidélité
                                    {
                                        if (Code.ToString() == _QueVeuxTu.No_Magasin)
                                        {
                                            isMatch = true;
                                            break;
                                        }
                                    }

                                    if (isMatch)
                                    {
                                        strCode = TypeCarte.GetTypeCarteNoTypeCarte().ToString();

                                        // The first qualifying card type wins and ends the scan.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Si code à lire est numérique sur 10 caractères et n'a pas été trouvé dans OptionCarte ou GetMagasins
            if (strCode == "" && codeBarreSaisie.Length == 10 && FormatString.IsNumeric(codeBarreSaisie))
            {
                // Si lecture de code barre profil de fidélité
                if (action == piu_GestionStock.QueVeuxTu.TAction.taProfilFidelite || action == piu_GestionStock.QueVeuxTu.TAction.taRecherche)
                {
                    // The record window belongs to the request's form. The chosen customer is read
                    // back in ApresParentReactive, so that handler is attached here.
                    Clients.ClientsModif F = new Clients.ClientsModif();
                    ObnoTor.VForm AF = (ObnoTor.VForm)F.CreateRecordWindow(_QueVeuxTu.Form);
                    AF.Owner = _QueVeuxTu.Form;
                    AF.ApresParentReactive += new EventHandler(Window_ApresParentReactive);

                    // The browse context pairs "0" with the scanned code.
                    F.SetBrowseContext(new object[] { "0", codeBarreSaisie });
                    F.LoadData("");
                    // On this path the customer arrives later through Window_ApresParentReactive,
                    // not when RunPlug returns.
                    PluginEnv.NoReturns = "Attendre";
                }
            }

            // Raised whether or not a card type matched or a window was opened.
            if (EvPlugIn != null)
                EvPlugIn(this, new EventArgs());
        }

        void Window_ApresParentReactive(object sender, EventArgs e)
        {
            Listes.IBrowseRecordFormTemplate I = ((Listes.IBrowseRecordFormTemplateContainer)sender).GetContain();

            // If the window closes without a validated record, nothing is added and the completion
            // handler is not called.
            if (I.GetIfRecordValidated())
            {
                piu_GestionStock.QueVeuxTu.RetourClient Retour = new piu_GestionStock.QueVeuxTu.RetourClient();
                Retour.TypeInformation = piu_GestionStock.QueVeuxTu.TypeInformation.tiMembre;
                // The window's active reference is read as the member number.
                Retour.No_Membre = Convert.ToInt64(I.GetActiveReference());
                _QueVeuxTu.Informations.Add(Retour);

                if (_QueVeuxTu.TraitmentCompleteEventHandler != null)
                {
                    DesignProgress.Traitment T = new DesignProgress.Traitment();
                    T.ContextReturnData = _QueVeuxTu;

                    bool Ass = false;

                    // Ass is passed by reference, and its value after the call is not used here.
                    _QueVeuxTu.TraitmentCompleteEventHandler(T, null, ref Ass);
                }
            }
        }

        /// <summary>
        /// Shared by RunPlug and the window handler; each RunPlug call replaces it.
        /// </summary>
        LectureCodeBarres.QueVeuxTuTA _QueVeuxTu;
        public event EventHandler EvPlugIn;
    }
}

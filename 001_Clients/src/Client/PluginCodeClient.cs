/*
 * Checks a scanned search string and, when it looks like a client card code, opens a client record
 * window to choose or modify that client. RunPlug strips leading zeros, then requires 12 or 13
 * digits that start with the configured client type code and pass the EAN-13 key check. When the
 * window closes with a validated record, CreationClientFicheSortit adds the member number to the
 * shared request and calls its completion handler.
 */
using System;
using LectureCodeBarres;
using piu_GestionStock;
using DesignProgress;
using Listes;
using System.Windows.Forms;
using ObnoTor;
using TemplateObjet.API;
using TemplateRecord;
using PlugIns;

namespace Client
{
    public class PluginCodeClient : IPluggable
    {
        private QueVeuxTuTA _QueVeuxTu;

        public event EventHandler EvPlugIn;

        public void RunPlug(PluginEntry Options, object Param)
        {
            PlugIns.Addons.PluginComportement.PluginComportementEnvironment EnvPluC = (PlugIns.Addons.PluginComportement.PluginComportementEnvironment)Param;
            // The plugin context is an object array whose first element is the request being
            // served.
            _QueVeuxTu = (QueVeuxTuTA)(((object[])EnvPluC.Context)[0]);
            // Stripping zeros shortens padded input: "0123456789012" (13 chars) becomes 12 chars
            // and still qualifies.
            String InfoLu = ((QueVeuxTu)_QueVeuxTu).ChampRecherche.TrimStart('0');
            QueVeuxTu.TAction Spec = ((QueVeuxTu)_QueVeuxTu).Action;

            // The length test comes first, so Substring only runs on strings of 12 or 13
            // characters.
            if (InfoLu.Length >= 12 && InfoLu.Length <= 13 && InfoLu.Substring(0, Parametre.CurrentUser.Params.LocalComportement.OptionClient.TypeCode.Length) == Parametre.CurrentUser.Params.LocalComportement.OptionClient.TypeCode && FormatString.IsNumeric(InfoLu) &&
               Ean13.VerificationKey(InfoLu))
            {
                if (Spec == QueVeuxTu.TAction.ChoisieClient || Spec == QueVeuxTu.TAction.ModifieClient)
                {
                    Clients.ClientsModif clientsModif = new Clients.ClientsModif();
                    ObnoTor.VForm vform = clientsModif.CreateRecordWindow(_QueVeuxTu.Form);
                    vform.Owner = _QueVeuxTu.Form;
                    vform.ApresParentReactive += new EventHandler(CreationClientFicheSortit);

                    // The scanned code is passed to the client window as its browse context, after
                    // "0".
                    clientsModif.SetBrowseContext(new object[] { "0", InfoLu });
                    clientsModif.LoadData("", false, "");
                    EnvPluC.NoReturns = "Attendre";
                }
            }

            // Raised on every run, whether or not the code matched.
            if (EvPlugIn != null) EvPlugIn(this, EventArgs.Empty);
        }

        private void CreationClientFicheSortit(object sender, EventArgs e)
        {
            Listes.IBrowseRecordFormTemplate ibrowseformtemp = ((Listes.IBrowseRecordFormTemplateContainer)sender).GetContain();

            if (ibrowseformtemp.GetIfRecordValidated())
            {
                QueVeuxTu.RetourClient retour = new QueVeuxTu.RetourClient();
                retour.TypeInformation = QueVeuxTu.TypeInformation.Membre;
                // The validated record's active reference becomes the returned member number.
                retour.No_Membre = Convert.ToInt64(ibrowseformtemp.GetActiveReference());

                _QueVeuxTu.Informations.Add(retour);

                if (_QueVeuxTu.TraitmentCompleteEventHandler != null)
                {
                    bool bZapData = false;
                    Traitment traitment = new Traitment();
                    traitment.ContextReturnData = _QueVeuxTu;
                    _QueVeuxTu.TraitmentCompleteEventHandler(traitment, null, ref bZapData);
                }
            }
        }
    }
}

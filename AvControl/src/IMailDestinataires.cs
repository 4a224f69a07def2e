using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;
using VegaControl;

namespace AvControl
{
    /// <summary>
    /// Les destinataires d'un message interne : des utilisateurs (profils de la base) séparés par « ; »,
    /// chacun sous la forme « imsg://nom » que reconnaît la messagerie interne. Le bouton propose les profils de la base, lus à son clic, ou ceux que retient Init.
    /// </summary>
    public class IMailDestinataires : UserControl
    {
        private readonly VTextBox _Liste = new VTextBox();
        private readonly VButton _Ajouter = new VButton();
        private readonly ContextMenuStrip _Profils = new ContextMenuStrip();
        private bool _Init;

        public IMailDestinataires()
        {
            _Liste.Dock = DockStyle.Fill;
            _Ajouter.Dock = DockStyle.Right;
            _Ajouter.Width = 28;
            _Ajouter.Text = "...";
            _Ajouter.Click += (s, e) =>
            {
                if (!_Init)
                    Proposer(LireProfils(new ProgressTraitment(), "", null), null);
                _Profils.Show(_Ajouter, 0, _Ajouter.Height);
            };
            Controls.Add(_Liste);
            Controls.Add(_Ajouter);
        }

        public string GetDestinatairesList()
        {
            return string.Join(";", Destinataires());
        }

        public void SetDestinatairesList(string Destinataires)
        {
            _Liste.Text = Destinataires ?? "";
        }

        private List<string> Destinataires()
        {
            List<string> res = new List<string>();
            foreach (string d in _Liste.Text.Split(';'))
                if (d.Trim() != "" && !res.Contains(d.Trim()))
                    res.Add(d.Trim());
            return res;
        }

        private void Ajouter(string Nom)
        {
            Nom = "imsg://" + Nom;
            List<string> res = Destinataires();
            if (!res.Contains(Nom))
                res.Add(Nom);
            _Liste.Text = string.Join(";", res);
        }

        /// <summary>Ajoute l'utilisateur du profil de ce numéro.</summary>
        public void AddDestinataireWithNo(string No_Profil)
        {
            long no;
            if (!long.TryParse(No_Profil, out no))
                return;
            foreach (KeyValuePair<long, string> p in LireProfils(new ProgressTraitment(), "WHERE no_profil = @no", no))
                Ajouter(p.Value);
        }

        /// <summary>
        /// Lit en tâche de fond les profils proposés : ceux des numéros NoProfils (tous si null), du magasin
        /// courant seulement si MagasinCourant.
        /// </summary>
        public void Init(Form Owner, string[] NoProfils, bool MagasinCourant)
        {
            _Init = true;
            List<KeyValuePair<long, string>> profils = null;
            string magasin = MagasinCourant ? SGBDM.Replicateur?.CurrentToken?.NoMagasin : null;
            new Traitment(LoadPack.Translate("Lecture des utilisateurs"))
                .OnDo((Source, Stats) => profils = magasin == null ? LireProfils(Source, "", null)
                    : LireProfils(Source, "WHERE no_magasin = @no", Convert.ToInt64(magasin)))
                .OnNoError(Source => Proposer(profils, NoProfils))
                .BeginExecute(Owner ?? (Control)this);
        }

        private void Proposer(List<KeyValuePair<long, string>> Profils, string[] NoProfils)
        {
            _Profils.Items.Clear();
            foreach (KeyValuePair<long, string> p in Profils)
                if (NoProfils == null || Array.IndexOf(NoProfils, p.Key.ToString()) >= 0)
                {
                    string nom = p.Value;
                    _Profils.Items.Add(nom, null, (s, e) => Ajouter(nom));
                }
        }

        private static List<KeyValuePair<long, string>> LireProfils(ProgressTraitment Traitment, string Where, object No)
        {
            List<KeyValuePair<long, string>> res = new List<KeyValuePair<long, string>>();
            SQLQuery q = new SQLQuery(0, "SELECT no_profil, utilisateur FROM profil " + Where + " ORDER BY utilisateur");
            if (No != null)
                q.Parameters.Add(new KeyValuePair<string, object>("no", No));
            new SQLDirectReader(SGBDM.ListeConnexions, q).OnData((rd, d) =>
            {
                while (d.DataReader.Read())
                    res.Add(new KeyValuePair<long, string>(Convert.ToInt64(d.DataReader.GetValue(0)), Convert.ToString(d.DataReader.GetValue(1)).Trim().ToLower()));
            }).Execute(Traitment);
            return res;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DesignProgress;
using Filters;
using InfosReaders;
using LienSGBDM;
using LoadResources;
using ObnoTor;

namespace AvControl
{
    /// <summary>
    /// Choix de plusieurs magasins, cochés dans la liste des magasins de la base (lus avec le filtre
    /// LiaisonFiltre). La liste se lit en tâche de fond à l'affichage ou par GeneListe, puis BrowseGenerated ;
    /// un choix lu avant tout affichage la lit sur place.
    /// Un choix donné avant la lecture s'applique à la liste lue.
    /// </summary>
    public class AvMultiMag : UserControl
    {
        private readonly CheckedListBox _Liste = new CheckedListBox();
        private bool _Generee;
        private bool _Generation;
        private List<string> _ChoixEnAttente;

        public event EventHandler BrowseGenerated;

        public AvMultiMag()
        {
            _Liste.Dock = DockStyle.Fill;
            _Liste.CheckOnClick = true;
            _Liste.IntegralHeight = false;
            Controls.Add(_Liste);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterComponent LiaisonFiltre { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Parametre.Params.DesignMode && !_Generee && !_Generation)
                GeneListe();
        }

        public void GeneListe()
        {
            GeneListe(false);
        }

        /// <summary>Attendre : lit dans le thread appelant (choix demandé avant tout affichage).</summary>
        private void GeneListe(bool Attendre)
        {
            _Generation = true;
            InfosMagasins magasins = null;
            Traitment lecture = new Traitment(LoadPack.Translate("Lecture des magasins"))
                .OnDo((Source, Stats) => magasins = InfosMagasin.CreateFromBase(Source, SGBDM.ListeConnexions, LiaisonFiltre))
                .OnEnd((Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    _Generation = false;
                    if (Error != null)
                        return;
                    _Liste.Items.Clear();
                    foreach (InfosMagasin m in magasins)
                        _Liste.Items.Add(m, false);
                    _Generee = true;
                    if (_ChoixEnAttente != null)
                        Cocher(_ChoixEnAttente);
                    _ChoixEnAttente = null;
                    BrowseGenerated?.Invoke(this, EventArgs.Empty);
                });
            if (Attendre)
                lecture.Execute();
            else
                lecture.BeginExecute(this);
        }

        /// <summary>Coche les magasins de ces numéros (et eux seuls).</summary>
        public void IncludeListMags(List<string> NoMagasins)
        {
            List<string> choix = new List<string>(NoMagasins ?? new List<string>());
            if (_Generee)
                Cocher(choix);
            else
                _ChoixEnAttente = choix;
        }

        public void SelectTousMagasin()
        {
            if (!_Generee)
            {
                _ChoixEnAttente = null;
                BrowseGenerated += ToutCocher;
                return;
            }
            for (int i = 0; i < _Liste.Items.Count; i++)
                _Liste.SetItemChecked(i, true);
        }

        private void ToutCocher(object sender, EventArgs e)
        {
            BrowseGenerated -= ToutCocher;
            SelectTousMagasin();
        }

        private void Cocher(List<string> NoMagasins)
        {
            for (int i = 0; i < _Liste.Items.Count; i++)
                _Liste.SetItemChecked(i, NoMagasins.Contains(((InfosMagasin)_Liste.Items[i]).NoMagasin));
        }

        /// <summary>Numéros des magasins cochés.</summary>
        public List<string> GetListMags()
        {
            if (!_Generee && _ChoixEnAttente != null)
                return new List<string>(_ChoixEnAttente);
            if (!_Generee && !_Generation && !Parametre.Params.DesignMode)
                GeneListe(true);
            List<string> res = new List<string>();
            foreach (InfosMagasin m in _Liste.CheckedItems)
                res.Add(m.NoMagasin);
            return res;
        }

        public List<long> GetNoMagains()
        {
            return GetListMags().ConvertAll(Convert.ToInt64);
        }

        /// <summary>Vrai (erreur) si aucun magasin n'est coché ; Afficher la signale sur la liste.</summary>
        public bool ControlSaisie(bool Afficher)
        {
            if (GetListMags().Count > 0)
                return false;
            if (Afficher)
                new VCtrlHotSpot(this, LoadPack.Translate("Magasins"), LoadPack.Translate("Cochez au moins un magasin"), AvForm.HotSpot.VCtrlHotSpotMode.PopAndGo);
            return true;
        }
    }
}

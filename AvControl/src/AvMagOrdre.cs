/*
 * This is a sortable checked list of stores whose wanted order can be set before the stores are
 * read. ListeMagasin keeps the wanted order in _Attente. GeneListe reads the stores, loads them
 * unchecked, marks the list as generated and calls Appliquer. Appliquer reorders and checks the
 * stores from _Attente through ControlList.Order. After that, ListeMagasin reads and writes the
 * live list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DesignProgress;
using InfosReaders;
using LienSGBDM;
using LoadResources;

namespace AvControl
{
    /// <summary>
    /// Les magasins de la base dans un ordre choisi, chacun coché ou non (ordre des transferts...). GeneListe
    /// lit les magasins : ceux de ListeMagasin d'abord, dans leur ordre, puis les autres, décochés.
    /// </summary>
    public class AvMagOrdre : ControlList
    {
        public class DonneeMag
        {
            // Written and read back in the settings (XmlSerializer): a field that can be set, a constructor without arguments.
            public int Code_Magasin;
            public bool Check;

            public DonneeMag() { }

            public DonneeMag(int Code_Magasin, bool Check)
            {
                this.Code_Magasin = Code_Magasin;
                this.Check = Check;
            }
        }

        /// <summary>
        /// The wanted order; it is kept after loading, so a later set or reload can apply it again.
        /// </summary>
        private List<DonneeMag> _Attente = new List<DonneeMag>();
        /// <summary>
        /// False until GeneListe has loaded the stores; it decides whether ListeMagasin uses
        /// _Attente or the list itself.
        /// </summary>
        private bool _Generee;

        public AvMagOrdre()
        {
            Title = LoadPack.Translate("Magasins");
            ActiveSorting();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DonneeMag> ListeMagasin
        {
            get
            {
                // Before loading, a copy of what was set is returned, so a set followed by a get
                // gives the same entries.
                if (!_Generee)
                    return new List<DonneeMag>(_Attente);
                List<DonneeMag> res = new List<DonneeMag>();
                foreach (KeyValuePair<object, bool> kv in Order)
                    res.Add(new DonneeMag(Convert.ToInt32(((InfosMagasin)kv.Key).NoMagasin), kv.Value));
                return res;
            }
            set
            {
                // Null is taken as an empty list; with an empty list Appliquer leaves every store
                // unchecked, in the order they were read.
                _Attente = new List<DonneeMag>(value ?? new List<DonneeMag>());
                if (_Generee)
                    Appliquer();
            }
        }

        public void GeneListe()
        {
            InfosMagasins magasins = null;
            new Traitment(LoadPack.Translate("Lecture des magasins"))
                .OnDo((Source, Stats) => magasins = InfosMagasin.CreateFromBase(Source, SGBDM.ListeConnexions))
                .OnNoError(Source =>
                {
                    List<InfosMagasin> liste = new List<InfosMagasin>(magasins);
                    SetDatas(liste.ToArray());
                    // _Generee is set before Appliquer, so any later set of ListeMagasin applies
                    // at once.
                    _Generee = true;
                    Appliquer();
                })
                .BeginExecute(this);
        }

        private void Appliquer()
        {
            List<KeyValuePair<object, bool>> ordre = new List<KeyValuePair<object, bool>>();
            // Each wanted code is matched against the store number as text, and codes with no
            // store are dropped. ControlList.Order then appends unmatched stores unchecked. With
            // stores 1, 2, 3 and _Attente holding (3, checked) and (1, unchecked), the list
            // becomes 3 checked, then 1 and 2 unchecked.
            foreach (DonneeMag d in _Attente)
                foreach (KeyValuePair<object, bool> kv in Order)
                    if (((InfosMagasin)kv.Key).NoMagasin == d.Code_Magasin.ToString())
                        ordre.Add(new KeyValuePair<object, bool>(kv.Key, d.Check));
            Order = ordre;
        }
    }
}

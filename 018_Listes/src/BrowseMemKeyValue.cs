/*
 * Shows a list of string/object pairs as two-cell rows: the fill handler replaces each row's cells
 * with the key and the value. Quarantine is switched off, and Dispose releases the component
 * container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Listes
{
    /// <summary>
    /// Browse de couples clé / valeur en mémoire
    /// </summary>
    public class BrowseMemKeyValue : BrowseMem<Tuple<string, object>>
    {
        IContainer components;

        public BrowseMemKeyValue()
        {
            InitializeComponent();
            Quarantaine = false;
            AppelLigneParLigne += new TAppelLigneParLigne(BrowseMemKeyValue_AppelLigneParLigne);
        }

        void BrowseMemKeyValue_AppelLigneParLigne(List<Tuple<string, object>> Liste, Tuple<string, object> DonneeDansListe, BListViewItem Ligne)
        {
            // The new array holds exactly two cells and replaces the wider array the base class
            // built.
            Ligne.data = new BListViewModule[] { new BListViewModule((object)DonneeDansListe.Item1), new BListViewModule(DonneeDansListe.Item2) };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            components = new Container();
        }
    }
}

/*
 * Lets the user edit a list of ColonneTri entries. The first cell shows the entry's sort state as
 * a Wingdings glyph, and the second shows its name with a checkbox bound to Visible. Clicking the
 * first cell cycles the sort state of entries that allow it, and ticking a checkbox writes Visible
 * back. Entries flagged NonVisible get no row, and every change raises EvModification.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using utilitaires;
using Parametre;
using static Listes.BrowseEventColChecked;
using static Listes.BListView.myReverserClass;
using VegaControl.Block;


namespace Listes
{
    public class BrowseTri : BrowseMem<ColonneTri>
    {
        public event EventHandler EvModification;
        BStyle style1 = new BStyle();
        BStyle style2 = new BStyle();
        public BrowseTri()
        {
            SmallImageList = ListeAvecBouton.EnteteList;
            style1 = new BStyle();
            StyleCase.Add(style1);

             
            AppelLigneParLigne += new TAppelLigneParLigne(delegate (List<ColonneTri> Liste, ColonneTri DonneeDansListe, BListViewItem Ligne)
            {
                // ImageIndex -1 shows no glyph and uses Apparence 0. Values 0 and 1 each pick a
                // glyph and use Apparence 2.
                Ligne.data[0].Text = DonneeDansListe.ImageIndex == -1 ? "" : (DonneeDansListe.ImageIndex == 0 ? "ê" : "é");
                Ligne.data[0].Apparence = DonneeDansListe.ImageIndex == -1 ? 0 : 2;
                Ligne.data[1].Text = DonneeDansListe.Nom;
                Ligne.data[1].Check =(DonneeDansListe.Visible?CheckState.Checked: CheckState.Unchecked);
                // Stores the entry in the hidden cell, where the click and checkbox handlers read
                // it back.
                Ligne.data[Columns.Count].donnee = DonneeDansListe;
            });
             
            Click += new EventHandler(delegate (object sender,EventArgs e)
            {
                // Only clicks on column 0 of a pre-selected row are handled.
                if (base.PreColSelect == 0 && base.PreSelectedItem != null)
                {
                    ColonneTri Colonnetri = (ColonneTri)PreSelectedItem.data[Columns.Count].donnee;
                    if (Colonnetri.AutoTrie)
                    {
                        // Cycles -1, 0, 1 and back to -1. Entries with AutoTrie false do not
                        // react.
                        Colonnetri.ImageIndex++;
                        if (Colonnetri.ImageIndex > 1)
                            Colonnetri.ImageIndex = -1;

                        PreSelectedItem.data[0].Apparence = Colonnetri.ImageIndex == -1 ? 0 : 2;
                        PreSelectedItem.data[0].Text = Colonnetri.ImageIndex == -1 ? "" : (Colonnetri.ImageIndex == 0 ? "ê" : "é");
                        Invalidate();
                        if (EvModification != null)
                            EvModification(this, EventArgs.Empty);
                    }
                }
            });

            EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(delegate (object sender, EventArgsCheckBox e)
            {
                foreach(BListViewItem Ligne in e.Items)
                { 
                    ((ColonneTri)Ligne.data[Columns.Count].donnee).Visible =(Ligne.data[1].Check== CheckState.Checked);
                }
                if (EvModification != null)
                    EvModification(this, EventArgs.Empty);
            });

            ControleLigneParLigne += new TControleLigneParLigne(delegate (List<ColonneTri> Liste, ColonneTri DonneeDansListe,ref bool AfficherLigne)
            {
                AfficherLigne = !DonneeDansListe.NonVisible;
            });
        }

        public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
            Font = CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
            // style1 uses Wingdings at the theme window font size so the first-cell glyphs render
            // in that font.
            style1.Font = new Font("Wingdings", CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size,FontStyle.Regular);
            style1.FixFont = true;
            style1.EcritureStyleDefaut = false;
            style1.ForeColor = Color.Snow;
            style1.TextAlign = ContentAlignment.MiddleCenter;
        }
        
    }
}

/*
 * Editable single-column grid listing CodeCarte bar codes. Each row shows an entry's Code and
 * keeps the entry itself in a hidden slot past the column, and an edit writes the typed text back
 * into that entry.
 */
using Listes;
using static torbeZo.MetierCarteClient;
using DalvaFen;
using System.Collections.Generic;

namespace Clients
{
    class BrowseCode : BrowseMem<CodeCarte>
    {
        private BColumnHeader bColumnHeader1;

        public BrowseCode()
        {
            // Enables in-place editing; unlike the points grid no input control is added, and the
            // column has no TypeSaisie.
            SaisieBox = true;
            
            bColumnHeader1 = new BColumnHeader();
            Columns.AddRange(new BColumnHeader[] {bColumnHeader1});
            bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            bColumnHeader1.FormatChamp = ColumnCasing.TypeTexte;
            bColumnHeader1.IconPackImg = null;
            bColumnHeader1.ListView = this;
            bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bColumnHeader1.Text = "Codes barres";
            bColumnHeader1.Width = 243;
            bColumnHeader1.ColonneEdit = true;

            AppelLigneParLigne += new TAppelLigneParLigne(delegate(List<CodeCarte> Liste, CodeCarte DonneeDansListe, BListViewItem Ligne)
            {
                Ligne.data[0].donnee = DonneeDansListe.Code;
                // Columns.Count is 1 here, so the entry sits in data[1], the slot the edit handler
                // reads.
                Ligne.data[Columns.Count].donnee = DonneeDansListe;
			});

            base.ValideChampSaisie += new PEdit(delegate(object sender, EventArgsEdit e)
            {
                // No column check is made because the grid has only one column.
                CodeCarte ct = (CodeCarte)(Items[e.Ligne].data[Columns.Count].donnee);
                // The cast expects the input control to deliver a string; a non-null value of
                // another type throws.
                ct.Code=(string)e.ControlSaisie.Donnee;
            });
        }

     }
}

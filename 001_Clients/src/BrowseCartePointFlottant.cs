/*
 * Editable in-memory grid of CartePointFlottant entries showing when points were obtained, how
 * many, and how many were consumed. The constructor builds three columns. A row callback copies
 * each entry into a row's cells and stores the entry itself in a slot past the last column. An
 * edit handler reads that slot to write validated input back into the entry. Only the date and
 * point columns take input; the consumed column is display only.
 */
using Listes;
using static torbeZo.MetierCarteClient;
using DalvaFen;
using System;
using System.Collections.Generic;
using AvTextBox;

namespace Clients
{
    class BrowseCartePointFlottant : BrowseMem<CartePointFlottant>
    {
        private BColumnHeader bDateCreation;
        private BColumnHeader bPoint;
        private BColumnHeader bPointConso;

        public BrowseCartePointFlottant()
        {
            // Turns on in-place editing; a date control and a numeric control with argument 0 are
            // added next, and the date and point columns below use TypeSaisie 1 and 2, matching
            // that order of addition.
            SaisieBox = true;
            ControlSaisies.Add(new AvRControlDate());
            ControlSaisies.Add(new AvRControlNumerique(0));

            bDateCreation = new BColumnHeader();
        	bPoint = new BColumnHeader();
        	bPointConso = new BColumnHeader();
        	// The order in this array fixes column indices 0, 1 and 2, which both the row callback
        	// and the edit handler rely on.
        	Columns.AddRange(new BColumnHeader[] {bDateCreation, bPoint, bPointConso});
        	bDateCreation.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bDateCreation.ColForeColor = System.Drawing.Color.Black;
            bDateCreation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bDateCreation.ForeColor = System.Drawing.SystemColors.ControlText;
            bDateCreation.FormatChamp = ColumnCasing.TypeDate;
            bDateCreation.IconPackImg = null;
            bDateCreation.ListView = this;
            bDateCreation.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bDateCreation.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bDateCreation.Text = "Date d'obtention";
            bDateCreation.Width = 150;
            bDateCreation.ImageIndex = 0;
            bDateCreation.TypeSaisie = 1;
            bDateCreation.ColonneEdit = true;

            bPoint.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bPoint.ColForeColor = System.Drawing.Color.Black;
            bPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bPoint.ForeColor = System.Drawing.SystemColors.ControlText;
            bPoint.FormatChamp = ColumnCasing.TypeChiffre2;
            bPoint.IconPackImg = null;
            bPoint.ListView = this;
            bPoint.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bPoint.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bPoint.Text = "Nb Points";
            bPoint.Width = 100;
            bPoint.TypeSaisie = 2;
            bPoint.ColonneEdit = true;


            bPointConso.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bPointConso.ColForeColor = System.Drawing.Color.Black;
            bPointConso.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bPointConso.ForeColor = System.Drawing.SystemColors.ControlText;
            bPointConso.FormatChamp = ColumnCasing.TypeChiffre2;            
            bPointConso.IconPackImg = null;
            bPointConso.ListView = this;
            bPointConso.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bPointConso.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            bPointConso.Text = "Points consommés";
            // bPointConso gets no TypeSaisie and no ColonneEdit, so it is not edited, and the edit
            // handler has no branch for index 2.
            bPointConso.Width = 100;

            AppelLigneParLigne += new TAppelLigneParLigne(delegate(List<CartePointFlottant> Liste, CartePointFlottant DonneeDansListe, BListViewItem Ligne)
            {
                Ligne.data[0].donnee = DonneeDansListe.DateCreation;
                Ligne.data[1].donnee = DonneeDansListe.Point;
                Ligne.data[2].donnee = DonneeDansListe.PointConso;
                // Index Columns.Count is one past the last visible column (3 here); the entry
                // stored there is what the edit handler reads back, so every row needs it.
                Ligne.data[Columns.Count].donnee = DonneeDansListe;
            });
            base.ValideChampSaisie += new PEdit(delegate(object sender, EventArgsEdit e)
            {
                // Recovers the entry behind the edited row from the hidden slot, using the row
                // index carried by the event.
                CartePointFlottant ct = (CartePointFlottant)(Items[e.Ligne].data[Columns.Count].donnee);
                if (e.Column.Index == 0)
                {
                    // The cast requires the date control to deliver a DateTime; any other type
                    // throws InvalidCastException.
                    ct.DateCreation=(DateTime)e.ControlSaisie.Donnee;
                }
                else if (e.Column.Index == 1)
                {
                    // If the numeric control delivers a decimal or double, Convert.ToInt32 rounds
                    // to the nearest even integer on a tie, so 2.5 becomes 2 and 3.5 becomes 4.
                    ct.Point=Convert.ToInt32(e.ControlSaisie.Donnee);
                }
            });

        }
    }
}

/*
 * Lists rows of the dorrilix table, joined to classification and magasin, for the client or member
 * that the surrounding context currently shows. When the context control changes and is visible,
 * ContextControlChanged builds a WHERE fragment from that context's reference. The fragment
 * matches either that one member or every member of the same client family. It is then stored and
 * the browse is asked to regenerate its list. A client or member editor whose reference is empty
 * detaches this tab instead. Reference values pass through EchapperSql before being inlined into
 * SQL.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Browse;
using VegaControl;
using Listes;
using ObnoTor.FormFlottante;
using IOLicence;
using DalvaFen;
using System.Drawing;

namespace Clients
{
    public class ListeDorrilix : TabForm
    {
        public Browse.Browse browseCartes;
        private BrowseColumnHeader bLibelle;
        private BrowseColumnHeader bRfs;
        private BrowseColumnHeader bMagasin;
        private BrowseColumnHeader bCode;
        private BrowseColumnHeader bPVTTC;
        private BrowseColumnHeader bPA;
        private BrowseColumnHeader bNbVente;
        private string _cacheRef = "";
        private string _No_Membre = "";

        public ListeDorrilix()
        {
            InitializeComponent();

            // Runs after InitializeComponent because the column objects are created there; "ma"
            // and "rfs" are the aliases declared in SqlAddTable.
            Browse.AutoFormat.ForceFormat(bMagasin, Browse.FormatHeaderType.None, new string[] { "ma" });
            Browse.AutoFormat.ForceFormat(bRfs, Browse.FormatHeaderType.DropDownToolTip, new string[] { "rfs" });
            Browse.AutoFormat.ForceFormat(bPVTTC, Browse.FormatHeaderType.Decimal, new string[] { "ma" });
            Browse.AutoFormat.ForceFormat(bPA, Browse.FormatHeaderType.Decimal, new string[] { "ma" });
        }
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            // An editor with an empty Reference gives no member to filter on, so the tab is taken
            // out of its tab control and no query runs.
            if (ContextControl is ClientsModif && (ContextControl as ClientsModif).Reference == "")
            {
                if (ModeFenetre)
                {
                    Encrage();
                }
                // Only remove when still attached; a detached page has a null Parent, and the cast
                // and Remove would then fail.
                if (TabPageInsert.Parent != null)
                {
                    (TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);
                }
                return;
            }
            else if (ContextControl is MembreModif && (ContextControl as MembreModif).Reference == "")
            {
                if (ModeFenetre)
                {
                    Encrage();
                }
                if (TabPageInsert.Parent != null)
                {
                    (TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);
                }
                return;
            }
            else
            {
                // Hidden tabs do not requery; the browse keeps its previous filter until the tab
                // is shown again.
                if (IsVisible)
                {
                    string state = "";
                    if (ContextControl is Browse.Browse)
                    {
                        Browse.Browse browse = ContextControl as Browse.Browse;
                        if (browse.SelectValide())
                        {
                            // Assumes the browse sits on a ListeClients form; a checked box limits
                            // the list to the selected member alone. Unchecked with member 42
                            // selected, the list covers every member whose no_familleclient equals
                            // member 42's.
                            if (((ListeClients)browse.FindForm()).vCheckBoxChefs.Checked)
                            {
                                state = string.Format("fp.no_membre = '{0}'", EchapperSql(browse.ChampDeReference));
                            }
                            else
                            {
                                state = string.Format("fp.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", EchapperSql(browse.ChampDeReference));
                            }
                            _No_Membre = Convert.ToString(browse.ChampDeReference);
                        }
                        else
                        {
                            // "false" as the WHERE fragment makes the query return no rows when
                            // nothing valid is selected.
                            state = "false";
                        }
                    }
                    else if (ContextControl is ClientsModif)
                    {
                        ClientsModif ClientModif = ContextControl as ClientsModif;
                        // Here the sense is reversed: a checked box widens the list to the whole
                        // client family.
                        if (ClientModif.vCheckCompte.Checked)
                        {
                            state = string.Format("fp.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", EchapperSql(ClientModif.Reference));
                        }
                        else
                        {
                            state = string.Format("fp.no_membre = '{0}'", EchapperSql(ClientModif.Reference));
                        }
                        _No_Membre = ClientModif.Reference;
                    }
                    else if (ContextControl is MembreModif)
                    {
                        MembreModif ClientModif = ContextControl as MembreModif;
                        state = string.Format("fp.no_membre = '{0}'", EchapperSql(ClientModif.Reference));
                        _No_Membre = ClientModif.Reference;
                    }



                    // Any other context control type leaves state empty; "false" keeps the list
                    // empty rather than unfiltered.
                    if (state == "")
                    {
                        state = "false";
                    }
                    _cacheRef = state;
                    // The filter must be assigned before GeneListe, which builds the list from it.
                    browseCartes.SqlAddWhere = state;
                    browseCartes.GeneListe();
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil.
        /// </summary>
        private static string EchapperSql(object valeur)
        {
            return Convert.ToString(valeur).Replace("'", "''");
        }




        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// SqlAddTable defines the aliases fp, rfs and ma used by the column ChampSQL values and by
        /// the WHERE fragments. SqlChampDeReference names fp.no_dorrilix as the row key.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseCartes = new Browse.Browse();
            this.bLibelle = new Browse.BrowseColumnHeader();
            this.bCode = new Browse.BrowseColumnHeader();
            this.bPVTTC = new Browse.BrowseColumnHeader();
            this.bPA = new Browse.BrowseColumnHeader();
            this.bNbVente = new Browse.BrowseColumnHeader();
            this.bRfs = new Browse.BrowseColumnHeader();
            this.bMagasin = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // browseCartes
            this.browseCartes.ActiveGroupeBy = true;
            this.browseCartes.ActiveLecture = false;
            this.browseCartes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCartes.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCartes.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCartes.BClone = null;
            this.browseCartes.BCreer = null;
            this.browseCartes.BLien = null;
            this.browseCartes.BModifier = null;
            this.browseCartes.BSelect = null;
            this.browseCartes.BSupprimer = null;
            this.browseCartes.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCartes.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCartes.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCartes.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.browseCartes.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCartes.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.browseCartes.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCartes.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bLibelle,
            this.bRfs,
            this.bMagasin,
            this.bCode,
            this.bPVTTC,
            this.bPA,
            this.bNbVente});
            this.browseCartes.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCartes.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCartes.GuidBrowse = "{56EDC44B-CF74-497A-AB96-4AC96BBAE737}";
            this.browseCartes.Join_collapse_limit = 10;
            this.browseCartes.LinkedTabForms = null;
            this.browseCartes.Location = new System.Drawing.Point(0, 0);
            this.browseCartes.Metro = false;
            this.browseCartes.Name = "browseCartes";
            this.browseCartes.Rights = ((IOLicence.CSTRights)(((IOLicence.CSTRights.cstDroitVisuel | IOLicence.CSTRights.cstDroitLecture) 
            | IOLicence.CSTRights.cstDroitModification)));
            this.browseCartes.SelectNiveauTree = 0;
            this.browseCartes.Size = new System.Drawing.Size(785, 484);
            this.browseCartes.SqlAddTable = "dorrilix AS fp LEFT JOIN classification as rfs USING(no_classification) LEFT JOIN " +
    "magasin as ma USING(no_magasin)";
            this.browseCartes.SqlChampDeReference = "fp.no_dorrilix";
            this.browseCartes.SQLLien = "";
            this.browseCartes.SupportLocalization = false;
            this.browseCartes.TabIndex = 0;
            this.browseCartes.TailleHeader = 20;
            this.browseCartes.Tailleligne = 18;
            this.browseCartes.TailleSupHeader = 20;
            this.browseCartes.Text = "browseDorrilix";
            this.vToolTip.SetToolTip(this.browseCartes, "");
            this.browseCartes.TreeColumn = null;
            this.browseCartes.TypeFormSaisie = "";
            // bLibelle
            this.bLibelle.AutoGt = true;
            this.bLibelle.ChampSQL = "fp.libelle";
            this.bLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.ColForeColor = System.Drawing.Color.Black;
            this.bLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bLibelle.FormatChamp = DalvaFen.ColumnCasing.Capitalize;
            this.bLibelle.IconPackImg = null;
            this.bLibelle.ListView = this.browseCartes;
            this.bLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.Text = "Libellé";
            this.bLibelle.Width = 120;
            // bCode
            this.bCode.AutoGt = true;
            this.bCode.ChampSQL = "fp.code";
            this.bCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.ColForeColor = System.Drawing.Color.Black;
            this.bCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCode.FormatChamp = DalvaFen.ColumnCasing.Capitalize;
            this.bCode.IconPackImg = null;
            this.bCode.ListView = this.browseCartes;
            this.bCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCode.Text = "Code";
            this.bCode.Width = 60;
            // bPVTTC
            this.bPVTTC.AutoGt = true;
            this.bPVTTC.ChampSQL = "fp.pvttc";
            this.bPVTTC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPVTTC.ColForeColor = System.Drawing.Color.Black;
            this.bPVTTC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPVTTC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVTTC.FormatChamp = DalvaFen.ColumnCasing.Decimal;
            this.bPVTTC.IconPackImg = null;
            this.bPVTTC.ListView = this.browseCartes;
            this.bPVTTC.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVTTC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPVTTC.Text = "P.V.TTC";
            this.bPVTTC.Width = 60;
            // bPA
            this.bPA.AutoGt = true;
            this.bPA.ChampSQL = "fp.montantch";
            this.bPA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPA.ColForeColor = System.Drawing.Color.Black;
            this.bPA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPA.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPA.FormatChamp = DalvaFen.ColumnCasing.Decimal;
            this.bPA.IconPackImg = null;
            this.bPA.ListView = this.browseCartes;
            this.bPA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPA.Text = "Montant du bon";
            this.bPA.Width = 60;
            // bNbVente
            this.bNbVente.AutoGt = true;
            this.bNbVente.ChampSQL = "fp.cptvte";
            this.bNbVente.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNbVente.ColForeColor = System.Drawing.Color.Black;
            this.bNbVente.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNbVente.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNbVente.FormatChamp = DalvaFen.ColumnCasing.Number;
            this.bNbVente.IconPackImg = null;
            this.bNbVente.ListView = this.browseCartes;
            this.bNbVente.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNbVente.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNbVente.Text = "Nb Vente";
            this.bNbVente.Width = 60;
            // bRfs
            this.bRfs.AutoGt = true;
            this.bRfs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRfs.ColForeColor = System.Drawing.Color.Black;
            this.bRfs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRfs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRfs.FormatChamp = DalvaFen.ColumnCasing.Capitalize;
            this.bRfs.IconPackImg = null;
            this.bRfs.ListView = this.browseCartes;
            this.bRfs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bRfs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRfs.Width = 90;
            // bMagasin
            this.bMagasin.AutoGt = true;
            this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.ListView = this.browseCartes;
            this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.Width = 90;
            // ListeDorrilix
            this.Controls.Add(this.browseCartes);
            this.FormHeight = 150;
            this.FormMinimumSize = new System.Drawing.Size(470, 150);
            this.FormSize = new System.Drawing.Size(470, 150);
            this.FormWidth = 470;
            this.Name = "ListeDorrilix";
            this.Size = new System.Drawing.Size(785, 484);
            this.Titre = "Dorrilix";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Shows ExportCronArgs.BlockRequet items in a list view. For each row it rebuilds a readable
 * SELECT statement from base64-encoded UTF-8 field and join text, shows the block's set as its
 * enum description, and keeps the block itself in the third cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using EditionsSpec;
using EditionsSpec.Cron;
using Filters;
using Listes;
using DalvaFen;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using TemplateRecord;
using VegaControl;

namespace ElneVel.CronTabConfControls
{
    public class BrowseRequete : BrowseMem<ExportCronArgs.BlockRequet>
    {
        public BrowseRequete() : base()
        {
            AppelLigneParLigne += new TAppelLigneParLigne(BrowseRequete_AppelLigneParLigne);
        }

        void BrowseRequete_AppelLigneParLigne(List<ExportCronArgs.BlockRequet> Liste, ExportCronArgs.BlockRequet DonneeDansListe, BListViewItem Ligne)
        {
            // For example, if the fields decode to "a, b" and the join decodes to "t", the cell
            // shows "SELECT a, b FROM t"; text that is not valid base64 makes Convert throw.
            string q = "SELECT " + Encoding.UTF8.GetString(Convert.FromBase64String(DonneeDansListe.b64SqlQueryFields)) + " FROM " + Encoding.UTF8.GetString(Convert.FromBase64String(DonneeDansListe.b64SqlQueryJoin));
            Ligne.data[0].donnee = q;
            Ligne.data[1].donnee = EnumDescription.ReturnDescription(DonneeDansListe.Ensemble);
            Ligne.data[2].donnee = DonneeDansListe;
        }
    }
}

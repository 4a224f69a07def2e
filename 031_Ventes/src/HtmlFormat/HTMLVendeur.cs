/*
 * Builds a one-row HTML table showing the current seller. It has a header cell with id
 * "th_en_cours" and a value cell with id "en_cours", whose text comes from
 * ProcedureFormatage.PVendeur applied to the seller's display value and the current user's
 * parameters.
 */
using System.ComponentModel;
using System.Collections.Generic;

namespace Ventes.HtmlFormat
{
    class HTMLVendeur
    {
        #region Champ MiniHtmlWriter
        private enum eVendeur
        {
            [Description("Vendeur en cours")]
            en_cours
        }
        #endregion

        #region Génération
        public List<string> Generation(evroBex.MetierDebit.Vendeur Vendeur)
        {
            MiniHtmlWriter HTMLVendeurs = new MiniHtmlWriter();

            HTMLVendeurs.Table();
            HTMLVendeurs.Tr();
            // Th and Td with a single string write an id attribute, not a class, so both cells are
            // addressed by id.
            HTMLVendeurs.Th("th_" + eVendeur.en_cours.ToString());
            HTMLVendeurs.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eVendeur.en_cours));
            HTMLVendeurs.ThFin();
            HTMLVendeurs.Td(eVendeur.en_cours.ToString());
            HTMLVendeurs.AddBody(DalvaFen.ProcedureFormatage.PVendeur(Parametre.CurrentUser.Params, null, Vendeur.GetAffichage()));
            HTMLVendeurs.TdFin();
            HTMLVendeurs.TrFin();
            HTMLVendeurs.TableFin();

            // Only the body lines are returned; the writer's head parts are left out.
            return HTMLVendeurs.GenerationBody();
        }
        #endregion
    }
}

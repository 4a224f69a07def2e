using Browse;
using LoadResources;
using Templates;

namespace GestionVteBis.TicketService
{
    /// <summary>
    /// Les types de tickets de services (ts_params), ouverts par la recherche des types de services (AvRechFile.table.ts_params) ;
    /// la fiche d'un type est ModifTicketService.
    /// </summary>
    public class ListeTicketService : ManagingWindow
    {
        public ListeTicketService()
        {
            browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "t.libelle", Text = LoadPack.Translate("Libellé"), Width = 200, ImageIndex = -1 });
            browse.SqlAddTable = "ts_params AS t";
            browse.SqlChampDeReference = "t.no_ts_params";
            browse.SqlAddOrder = "t.libelle";
            browse.TypeFormSaisie = "GestionVteBis.TicketService.ModifTicketService, GestionVteBis";
            Intro = LoadPack.Translate("Types de tickets de services");
        }
    }
}

using System;
using DalvaFen;
using Browse;
using AvControl;

namespace Clients
{
    /// <summary>
    /// Choix des adresses du membre, dans le cas des adresses alternatives (predefinies) sélectionnées depuis le point de vente
    /// </summary>
    public partial class AdresseMembre : Templates.ManagingWindow
    {
        /// <summary>
        /// Accesseur sur les ligne de la table personne représentant le client
        /// </summary>
        public String No_Membre
        {
            get
            {
                return _No_Membre;
            }
            set
            {
                _No_Membre = value;
                // Quotes are doubled so O'Neil filters as 'O''Neil'; a null value filters on an
                // empty member number.
                browse.SqlAddWhere = String.Format("ad.no_membre = '{0}'", (_No_Membre ?? "").Replace("'", "''"));
            }
        }
        private String _No_Membre = "";

        /// <summary>
        /// Constructeur
        /// </summary>
        public AdresseMembre()
        {
            InitializeComponent();
            // bpays has no ChampSQL and is filled from the country key that the browse selects
            // through alias p.
            AutoFormat.ForceFormat(bpays, FormatHeaderType.TransfoPays, new String[] { "p" });
            bType.procStyle = ProcedureFormatage.CEnum<TypeAdresses>.PEnum;
        }

        /// <summary>
        /// Evenement survenant sur la création et la modification (initialise en passant le No_Memebre)
        /// </summary>
        /// <param name="sender">browse</param>
        private void browse_EventCreation(object sender, Listes.BrowseEventDataArgs e)
        {
            // Wired to both creation and modification, so the edit form always receives the
            // current member number.
            e.BrowseContext = _No_Membre;
        }

        /// <summary>
        /// Retour sur les informations ainsi que celle supplementaire
        /// </summary>
        public Object[] ReturnInfo()
        {
            // Stays null when nothing valid is selected; callers must check for it.
            Object[] pub = null;
            if (browse.SelectValide())
            {
                Listes.BListViewItem retour = browse.Items[browse.Selected];

                // Callers rely on this order: address 1, 2, 3, postal code, city, then custom data
                // 0.
                pub = new Object[]
                {
                    retour.data[badr1.Index].donnee,
                    retour.data[badr2.Index].donnee,
                    retour.data[badr3.Index].donnee,
                    retour.data[bcodepostal.Index].donnee,
                    retour.data[bville.Index].donnee,
                    browse.GetCustomData((int)0)
                };
            }

            return pub;
        }
    }
}

/*
 * Dialog that lists membre rows whose nom and prenom begin with the two given strings and lets the
 * user pick one. NomToSend and PrenomToSend start as the inputs, so closing without a selection
 * leaves them unchanged.
 */
using Browse;
using System;
using System.Windows.Forms;
using VegaControl;

namespace Clients
{
    public partial class VerifNoms : ObnoTor.VForm
    {
        public string NomToSend, PrenomToSend;

        public VerifNoms(string firstname,  string lastname)
        {
            InitializeComponent();
            NomToSend = firstname;
            PrenomToSend = lastname;
            // Each input is lowercased, its quotes are doubled and a % is appended, so "O'Brien"
            // becomes nom LIKE 'o''brien%'.
            this.browseCheckNames.SqlAddWhere = "nom LIKE '" + firstname.ToLower().Replace("'", "''") + "%' AND prenom LIKE '" + lastname.ToLower().Replace("'", "''") + "%' ";
        }

        private void vButtonTemplateSelect_Click(object sender, EventArgs e)
        {
            if(browseCheckNames.Selected >= 0)
            {
                NomToSend = browseCheckNames.Items[this.browseCheckNames.Selected].data[0].Text;
                PrenomToSend = browseCheckNames.Items[this.browseCheckNames.Selected].data[1].Text;
            }
            this.Close();
        }

        private void vButtonTemplateClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

     
    }
}

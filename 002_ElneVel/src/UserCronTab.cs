/*
 * Limits the inherited CronTab window to the current user's tasks: sets translated texts and a
 * profile SQL filter, hides controls, then refreshes.
 */
using Avancees;
using System;
using System.Windows.Forms;
using Browse;
using LienSGBDM;

namespace ElneVel
{
    public class UserCronTab : CronTab
    {
        public UserCronTab()
        {
            Text = LoadResources.LoadPack.Translate("Mes tâches automatisées");
            vLabelTxt.Text = LoadResources.LoadPack.Translate("Cette fenêtre récapitule vos tâches automatisées, tâches que le service concerné démarrera automatiquement.");
            // Doubling single quotes keeps the profile value inside its SQL literal; a null
            // becomes empty.
            _WhereSQL = "ct.no_profil = '" + (Convert.ToString(SGBDM.Replicateur.CurrentUser.No_Profil) ?? "").Replace("'", "''") + "'";
            browseColumnHeader1.Width = 0;
            vCheckBoxShowAll.Visible = false;
            vCheckBoxShowAll.Checked = false;

            RefreshFilter(false);
        }
    }
}

/*
 * Turns a stored print type or print status into a display label, and writes a log of a print
 * action over a set of preparations. Each label is the text before the first '=' in the enum's
 * description, trimmed. Either method returns an empty string when the value can't be read or
 * converted. Log writes the action label once, then one line for each preparation.
 */
using System;
using System.Collections.Generic;
using RepMetier;
using LoadResources;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using Parametre;
using Parametrage;
using IOLicence;
using LienSGBDM;
using TemplateObjet.API;
using DalvaFen;

namespace ElneVel.PreparationImpression
{
    public class ManagePrepaImpression
    {
        /// <summary>
        /// Only Reader[0] is read. The first two parameters aren't used here.
        /// </summary>
        public static string PTypeImpression(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            try
            {
                TypeImpression Enumtype;

                // An enum value is used as it is. Any other value goes through Convert.ToInt32 and
                // a cast, so a number that matches no member still casts.
                if (Reader[0] is TypeImpression)
                    Enumtype = (TypeImpression)Reader[0];
                else
                    Enumtype = (TypeImpression)Convert.ToInt32(Reader[0]);


                return FormatString.Style
                ((((string)EnumDescription.ReturnDescription(Enumtype)).Split('='))[0].Trim());

            }
            catch
            { return ""; }
        }

        public static string PStatutImpression(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            try
            {
                StatutImpression Enumtype;

                if (Reader[0] is StatutImpression)
                    Enumtype = (StatutImpression)Reader[0];
                else
                    Enumtype = (StatutImpression)Convert.ToInt32(Reader[0]);

                // Unlike the type label, this one isn't passed through FormatString.Style.
                return (((string)EnumDescription.ReturnDescription(Enumtype)).Split('='))[0].Trim();
            }
            catch
            { return ""; }
        }

        public static void Log(ProgressTraitment LogTraitment, TypeAction action, IEnumerable<ParamsImpression> prepas, InfoTables InfoTables)
        {
            // The using block closes the log scope after the last line, even if a write throws.
            using (LogTraitment.UseLog("Impression", true))
            {
                LogTraitment.Logs.Info(((string)EnumDescription.ReturnDescription(action)).Split('=')[0].Trim());

                foreach (var item in prepas)
                {
                    // {5} is the page count, the sixth argument. The date is taken when the log is
                    // written.
                    string msg = LoadPack.StringFormat("{0} de la préparation n°{1} - {2} ({5} page(s)), le {3}, par le profil {4}.",
                        ((string)EnumDescription.ReturnDescription(action)).Split('=')[0].Trim(),
                        ProcedureFormatage.PCode(Parametre.CurrentUser.Params, null, item.NoPrepa),
                        item.libelle, DateTime.Now.ToShortDateString(),
                        FormatString.Style(Parametre.CurrentUser.Params.Username),
                        item.nbpages.ToString());

                    LogTraitment.Logs.Info(msg);
                }
            }
        }
    }
}

/*
 * Holds the options for printing a label sheet and is serializable as XML. Its fields set the
 * sheet flags, cut points, label number limits, a forced quantity and a preparation message. The
 * parameterless constructor only sets the translated message. The other constructor chains to it
 * and then rebuilds the flags, the cut and sale options, and the two sort strings from the user
 * parameters.
 */
using TemplateObjet;
using TemplateObjet.ParamsControl;

using LoadResources;
using DalvaFen;

namespace EditionsSpec.Etiquettes
{
    public partial class ParamsEtiqEdit : SerializableXml<ParamsEtiqEdit>
    {
        /// <summary>
        /// These are the defaults when no user parameters are applied. The parameter constructor
        /// resets every flag it manages.
        /// </summary>
        public PlancheEtiquettesOptions PlancheOptions = PlancheEtiquettesOptions.WithUpsellingImage | PlancheEtiquettesOptions.PrintedInLabellistOrder;

        public bool CutAtMarque;
        public bool CutAtMagasin;
        public bool SoldePromotion;

        public string RestrictToEtqNo;

        public string PrintToEtqNo;

        public string ForcedQty;

        public string SendPrepaToSpecificMag;
        public string PrepaMsg;

        public bool Vitrine;

        public ParamsEtiqEdit()
        {
            // The message is built in the parameterless constructor, so the chained constructor
            // gets it too.
            PrepaMsg = LoadPack.Translate(
                "Il y a de nouvelles étiquettes qui attendent d'être imprimées dans les <polaris href=\"Préparations d'impression\">préparations d'impression</polaris>.");
        }

        public ParamsEtiqEdit(IParamsValues userParams)
            : this()
        {
            // Each flag is cleared first and then set only when its parameter is true. This way
            // the result follows the parameter even when the default already had the flag, for
            // example when WithUpsellingImage is on by default but etq_conf_intercalaire is false.
            PlancheOptions &= ~PlancheEtiquettesOptions.DisplaySecondPrice;
            if (userParams.GetBool("etq_conf_sp"))
                PlancheOptions |= PlancheEtiquettesOptions.DisplaySecondPrice;

            PlancheOptions &= ~PlancheEtiquettesOptions.WithUpsellingImage;
            if (userParams.GetBool("etq_conf_intercalaire"))
                PlancheOptions |= PlancheEtiquettesOptions.WithUpsellingImage;

            PlancheOptions &= ~PlancheEtiquettesOptions.PrintedInLabellistOrder;
            if (userParams.GetBool("etq_conf_ordre_bl"))
                PlancheOptions |= PlancheEtiquettesOptions.PrintedInLabellistOrder;

            PlancheOptions &= ~PlancheEtiquettesOptions.WithoutSecondPrice;
            if (userParams.GetBool("etq_conf_no2ndprice"))
                PlancheOptions |= PlancheEtiquettesOptions.WithoutSecondPrice;

            PlancheOptions &= ~PlancheEtiquettesOptions.WithoutMoney;
            if (userParams.GetBool("etq_conf_imoney"))
                PlancheOptions |= PlancheEtiquettesOptions.WithoutMoney;

            PlancheOptions &= ~PlancheEtiquettesOptions.WithoutCodeBarres;
            if (userParams.GetBool("etq_conf_nocb"))
                PlancheOptions |= PlancheEtiquettesOptions.WithoutCodeBarres;

            PlancheOptions &= ~PlancheEtiquettesOptions.WithoutBottomPageImage;
            if (userParams.GetBool("etq_conf_nopage"))
                PlancheOptions |= PlancheEtiquettesOptions.WithoutBottomPageImage;


            CutAtMarque = userParams.GetBool("etq_conf_cutmarque");
            CutAtMagasin = userParams.GetBool("etq_conf_cutmagasin");
            SoldePromotion = userParams.GetBool("etq_conf_autosolde");

            // Both strings are stored as given. GetField falls back to its default keys if they do
            // not parse.
            StringTri = userParams.GetString("etq_conf_sort");
            StringIntercalaire = userParams.GetString("etq_conf_etqint");
        }
    }
}

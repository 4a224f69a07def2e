/*
 * Imports a referencer definition. Instead of reading lines, AppelLecteur deserialises the whole
 * file as an OptionImp XML document. Enregistrement then re-serialises that object and stores it
 * in the referencer record identified by NoParamReferencier.
 */
using logger;
using LoadResources;
using fenroLix;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.Articles;
using ralrifen_GestionStock.Metier.Contenance;
using ralrifen_GestionStock.Metier.Import;
using ralrifen_GestionStock.Metier.Stock;
using fenroLix.Common;
using norroZo;
using RepGestionBase;
using RepGestionBase.Replication;
using DalvaFen;
using RepMetier;
using ICSharpCode.SharpZipLib.Zip;
using RepGestionBase.Services.Recherche;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using fenroLix.Utilitaire;

namespace fenroLix.Importateur
{
    // Classe d'import
    public class IReferencier : Extracteur
    {
        public IReferencier(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadPack.Translate("Importation du référencier");
            _ForcerMonnaies = false;
        }

        /// <summary>
        /// Replaces line reading by loading the file as one XML object. A file that does not
        /// deserialise leaves _OptionImp null and reports an error.
        /// </summary>
        protected override void AppelLecteur(ContexteMetier ContexteMetier)
        {
            _OptionImp = SerializableXml<OptionImp>.LoadFromXmlFileWithError(_FileName);
            if (_OptionImp == null)
            {
                IExtracteur.Erreur(LoadPack.Translate("Le fichier n'est pas au bon format Xml"));
            }
        }

        protected override void Enregistrement(RepGestionBase.ContexteMetier ContexteMetier)
        {
            // Progress has a single step. Nothing is saved when the file did not deserialise.
            ProgressInit(ContexteMetier, 1, true);
            if (_OptionImp != null)
            {
                MetierReferencier _Ref = MetierReferencier.LoadReferencier(ContexteMetier, NoParamReferencier.Value);
                // The referencer's XML data is replaced as a whole with the imported options.
                _Ref.DonneeXml = _OptionImp.ToXml();
                _Ref.Sauvegarde(ContexteMetier, false);
            }
        }

        #region [Surcharge]
        public override TImp TypeImport
        {
            get { return TImp.Referencier; }
        }

        /// <summary>
        /// Left empty, because all content comes from the XML loaded in AppelLecteur.
        /// </summary>
        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
        }
        #endregion

    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using DesignProgress;
using LienSGBDM;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateRecord.Block;

namespace TemplateRecord
{
    /// <summary>
    /// Fiche d'un objet métier : CreationMetier en création, ModificationMetier (dans le thread de
    /// lecture, sur une connexion de la base) en modification ; l'écriture sauvegarde l'objet par
    /// un ContexteFrontEnd et _Reference prend la clé de sa table principale.
    /// </summary>
    public class RecordMetier : RecordObjectControl
    {
        protected CMetier _CMetier;

        /// <summary>
        /// Après la création ou la lecture de l'objet métier (e.Data).
        /// </summary>
        public event EventHandler<EventArgData> EvMetierInit;

        public CMetier Metier
        {
            get { return _CMetier; }
        }

        protected virtual CMetier CreationMetier()
        {
            return null;
        }

        /// <summary>
        /// Lit l'objet métier de _Reference ; LoadingTraitment porte la connexion de lecture.
        /// </summary>
        protected virtual CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return null;
        }

        public void LoadData(long? Reference, bool Clone = false, string NamePluginsAddons = "")
        {
            LoadData(Reference.HasValue ? (object)Reference.Value.ToString() : "", Clone, NamePluginsAddons);
        }

        public void LoadData(string Reference, bool Clone = false, string NamePluginsAddons = "")
        {
            LoadData((object)Reference, Clone, NamePluginsAddons);
        }

        public override void LoadData(object Ref, bool Clone = false, string NamePluginsAddons = "")
        {
            if (Convert.ToString(Ref ?? "") == "")
            {
                _CMetier = CreationMetier();
                _LoadedData = _CMetier;
                EvMetierInit?.Invoke(this, new EventArgData(_CMetier));
            }
            base.LoadData(Ref, Clone, NamePluginsAddons);
        }

        protected override object LoadingData(Traitment ReadingTraitment)
        {
            SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, Enumerable.Empty<SQLQuery>());
            reader.RawTraitement += (SQLDirectReader Source) => { _CMetier = ModificationMetier(Source); };
            reader.Execute(ReadingTraitment);
            // Un clone est écrit comme un nouvel objet.
            if (_Clone && _CMetier != null)
                foreach (RepMetier.TClassTable t in _CMetier.ClassTables)
                    t.SetCreation();
            return _CMetier;
        }

        protected override void ThreadLecture_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
                EvMetierInit?.Invoke(this, new EventArgData(_CMetier));
            base.ThreadLecture_TraitmentComplete(Source, Error, ref ExceptionHandled);
        }

        protected override void WritingData(Traitment WritingTraitment, object Data)
        {
            _CMetier.Sauvegarde(new ContexteFrontEnd((ProgressTraitment)WritingTraitment));
            _Reference = ReferenceMetier();
        }

        /// <summary>
        /// La clé de la table principale de l'objet métier.
        /// </summary>
        protected object ReferenceMetier()
        {
            if (_CMetier == null || _CMetier.ClassTables.Length == 0)
                return _Reference;
            RepMetier.TClassTable principale = _CMetier.ClassTables[0];
            return Convert.ToString(principale[principale.ChampCle]);
        }

        /// <summary>
        /// Chaque référence est lue par ModificationMetier, marquée à supprimer et sauvegardée.
        /// </summary>
        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            foreach (object r in reference)
            {
                _Reference = r;
                SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, Enumerable.Empty<SQLQuery>());
                reader.RawTraitement += (SQLDirectReader Source) =>
                {
                    CMetier metier = ModificationMetier(Source);
                    metier.ClassTables[0].Delete();
                    metier.Sauvegarde(new ContexteFrontEnd(Source));
                };
                reader.Execute(DeleteTraitment);
            }
        }
    }
}

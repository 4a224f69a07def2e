using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalvaFen.Constantes;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using RepClient;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;

namespace TemplateRecord
{
    /// <summary>
    /// Fiche d'une ligne de table lue par une requête : SqlSelect (« champs FROM table ») filtrée sur
    /// IdTable donne ReceiptSQLData ; l'enregistrement envoie au réplicateur InstructionAdd ou
    /// InstructionUpdate, puis _Reference prend le numéro de la ligne.
    /// </summary>
    public class RecordSQLObject : RecordObjectControl
    {
        /// <summary>
        /// Champ clé de la table.
        /// </summary>
        [DefaultValue("")]
        public string IdTable { get; set; } = "";

        /// <summary>
        /// Champs lus et leur table : « champ1, champ2 FROM table ».
        /// </summary>
        [DefaultValue("")]
        public string SqlSelect { get; set; } = "";

        protected override object LoadingData(Traitment ReadingTraitment)
        {
            SQLQuery requete = new SQLQuery(0, "SELECT " + SqlSelect + " WHERE " + IdTable + " = @p0");
            requete.Parameters.Add(new KeyValuePair<string, object>("p0", Convert.ToString(_Reference)));
            string[] SqlDatas = null;
            new SQLDirectReader(SGBDM.ListeConnexions, requete).OnData((Reader, Resultat) =>
            {
                if (Resultat.DataReader.Read())
                {
                    SqlDatas = new string[Resultat.DataReader.FieldCount];
                    for (int i = 0; i < SqlDatas.Length; i++)
                        SqlDatas[i] = Resultat.DataReader.IsDBNull(i) ? "" : Convert.ToString(Resultat.DataReader.GetValue(i));
                }
            }).Execute(ReadingTraitment);
            if (SqlDatas == null)
                throw new LException("L'enregistrement {0} n'existe plus", _Reference);
            return SqlDatas;
        }

        protected override void DataLoaded(object LoadedData)
        {
            ReceiptSQLData((string[])LoadedData);
        }

        /// <summary>
        /// Les valeurs lues, dans l'ordre des champs de SqlSelect.
        /// </summary>
        protected virtual void ReceiptSQLData(string[] SqlDatas)
        {
        }

        protected virtual Instruction InstructionAdd()
        {
            return null;
        }

        protected virtual Instruction InstructionUpdate(string reference)
        {
            return null;
        }

        protected virtual Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return null;
        }

        public override void SaveData()
        {
            PrepareData();
            if (!CheckData())
                return;
            bool ExceptionHandled = false;
            ThreadLecture_TraitmentComplete(null, null, ref ExceptionHandled);
        }

        /// <summary>
        /// Fin de la lecture (Source : le traitement de lecture) ; appelée sans traitement par
        /// SaveData, une fois la saisie préparée et contrôlée, elle envoie l'écriture.
        /// </summary>
        protected override void ThreadLecture_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Source != null)
            {
                base.ThreadLecture_TraitmentComplete(Source, Error, ref ExceptionHandled);
                return;
            }

            bool creation = _CreationMode || Convert.ToString(_Reference) == "";
            Instruction instruction = creation ? InstructionAdd() : InstructionUpdate(Convert.ToString(_Reference));
            SGBDM.SendToReplicateur(GetWindow(), LoadPack.Translate("Enregistrement des données"), (RepMessage Message) =>
            {
                if (Message.AnswerCode != RepAnswerCode.OK)
                    throw new RepException(Message);
                if (creation)
                    _Reference = SerializableXml<NoReturns>.LoadFromXML(Message.StrErr).ReturnNo_Interne(GetSQLTableName()) ?? _Reference;
                DataWritten();
            }, JobTypes.Standard, instruction);
        }

        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions instructions = new Instructions();
            for (int i = 0; i < reference.Length; i++)
                instructions.Add(InstructionDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
            RepMessage m = SGBDM.SendToReplicateur(DeleteTraitment, instructions, No_Magasins);
            if (m.AnswerCode != RepAnswerCode.OK)
                throw new RepException(m);
        }
    }
}

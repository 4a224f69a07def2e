/*
 * Attribute holding three strings (an SQL field, a UID and a LibUID), stored as public fields set
 * by its constructor.
 */
using System;

namespace EditionsSpec.Historiques
{
    internal class ChoixHistoriqueParAttribute : Attribute
    {
        public string SqlField;
        public string UID;
        public string LibUID;

        public ChoixHistoriqueParAttribute(string SqlField, string UID, string LibUID)
        {
            this.SqlField = SqlField;
            this.UID = UID;
            this.LibUID = LibUID;
        }
    }
}

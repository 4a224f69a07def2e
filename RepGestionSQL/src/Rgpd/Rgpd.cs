namespace RepGestionSQL.Rgpd
{
    /// <summary>
    /// Base des objets qui portent des données personnelles d'un client.
    /// </summary>
    public class Rgpd
    {
    }

    /// <summary>
    /// Numéro de téléphone d'une personne.
    /// </summary>
    public class Telephone : Rgpd
    {
        public string Numero { get; private set; }

        public Telephone()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public Telephone(string Numero)
        {
            this.Numero = Numero;
        }
    }

    /// <summary>
    /// Date d'un évènement de la vie d'une personne ; chaque partie peut manquer (null ou 0), l'année par exemple.
    /// </summary>
    public class DateEvenement : Rgpd
    {
        public int? Jour { get; private set; }
        public int? Mois { get; private set; }
        public int? Annee { get; private set; }

        public DateEvenement()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public DateEvenement(int Jour, int Mois, int Annee)
        {
            this.Jour = Jour;
            this.Mois = Mois;
            this.Annee = Annee;
        }
    }
}

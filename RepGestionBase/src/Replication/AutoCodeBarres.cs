using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using DalvaFen;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Code-barres d'une ligne de la table des codes, fait par le réplicateur d'après un masque :
	/// "&lt;id&gt;" est le NUR sur 4 chiffres, chaque suite de '_' un compteur (le premier libre pour
	/// ce début de code), "&lt;key&gt;" la clé EAN des chiffres qui précèdent.
	/// </summary>
	[Serializable]
	public class AutoCodeBarres : AutoCalcul
	{
		[XmlAttribute]
		public string Masque;
		public TTypeDeCode[] Types = new TTypeDeCode[0];

		public AutoCodeBarres() { }
		public AutoCodeBarres(string Masque, TTypeDeCode[] Types) : base("code")
		{
			this.Masque = Masque;
			this.Types = Types ?? new TTypeDeCode[0];
		}

		public override object Calculer(ContexteExecution Contexte, string Table, Fields Champs)
		{
			string masque = Masque.Replace("<id>", (Contexte.NUR % 10000).ToString("0000", CultureInfo.InvariantCulture));
			bool cle = masque.EndsWith("<key>");
			if (cle) masque = masque.Substring(0, masque.Length - "<key>".Length);
			int debut = masque.IndexOf('_');
			if (debut < 0) return cle ? masque + CleEAN(masque) : masque;
			int taille = 0;
			while (debut + taille < masque.Length && masque[debut + taille] == '_') taille++;
			string prefixe = masque.Substring(0, debut);
			List<object> valeurs = new List<object>();
			object max = Contexte.Scalaire(string.Format("SELECT MAX(substr(code, {0}, {1})) FROM {2} WHERE code LIKE {3} AND length(code) = {4}",
				prefixe.Length + 1, taille, Table, Contexte.Parametre(valeurs, prefixe + new string('_', taille) + "%"), masque.Length + (cle ? 1 : 0)), valeurs);
			long compteur = max != null && long.TryParse((string)max, out long m) ? m + 1 : 1;
			StringBuilder code = new StringBuilder(prefixe + compteur.ToString(CultureInfo.InvariantCulture).PadLeft(taille, '0'));
			code.Append(masque.Substring(debut + taille).Replace('_', '0'));
			return cle ? code.ToString() + CleEAN(code.ToString()) : code.ToString();
		}

		/// <summary>
		/// Clé de contrôle EAN : poids 3 et 1 en partant du chiffre le plus à droite.
		/// </summary>
		public static char CleEAN(string Chiffres)
		{
			int somme = 0;
			for (int i = 0; i < Chiffres.Length; i++)
				somme += (Chiffres[Chiffres.Length - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
			return (char)('0' + (10 - somme % 10) % 10);
		}
	}
}

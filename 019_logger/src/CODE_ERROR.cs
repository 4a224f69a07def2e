using System;

namespace logger
{
  /// <summary>
  /// Codes d'erreur FENBEZO nommés.
  /// </summary>
  public static class CODE_ERROR
  {
    /// <summary>
    /// Erreur technique décrite par le texte donné en argument (le même code que les autres
    /// contrôles liés au schéma lèvent pour un champ absent de la table).
    /// </summary>
    public const Int32 ErreurTechnique = 0x01000003;
  }
}

/*
 * Exposes a read-only, forward-only Stream over the audit files between two dates. The files sit
 * in year subdirectories and are named with the "audit-nf525-" prefix followed by an 8-digit
 * yyyyMMdd day. Read runs a three-step state machine on _Mode. Begin emits the last line of the
 * file before the period, Normal streams each day's file in turn through OuvreFlux, and End emits
 * a closing line signed by Crypte.Signer. _FluxActuel holds whatever the current step is reading
 * and is closed on every change of step. The static helpers find files by name order and read
 * their first or last line while other processes may still be writing them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace logger
{
    /// <summary>
    /// Flux en lecture seule de la piste d'audit NF525 entre deux dates.
    /// 
    /// Le flux commence par la dernière ligne du fichier précédant la période, continue avec le contenu des fichiers de la période
    /// et se termine par une ligne de signature de l'archive.
    /// </summary>
    public class LecteurPisteAuditNF525 : Stream
    {
        #region Champs privés
        private string _LogsPath;
        private Stream _FluxActuel;
        private DateTime _DateDebut;
        /// <summary>
        /// Day whose file is being read. OuvreFlux moves it to the real date of the file found, and
        /// Read adds one day once that file is exhausted.
        /// </summary>
        private DateTime _DateActuelle;
        private DateTime _DateFin;
        private Mode _Mode;
        /// <summary>
        /// Last line of the file most recently opened, kept for the End step when no later file
        /// exists.
        /// </summary>
        private string _DerniereLigneFichier = "";
        #endregion

        /// <summary>Les étapes de lecture du flux</summary>
        private enum Mode
        {
            Begin = 0,
            Normal = 1,
            End = 2,
        }

        #region Propriétés du flux
        /// <summary>Le flux est lisible</summary>
        public override bool CanRead { get { return true; } }
        /// <summary>Le flux ne permet pas de se déplacer</summary>
        public override bool CanSeek { get { return false; } }
        /// <summary>Le flux n'est pas modifiable</summary>
        public override bool CanWrite { get { return false; } }
        /// <summary>Non supporté</summary>
        public override long Length { get { throw new NotSupportedException(); } }
        /// <summary>Non supporté</summary>
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        #endregion

        #region Initialisations de l'objet
        /// <summary>
        /// Constructeur du lecteur de la piste d'audit
        /// </summary>
        /// <param name="logs_path">le répertoire de la piste d'audit</param>
        /// <param name="date_debut">la date de début de lecture (par défaut le 01/01/2000)</param>
        /// <param name="date_fin">la date de fin de lecture (par défaut maintenant)</param>
        public LecteurPisteAuditNF525(string logs_path, DateTime? date_debut = null, DateTime? date_fin = null)
        {
            _LogsPath = logs_path;
            // A missing directory fails at construction rather than at the first Read.
            if (!Directory.Exists(_LogsPath)) throw new FileNotFoundException("la piste d'audit est introuvable");
            if (!date_debut.HasValue) date_debut = new DateTime(2000, 1, 1);
            if (!date_fin.HasValue) date_fin = DateTime.Now;
            _DateDebut = date_debut.Value;
            _DateFin = date_fin.Value;
            _DateActuelle = _DateDebut;
        }
        #endregion

        #region Utilitaires fichiers
        /// <summary>Retourne le dernier fichier de la piste d'audit situé avant le fichier passé en paramètre</summary>
        /// <param name="path">le répertoire de la piste d'audit</param>
        /// <param name="autre_fichier">le fichier de référence (null pour obtenir le dernier fichier)</param>
        internal static string ObtenirDernierFichierAvantUnAutreFichier(string path, string autre_fichier = null)
        {
            // Walks newest first by sorting names in descending order. Once the reference file has
            // been passed, the next file met is returned, even if it sits in an earlier year
            // directory. A reference that never turns up gives null.
            foreach (string repertoire in Directory.EnumerateDirectories(path).OrderByDescending(k => k))
            {
                foreach (string fichier in Directory.EnumerateFiles(repertoire).OrderByDescending(k => k))
                {
                    if (autre_fichier == null) return fichier;
                    // Clearing the reference makes the next file in the loop be returned.
                    if (autre_fichier == fichier) autre_fichier = null;
                }
            }
            return null;
        }

        /// <summary>Retourne le premier fichier de la piste d'audit dont la date est supérieure ou égale à la date passée en paramètre</summary>
        /// <param name="path">le répertoire de la piste d'audit</param>
        /// <param name="date">la date recherchée</param>
        internal static string ObtenirFichierPourDate(string path, DateTime date)
        {
            string annee = date.ToString("yyyy");
            string jour = date.ToString("yyyyMMdd");
            // Directories named earlier than the year are skipped. In the first directory that
            // isn't, the first file whose 8 characters after the prefix are at or after the day
            // wins. Example: for day D, with files for D-1 and D+2 in the same year directory, the
            // D+2 file is returned.
            foreach (string repertoire in Directory.EnumerateDirectories(path).OrderBy(k => k))
            {
                if (Path.GetFileName(repertoire).CompareTo(annee) >= 0)
                {
                    foreach (string fichier in Directory.EnumerateFiles(repertoire).OrderBy(k => k))
                    {
                        string nom = Path.GetFileName(fichier);
                        // Files without the prefix are ignored; a prefixed name with fewer than
                        // eight characters after it makes Substring throw.
                        if (nom.StartsWith("audit-nf525-") && nom.Substring("audit-nf525-".Length, 8).CompareTo(jour) >= 0)
                            return fichier;
                    }
                }
            }
            return null;
        }

        /// <summary>Retourne la première ligne du fichier</summary>
        internal static string ObtenirPremiereLigneDuFichier(string nom_fichier)
        {
            if (nom_fichier == null || nom_fichier == "") return null;
            // FileShare.ReadWrite lets the file be opened while another process holds it open for
            // writing.
            using (StreamReader lecteur = new StreamReader(File.Open(nom_fichier, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8))
            {
                // An empty file gives null.
                if (!lecteur.EndOfStream) return lecteur.ReadLine();
            }
            return null;
        }

        /// <summary>Retourne la dernière ligne du fichier</summary>
        internal static string ObtenirDerniereLigneDuFichier(string nom_fichier)
        {
            if (nom_fichier == null || nom_fichier == "") return null;
            string ligne = null;
            using (StreamReader lecteur = new StreamReader(File.Open(nom_fichier, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8))
            {
                while (!lecteur.EndOfStream) ligne = lecteur.ReadLine();
            }
            // The whole file is read to reach its end; an empty file gives null.
            return ligne;
        }
        #endregion

        #region Méthodes
        /// <summary>Ouvre le fichier de la piste d'audit correspondant à la date actuelle</summary>
        /// <returns>vrai si un fichier a été ouvert</returns>
        private bool OuvreFlux()
        {
            // Past the period end nothing more opens, which Read treats as the end of the Normal
            // step.
            if (_DateActuelle > _DateFin) return false;
            string fichier = ObtenirFichierPourDate(_LogsPath, _DateActuelle);
            if (fichier == null) return false;

            // The date is taken from the file name rather than from _DateActuelle, because
            // ObtenirFichierPourDate may return a later day's file.
            DateTime date_fichier = DateTime.ParseExact(Path.GetFileName(fichier).Substring("audit-nf525-".Length, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
            if (date_fichier > _DateFin) return false;
            // Jumping to the file's date skips days that have no file, so the +1 day in Read
            // continues from the file actually read.
            _DateActuelle = date_fichier;
            // Cached before streaming starts, so the End step has it without reopening the file.
            _DerniereLigneFichier = ObtenirDerniereLigneDuFichier(fichier);
            if (_DerniereLigneFichier == null) _DerniereLigneFichier = "";
            _FluxActuel = File.Open(fichier, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            // on saute le BOM UTF8 s'il est présent
            byte[] preambule = Encoding.UTF8.GetPreamble();
            // A file shorter than the 3-byte UTF-8 preamble is streamed unchanged.
            if (_FluxActuel.Length >= preambule.Length)
            {
                byte[] debut = new byte[preambule.Length];
                _FluxActuel.Read(debut, 0, debut.Length);
                // If the first bytes aren't the preamble, seeking back keeps them in the output.
                if (!debut.SequenceEqual(preambule)) _FluxActuel.Seek(0L, SeekOrigin.Begin);
            }
            return true;
        }

        /// <summary>Passe à l'étape de lecture suivante</summary>
        private void ChangeMode(Mode mode)
        {
            // Every change of step releases the current source, so the new step builds its own on
            // its first Read.
            if (_FluxActuel != null)
            {
                _FluxActuel.Close();
                _FluxActuel = null;
            }
            _Mode = mode;
        }

        /// <summary>Convertit une ligne de texte en octets UTF8 suivis d'un retour à la ligne</summary>
        private byte[] Text2Bytes(string txt)
        {
            if (txt == null) return new byte[0];
            // A null line gives no bytes at all, not even a line break.
            return Encoding.UTF8.GetBytes(txt + Environment.NewLine);
        }

        /// <summary>Lit la piste d'audit</summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int lus = 0;
            switch (_Mode)
            {
                case Mode.Begin:
                    if (_FluxActuel == null)
                    {
                        // Finds the first file of the period, then the file just before it in
                        // descending order, and takes that file's last line. With no earlier file,
                        // the null line becomes an empty array and this step emits nothing.
                        byte[] debut = Text2Bytes(ObtenirDerniereLigneDuFichier(ObtenirDernierFichierAvantUnAutreFichier(_LogsPath, ObtenirFichierPourDate(_LogsPath, _DateDebut))));
                        _FluxActuel = new MemoryStream(debut);
                    }
                    lus = _FluxActuel.Read(buffer, offset, count);
                    // When the Begin bytes run out, the same call continues into Normal, so the
                    // caller doesn't see 0 before the real end.
                    if (lus == 0)
                    {
                        ChangeMode(Mode.Normal);
                        lus = Read(buffer, offset, count);
                    }
                    break;
                case Mode.End:
                    if (_FluxActuel == null)
                    {
                        // _DateActuelle is now one day after the last file read, so this finds the
                        // first file after the period, if any.
                        string ligne = ObtenirPremiereLigneDuFichier(ObtenirFichierPourDate(_LogsPath, _DateActuelle));
                        if (ligne != null)
                            _FluxActuel = new MemoryStream(Text2Bytes(ligne + Environment.NewLine + "// archive sign : " + Crypte.Signer(ligne)));
                        else
                            _FluxActuel = new MemoryStream(Text2Bytes("// archive sign : " + Crypte.Signer(_DerniereLigneFichier)));
                    }
                    // Once this memory stream is drained, every further Read returns 0, which ends
                    // the stream.
                    lus = _FluxActuel.Read(buffer, offset, count);
                    break;
                case Mode.Normal:
                    // When the period has no file at all, this returns 0 straight away and the End
                    // step is never reached.
                    if (_FluxActuel == null && !OuvreFlux()) return 0;
                    lus = _FluxActuel.Read(buffer, offset, count);
                    if (lus == 0)
                    {
                        _FluxActuel.Close();
                        _FluxActuel = null;
                        // Moves to the next day; OuvreFlux then jumps ahead to the next file that
                        // exists.
                        _DateActuelle = _DateActuelle.AddDays(1d);
                        if (!OuvreFlux())
                        {
                            ChangeMode(Mode.End);
                            // The recursive call fills the same buffer with the End bytes, or
                            // below with the next file's bytes.
                            return Read(buffer, offset, count);
                        }
                        return Read(buffer, offset, count);
                    }
                    break;
            }
            return lus;
        }

        /// <summary>Ferme le flux</summary>
        public override void Close()
        {
            // The inner file or memory stream is closed too, so a reader closed mid-period leaves
            // no file handle open.
            base.Close();
            if (_FluxActuel != null)
            {
                _FluxActuel.Close();
                _FluxActuel = null;
            }
        }

        /// <summary>Sans effet</summary>
        public override void Flush() { }

        /// <summary>Non supporté</summary>
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }

        /// <summary>Non supporté</summary>
        public override void SetLength(long value) { throw new NotSupportedException(); }

        /// <summary>Non supporté</summary>
        public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        #endregion
    }
}

/*
 * Keeps an append-only audit trail in daily files under a log folder, where each line carries the
 * previous line's signature; the stamp of the last written line is kept in security.key, with
 * security.backup.key as a backup. The constructor opens both key files exclusively, finds the
 * next ID and the last signature by walking backwards through the trail files, then checks the
 * newest file and records each new defect as an operation 90 line. EnregistrementPiste runs under
 * a lock and writes the backup, then the new key, then the line; only after that does it advance
 * the ID and the signature. Extraction hands a reader over one terminal's folder to a callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace logger
{
    public class GestionnaireAuditNF525 : IGestionnaireAuditNF525
    {
        /// <summary>
        /// Serializes EnregistrementPiste and Close, so the key files, the ID and the chained
        /// signature change together and a close cannot interleave with a write.
        /// </summary>
        private readonly object AuditSync = new object();

        private string _LogPath = "";
        private int _NUR;
        /// <summary>
        /// Next line ID. At startup it becomes the last readable ID plus one, and stays 0 while no
        /// earlier line has been found.
        /// </summary>
        private int _IdentifiantContinu = 0;
        /// <summary>
        /// Bytes of the last stamp written, mirrored in security.key; VerifierIntegrite checks the
        /// newest line against it.
        /// </summary>
        private byte[] _CleSecurite = new byte[] { };
        /// <summary>
        /// Buffer with the current key's length, written over the backup file to blank it after
        /// each write.
        /// </summary>
        private byte[] _CleSecuriteBlanche = new byte[] { };
        /// <summary>
        /// Signature of the last line written, copied into the next line so that each line points
        /// back to its predecessor.
        /// </summary>
        private string _DerniereSignature;
        private string _NomFichierAudit;
        private StreamWriter _FichierPisteAudit;
        private FileStream _FichierSecuriteBackup;
        private FileStream _FichierSecurite;

        /// <summary>
        /// Raised after each recorded line, outside the lock.
        /// </summary>
        public event EventHandler NewEvent;

        public GestionnaireAuditNF525(int NUR, string LogPath)
        {
            this._NUR = NUR;
            this._LogPath = LogPath;

            Initialisation();
        }

        private void Initialisation()
        {
            try
            {
                if (!System.IO.Directory.Exists(_LogPath))
                    System.IO.Directory.CreateDirectory(_LogPath);

                // FileShare.None makes a second manager on the same folder fail to open; the
                // failure is wrapped in the exception thrown below.
                this._FichierSecurite = File.Open(Path.Combine(_LogPath, "security.key"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                this._FichierSecuriteBackup = File.Open(Path.Combine(_LogPath, "security.backup.key"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);

                this._CleSecurite = new byte[this._FichierSecurite.Length];
                this._FichierSecurite.Read(this._CleSecurite, 0, (int)this._FichierSecurite.Length);

                // On recupère le dernier identifiant, et aussi la dernière signature.
                string dernier_evt = null;
                string fichier_precedent = null;
                // Walks the trail files from newest to oldest until one of them yields an ID, so
                // an empty or unreadable newest file falls back to an earlier one.
                while (_IdentifiantContinu == 0)
                {
                    var derniere_fichier = LecteurPisteAuditNF525.ObtenirDernierFichierAvantUnAutreFichier(_LogPath, fichier_precedent);
                    if (derniere_fichier == null)
                        break;
                    fichier_precedent = derniere_fichier;

                    try
                    {
                        dernier_evt = LecteurPisteAuditNF525.ObtenirDerniereLigneDuFichier(derniere_fichier);
                        if (dernier_evt != null)
                        {
                            string[] matches = dernier_evt.Split('\t');
                            // Lines are tab-separated, with the ID first and the signature last; a
                            // last line "41\t…\tS" gives a next ID of 42 and a previous signature
                            // of S.
                            _IdentifiantContinu = Convert.ToInt32(matches[0]) + 1;
                            _DerniereSignature = matches[matches.Length - 1];
                        }
                    }
                    catch
                    {
                        // Fallback when the last line doesn't parse: keeps the ID of the last
                        // parsable line and leaves the signature unset. If no line parses, the
                        // loop moves on to the previous file.
                        using (StreamReader liseur = new StreamReader(File.Open(derniere_fichier, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                            while (!liseur.EndOfStream)
                            {
                                try
                                {
                                    string[] matches = liseur.ReadLine().Split('\t');
                                    _IdentifiantContinu = Convert.ToInt32(matches[0]) + 1;
                                }
                                catch
                                {
                                }
                            }
                    }
                }

                // On vérifie l'intégrité de la piste d'audit au démarrage de l'audit.
                VerifierIntegrite(LecteurPisteAuditNF525.ObtenirDernierFichierAvantUnAutreFichier(_LogPath, null), dernier_evt);
            }
            catch (Exception ex)
            {
                throw new Exception("erreur à l\'ouverture de la piste d\'audit NF525", ex);
            }
        }

        /// <summary>
        /// Returns a line's signature, which is its last tab field, or null for a null or empty
        /// line.
        /// </summary>
        private string ObtenirClePourUneLigne(string ligne)
        {
            if (ligne == null || ligne == "")
                return null;
            string[] details = ligne.Split('\t');
            return details[details.Length - 1];
        }

        /// <summary>
        /// Queues messages about the newest file, then writes each one into the trail as a defect.
        /// A file that exists is checked both for its last line against the key and for the
        /// signature chain across all of its lines.
        /// </summary>
        private void VerifierIntegrite(string dernier_fichier, string derniere_ligne)
        {
            HashSet<string> defauts_connus = new HashSet<string>();
            Queue<String> messages = new Queue<String>();

            // With no trail file, an empty key means nothing was ever written, while a present key
            // means files were removed.
            if (dernier_fichier == null)
            {
                if (_CleSecurite == null || _CleSecurite.Length == 0)
                    messages.Enqueue("!! aucune piste d'audit trouvée");
                else
                    messages.Enqueue("!! la piste d'audit a été effacée");

                // On reset le backup : soit il n'y avait aucune piste d'audit, soit elle a été supprimé.
                this._FichierSecuriteBackup.Seek(0, SeekOrigin.Begin);
                this._FichierSecuriteBackup.Write(this._CleSecuriteBlanche, 0, this._CleSecuriteBlanche.Length);
            }
            else
            {
                // Pour vérifier la dernière clé, car elle est particulière.
                var signature = "";
                try
                {
                    var ligne = new LigneAuditNF525(derniere_ligne);
                    signature = ligne.ObtenirChaineASigner();

                    // On vérifie tout d'abord que la clé de sécurité principale est valide
                    var cle = new byte[this._FichierSecuriteBackup.Length];
                    this._FichierSecuriteBackup.Seek(0, SeekOrigin.Begin);
                    this._FichierSecuriteBackup.Read(cle, 0, cle.Length);
                    // Recovers from a write that stopped after the new key was stored but before
                    // the line was appended. The backup still holds the previous key, so the
                    // backup is adopted when it is non-blank, differs from the key, and verifies
                    // the last line while the key does not.
                    if (cle.Length > 0)
                        if (!cle.All(b => b == 0) && !cle.SequenceEqual(this._CleSecurite))
                            if (!Crypte.Verifier(signature, this._CleSecurite) && Crypte.Verifier(signature, cle))
                                this._CleSecurite = cle;

                    if (_CleSecurite == null || _CleSecurite.Length == 0)
                        messages.Enqueue("!! la clé de sécurité de la piste d'audit a été effacée, nous ne pouvons garantir que les dernières entrées de la piste d'audit n'ont pas été supprimées");
                    else if (!Crypte.Verifier(signature, this._CleSecurite))
                        messages.Enqueue("!! la dernière ligne trouvée dans la piste d'audit ne correspond pas à la clé de sécurité : des données ont été supprimées de la piste d'audit");
                }
                catch
                {
                    messages.Enqueue("!! la dernière ligne trouvée dans la piste d'audit est erronée, elle a probablement été altérée");
                }

                using (StreamReader reader = new StreamReader(System.IO.File.Open(dernier_fichier, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8))
                {
                    int position = 0;
                    // The chain starts from the last signature of the file before the newest one,
                    // or "" if there is none, so the newest file's first line is checked against
                    // the previous file's tail.
                    var dernier_signature = ObtenirClePourUneLigne(LecteurPisteAuditNF525.ObtenirDerniereLigneDuFichier(LecteurPisteAuditNF525.ObtenirDernierFichierAvantUnAutreFichier(_LogPath, dernier_fichier))) ?? "";
                    while (!reader.EndOfStream)
                    {
                        var ligne = reader.ReadLine();
                        position++;

                        try
                        {
                            LigneAuditNF525 l = new LigneAuditNF525(ligne);

                            // Notes of earlier defect lines whose signatures verify are
                            // remembered, so a restart doesn't record the same defect again.
                            if (l.VerifierSignature())
                            {
                                if (l.Operation == OperationAuditNF525._90_DetectionDefautIntegrite)
                                    defauts_connus.Add(l.Notes);

                                if (l.DerniereSignature != dernier_signature)
                                    messages.Enqueue(string.Format("le report de la signature de la ligne #{0} de la piste d\'audit ne correspond pas avec la ligne précédente, des lignes ont pu être effacées (fichier {1}, position {2}) ", l.ID, dernier_fichier, position));
                            }
                            else
                            {
                                messages.Enqueue(string.Format("la ligne #{0} de la piste d\'audit a été altérée (fichier {1}, position {2}) ", l.ID, dernier_fichier, position));
                            }
                            // The chain goes on from this line's stored signature whether or not
                            // the line verified.
                            dernier_signature = l.Signature;
                        }
                        catch (Exception ex)
                        {
                            // Position counts lines from 1 within the file, including unreadable
                            // ones.
                            messages.Enqueue(string.Format("une ligne de la piste d\'audit est illisible : {0} (fichier {1}, position {2}) ", ex.Message, dernier_fichier, position));
                        }
                    }
                }
            }

            // Messages beginning with "!!" are recorded on every run; the others are recorded only
            // when no earlier defect line has the same notes.
            while (messages.Count > 0)
            {
                var message = messages.Dequeue();

                // Si on a pas identifié ce cas d'erreur pendant une des exécution précédente, on notifie dans la piste d'audit cet incident.
                if (message.StartsWith("!!") || !defauts_connus.Contains(message))
                    this.EnregistrementPiste(OperationAuditNF525._90_DetectionDefautIntegrite, null, "", "", "", message);
            }
        }

        public virtual void Close()
        {
            lock (AuditSync)
            {
                if (this._FichierPisteAudit != null)
                {
                    this._FichierPisteAudit.Close();
                    this._FichierPisteAudit = null;
                }

                if (this._FichierSecuriteBackup != null)
                {
                    this._FichierSecuriteBackup.Close();
                }

                if (this._FichierSecurite != null)
                {
                    this._FichierSecurite.Close();
                }
            }
        }

        /// <summary>
        /// Picks one file per UTC day and terminal, inside a year folder: a timestamp with NUR 3
        /// maps to &lt;yyyy&gt;/audit-nf525-&lt;yyyyMMdd&gt;-NUR3.log. The writer is reopened only
        /// when that name changes.
        /// </summary>
        private StreamWriter ObtenirSupportEnvoi(DateTime timestamp)
        {
            var nom_fichier = string.Format("audit-nf525-{0}-NUR{1}.log", timestamp.ToString("yyyyMMdd"), this._NUR);
            if (nom_fichier != this._NomFichierAudit)
            {
                try
                {
                    string dossier_annee = Path.Combine(_LogPath, timestamp.ToString("yyyy"));
                    if (!System.IO.Directory.Exists(dossier_annee))
                        System.IO.Directory.CreateDirectory(dossier_annee);

                    if (this._FichierPisteAudit != null)
                        this._FichierPisteAudit.Close();

                    // Opening in append mode keeps earlier lines. FileShare.Read lets the
                    // integrity check and Extraction read while the file is open, and AutoFlush
                    // puts each line on disk straight away.
                    this._FichierPisteAudit = new StreamWriter(System.IO.File.Open(Path.Combine(dossier_annee, nom_fichier), FileMode.Append, FileAccess.Write, FileShare.Read), Encoding.UTF8);
                    this._FichierPisteAudit.AutoFlush = true;
                    this._NomFichierAudit = nom_fichier;
                }
                catch (Exception ex)
                {
                    throw new Exception("Impossible d'ouvrir le fichier de la piste d'audit NF525", ex);
                }
            }

            return this._FichierPisteAudit;
        }

        /// <summary>
        /// Appends one signed line. Any failure while writing restores the previous key and
        /// rethrows without advancing the state, so the next call reuses the same ID.
        /// </summary>
        public void EnregistrementPiste(OperationAuditNF525 operation, string descriptif, string utilisateur, string terminal, string informations, string notes)
        {
            LigneAuditNF525 l;

            lock (AuditSync)
            {
                // The line gets the current ID, the UTC time and the previous signature; its own
                // signature becomes the new stamp.
                l = new LigneAuditNF525(
                      this._IdentifiantContinu,
                      DateTime.UtcNow,
                      operation,
                      descriptif,
                      informations,
                      notes,
                      utilisateur,
                      terminal,
                      this._DerniereSignature
                  );

                var stamp = l.SignerAuFormatBytes();
                var str = l.ToString();
                ULog.AppLog.Debug("AUDIT NF525: " + str);
                var output = this.ObtenirSupportEnvoi(DateTime.UtcNow);

                try
                {
                    // On fait un backup préalable.
                    this._FichierSecuriteBackup.Seek(0, SeekOrigin.Begin);
                    // The previous key goes into the backup before security.key is overwritten,
                    // which lets startup recover if the process stops between storing the key and
                    // appending the line.
                    this._FichierSecuriteBackup.Write(this._CleSecurite, 0, this._CleSecurite.Length);
                    this._FichierSecuriteBackup.Flush();

                    // On écrit le stamp dans le fichier.
                    this._FichierSecurite.Seek(0, SeekOrigin.Begin);
                    this._FichierSecurite.Write(stamp, 0, stamp.Length);
                    this._FichierSecurite.Flush();

                    // Truncation keeps a shorter stamp from leaving bytes of an older, longer key
                    // at the end of the file.
                    if (this._FichierSecurite.Length != stamp.Length)
                        this._FichierSecurite.SetLength(stamp.Length);

                    output.WriteLine(str);
                }
                catch
                {
                    // La ligne n'a pas été écrite : on remet la clé précédente dans le fichier.
                    this._FichierSecurite.Seek(0, SeekOrigin.Begin);
                    // Puts back the previous key when the line couldn't be written, so the key
                    // keeps matching the file's last line.
                    this._FichierSecurite.Write(this._CleSecurite, 0, this._CleSecurite.Length);
                    this._FichierSecurite.SetLength(this._CleSecurite.Length);
                    this._FichierSecurite.Flush();
                    throw;
                }
                finally
                {
                    // On efface le backup
                    if (_CleSecuriteBlanche.Length != _CleSecurite.Length)
                        _CleSecuriteBlanche = new byte[_CleSecurite.Length];

                    // Blanks the backup whatever the outcome, so a non-blank backup at startup
                    // signals an interrupted write. The blank buffer is resized whenever the key
                    // length changes.
                    this._FichierSecuriteBackup.Seek(0, SeekOrigin.Begin);
                    this._FichierSecuriteBackup.Write(this._CleSecuriteBlanche, 0, this._CleSecuriteBlanche.Length);
                    this._FichierSecuriteBackup.Flush();

                    if (this._FichierSecuriteBackup.Length != this._CleSecurite.Length)
                        this._FichierSecuriteBackup.SetLength(this._CleSecurite.Length);
                }

                // Reached only on success: the stamp becomes the key, and the ID and the chained
                // signature advance.
                this._CleSecurite = stamp;
                this._IdentifiantContinu++;
                this._DerniereSignature = l.Signature;
            }

            if (NewEvent != null)
                NewEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// With NUR -1, the terminal comes from the log folder's name: "…/7" gives 7, while "local"
        /// keeps -1. Any other name fails int.TryParse, which sets NUR to 0. The reader opens the
        /// sibling folder for that terminal.
        /// </summary>
        public void Extraction(AuditNF525ExtractEventHandler onExtract, int NUR, DateTime? date_debut = null, DateTime? date_fin = null)
        {
            if (NUR == -1)
            {
                string final = Path.GetFileName(this._LogPath);
                if (final != "local")
                    int.TryParse(final, out NUR);
            }

            using (var lecteur = new LecteurPisteAuditNF525(Path.Combine(Path.GetFullPath(Path.Combine(this._LogPath, "..")), NUR == -1 ? "local" : NUR.ToString()), date_debut, date_fin))
            {
                // The reader is disposed once the callback returns, so all reading must finish
                // inside it.
                onExtract(lecteur);
            }
        }
    }
}

/*
 * Models one written log line: its date, instance, level, entry message, exception chain and
 * already encoded text. LogAttribute adds key/value pairs that render after a tab as
 * "[key:value]". The constructor picks a PertinentException from the chain, and Message, ErrorNo,
 * iErrorNo and NoAndMessage read from it. ExMessage instead walks the whole chain through
 * ExtendMessage.
 */
using LoadResources;
using System;
using System.Collections.Generic;
using System.Text;

namespace logger
{
    /// <summary>
    /// Une attribut donné à une ligne de log
    /// </summary>
    public class LogAttribute
    {
        /// <summary>
        /// Cle
        /// </summary>
        public readonly string Key;
        /// <summary>
        /// Value
        /// </summary>
        public readonly string Value;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="key">Cle</param>
        /// <param name="value">Valeur</param>
        public LogAttribute(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Affiche l'attribut sous forme d'une chaine
        /// </summary>
        /// <param name="tmpStr">Résultat</param>
        public void RenderTo(StringBuilder tmpStr)
        {
            // Example: key "user" and value "x" append "\t[user:x]"; ':' or ']' inside them is
            // written as is.
            tmpStr.Append('\t');
            tmpStr.Append('[');
            tmpStr.Append(Key);
            tmpStr.Append(':');
            tmpStr.Append(Value);
            tmpStr.Append(']');
        }

        /// <summary>
        /// Retourne la clé pour identifier l'attribut
        /// </summary>
        public override string ToString()
        {
            return Key;
        }
    }

    /// <summary>
    /// Une ligne de log
    /// </summary>
    public class LogLine
    {
        /// <summary>
        /// Numero d'erreur. Fonction des exceptions prise en compte pour produire cette ligne
        /// </summary>
        public string ErrorNo
        {
            get
            {
                // A number is given only when the pertinent exception is a FENBEZO_Exception whose
                // IdErr is non-zero; every other case gives "".
                if (this.PertinentException != null && (this.PertinentException is FENBEZO_Exception) && ((FENBEZO_Exception)this.PertinentException).UError.IdErr != 0)
                    return ((FENBEZO_Exception)this.PertinentException).UError.HexaNoErr;
                return "";
            }
        }

        /// <summary>
        /// Numero d'erreur au format entier. Fonction des exceptions prise en compte pour produire cette ligne
        /// </summary>
        public int iErrorNo
        {
            get
            {
                // Same test as ErrorNo, giving 0 instead of "".
                if (this.PertinentException != null && (this.PertinentException is FENBEZO_Exception) && ((FENBEZO_Exception)this.PertinentException).UError.IdErr != 0)
                    return ((FENBEZO_Exception)this.PertinentException).UError.IdErr;
                return 0;
            }
        }

        /// <summary>
        /// Message d'erreur. Fonction des exceptions prise en compte pour produire cette ligne
        /// </summary>
        public string Message
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (this.EntryMsg != null)
                    sb.Append(this.EntryMsg);
                if (this.PertinentException != null)
                {
                    // Example: EntryMsg "Save" with a plain exception "boom" gives "Save : boom".
                    // Without EntryMsg it is just "boom", and with neither it is "".
                    if (sb.Length > 0)
                        sb.Append(" : ");
                    // A FENBEZO_Exception shows its UError title rather than its Message, whatever
                    // its number.
                    if (this.PertinentException is FENBEZO_Exception)
                        sb.Append(((FENBEZO_Exception)this.PertinentException).UError.Titre);
                    else sb.Append(this.PertinentException.Message);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Numero d'erreur suivi du message d'erreur. Fonction des exceptions prise en compte pour produire cette ligne
        /// </summary>
        public string NoAndMessage
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (this.EntryMsg != null)
                    sb.Append(this.EntryMsg);
                if (this.PertinentException != null)
                {
                    if (sb.Length > 0)
                        sb.Append(" : ");
                    if (this.PertinentException is FENBEZO_Exception)
                    {
                        FENBEZO_Exception except = this.PertinentException as FENBEZO_Exception;
                        // Example: "Save : " followed by HexaNoErr, " : " and Titre. With IdErr 0
                        // only the title follows, as in Message.
                        if (except.UError.IdErr != 0)
                        {
                            sb.Append(except.UError.HexaNoErr);
                            sb.Append(" : ");
                            sb.Append(except.UError.Titre);
                        }
                        else
                            sb.Append(except.UError.Titre);
                    }
                    else sb.Append(this.PertinentException.Message);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Retourne un message contenant un Chainage du message d'exception , ses inner exceptions et leurs stack traces
        /// </summary>
        /// <param name="FinalException">L'insetnce d'excpetion</param>
        /// <returns></returns>
        public static string ExtendMessage(Exception FinalException)
        {
            if (FinalException == null) return "";
            int level = 0;
            StringBuilder sb = new StringBuilder();
            sb.Append(FinalException.Message);
            // The top exception's stack trace is bracketed only when present, while inner ones
            // always get brackets, left empty when their trace is null.
            if (FinalException.StackTrace != null)
            {
                sb.Append(" [");
                sb.Append(FinalException.StackTrace);
                sb.Append("]");
            }
            Exception exception = FinalException;
            while (exception.InnerException != null)
            {
                sb.AppendLine();
                // Each inner level is indented two more spaces than the one before, starting at
                // none. Example: A wrapping B wrapping C gives "A [..]", then "->B [..]", then "
                // ->C [..]", each on a new line.
                for (int i = 0; i < level; i++) { sb.Append("  "); }
                sb.Append("->");
                sb.Append(exception.InnerException.Message);
                sb.Append(" [");
                sb.Append(exception.InnerException.StackTrace);
                sb.Append("]");
                exception = exception.InnerException;
                level++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Message d'erreur. Utilise toutes les exceptions
        /// </summary>
        public string ExMessage
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (this.EntryMsg != null)
                    sb.Append(this.EntryMsg);
                if (this.FinalException != null)
                {
                    if (sb.Length > 0)
                        sb.Append(" : ");
                    // Uses FinalException rather than PertinentException, so every level of the
                    // chain appears.
                    sb.Append(ExtendMessage(this.FinalException));
                }
                return sb.ToString();
            }
        }

        internal LogLine(ULog log, Exception FinalException, DateTime Date, string Instance, string logEntryMsg, LogLevel logLevel, string logLineEncoded)
        {
            this.LogLineEncoded = logLineEncoded;
            this.Log = log;
            this.FinalException = FinalException;
            this.Date = Date;
            this.Instance = Instance;
            this.Level = logLevel;
            this.EntryMsg = logEntryMsg;

            if (FinalException == null)
            {
                this.PertinentException = null;
                return;
            }

            // prends la cause de tout, ou la première FENBEZO_Exception de la chaîne en partant de la cause
            Exception[] listeExceptions = GetExceptionsFirstToEnd();
            if (listeExceptions.Length > 0)
            {
                this.PertinentException = listeExceptions[0];
                foreach (Exception ex in listeExceptions)
                {
                    // Scanning from the root cause outward, the first FENBEZO_Exception found
                    // replaces the root cause; with none, the root cause stays. Example:
                    // Outer(FENBEZO_Exception) wrapping Mid wrapping Root gives Outer.
                    if (ex is FENBEZO_Exception)
                    {
                        this.PertinentException = ex;
                        break;
                    }
                }
            }
            else
            {
                this.PertinentException = null;
            }
        }

        /// <summary>
        /// Retourne la liste des exceptions en commençant par la cause de tout à la dernière exception.
        /// </summary>
        public Exception[] GetExceptionsFirstToEnd()
        {
            List<Exception> listeExceptions = new List<Exception>();
            listeExceptions.AddRange(GetExceptionsEndToFirst());
            // Fills the array from its end, so the innermost exception lands at index 0.
            Exception[] listException = new Exception[listeExceptions.Count];
            int indice = listeExceptions.Count - 1;
            foreach (Exception ex in listeExceptions)
            {
                listException[indice--] = ex;
            }
            return listException;
        }

        /// <summary>
        /// Retourne la liste des exceptions en commençant par la dernière exception à la cause de tout.
        /// </summary>
        public Exception[] GetExceptionsEndToFirst()
        {
            List<Exception> liste = new List<Exception>();
            Exception curr = FinalException;
            while (curr != null)
            {
                // Stops when the same exception object appears again, so a cycle of InnerException
                // links can't loop forever.
                if (liste.Contains(curr))
                    break;
                liste.Add(curr);
                curr = curr.InnerException;
            }
            return liste.ToArray();
        }

        /// <summary>
        /// Retourne la ligne de log sous forme encodée
        /// </summary>
        public override string ToString()
        {
            // Returns the encoded text given to the constructor, unchanged.
            return this.LogLineEncoded;
        }

        /// <summary>
        /// Log dans lequel a ete enregistre cette ligne
        /// </summary>
        public readonly ULog Log;
        /// <summary>
        /// La date associee a la ligne de log
        /// </summary>
        public readonly DateTime Date;
        /// <summary>
        /// Instance associee a la ligne de log
        /// </summary>
        public readonly string Instance;
        /// <summary>
        /// Niveau de log de cette ligne
        /// </summary>
        public readonly LogLevel Level;
        /// <summary>
        /// Message d'entrée pour cette ligne
        /// </summary>
        public readonly string EntryMsg;
        /// <summary>
        /// L'exception la plus pertinente
        /// <br>Elle peut être nulle si il n'y a pas d'exception.</br>
        /// <br>Sinon elle permet de considérer la ligne comme un message d'erreur formaté</br>
        /// </summary>
        public readonly Exception PertinentException;
        /// <summary>
        /// L'exception d'origine si il y en a une
        /// </summary>
        public readonly Exception FinalException;
        /// <summary>
        /// La ligne de log sous forme d'une chaine encodée
        /// </summary>
        public readonly string LogLineEncoded;
    }
}

/*
 * Opens and closes a POP3 session over TCP. Connect opens the socket, checks the server greeting,
 * then sends USER and PASS. Every reply goes through _Answer, which reads one line and throws an
 * IOException unless it starts with "+OK". Disconnect sends QUIT and closes the socket even if
 * QUIT fails.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using LoadResources;
using NetworkLayer.Interfaces;

namespace NetworkLayer.Utilitaires.MailClients
{
    /// <summary>
    /// Session POP3 (RFC 1939) sur l'hôte de l'URL (port 110 par défaut).
    /// </summary>
    public class Pop3MailClient
    {
        private TcpClient _Client;
        private StreamReader _Reader;
        private Stream _Stream;

        /// <summary>
        /// Se connecte et s'identifie (USER/PASS) ; lève une IOException avec la réponse du
        /// serveur si elle n'est pas +OK.
        /// </summary>
        public void Connect(ICancelableTraitment Traitment, VNWURL URL)
        {
            Traitment.CancelCheck();
            _Client = new TcpClient();
            try
            {
                // A port of 0 means none was given, so 110 is used.
                _Client.Connect(URL.Host, URL.Port > 0 ? URL.Port : 110);
                _Stream = _Client.GetStream();
                _Reader = new StreamReader(_Stream, Encoding.ASCII);
                // The server sends its greeting before any command is written.
                _Answer();
                Traitment.CancelCheck();
                _Command("USER " + URL.User);
                _Command("PASS " + URL.Password);
            }
            catch
            {
                // On any failure, including a cancel, the socket is dropped so that Disconnect
                // does nothing.
                _Client.Close();
                _Client = null;
                throw;
            }
        }

        /// <summary>Termine la session (QUIT) et ferme la connexion.</summary>
        public void Disconnect(ICancelableTraitment Traitment)
        {
            if (_Client == null)
                return;
            try
            {
                _Command("QUIT");
            }
            finally
            {
                _Client.Close();
                _Client = null;
            }
        }

        private void _Command(string Line)
        {
            byte[] data = Encoding.ASCII.GetBytes(Line + "\r\n");
            _Stream.Write(data, 0, data.Length);
            _Answer();
        }

        private void _Answer()
        {
            string answer = _Reader.ReadLine();
            // A null line means the server closed the connection.
            if (answer == null || !answer.StartsWith("+OK"))
                throw new IOException(LoadPack.StringFormat("Le serveur POP3 a répondu : {0}", answer ?? LoadPack.Translate("connexion fermée")));
        }
    }
}

namespace NetworkLayer.Comm
{
    /// <summary>
    /// Un paquet du protocole : une commande et son argument texte pour une requête, un code
    /// réponse (250 = succès) pour une réponse.
    /// </summary>
    public class VNWPacket
    {
        public string Query { get; protected set; } = "";
        public string Datas { get; protected set; } = "";
        public VNWCrypting Crypting { get; protected set; } = VNWCrypting.None;
        public int AnswerCode { get; set; }

        /// <summary>
        /// Requête Query ; Datas (facultatif) est envoyé tel quel comme argument.
        /// </summary>
        public static VNWPacket BuildQuery(string Query, string Datas = "")
        {
            return new VNWPacket { Query = Query, Datas = Datas ?? "" };
        }

        public void SetEncryption(VNWCrypting Crypting)
        {
            this.Crypting = Crypting;
        }
    }
}

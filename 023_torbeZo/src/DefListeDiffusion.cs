namespace torbeZo
{
    /// <summary>
    /// Liste de diffusion du ticket par e-mail (MetierClient.TicketParMail).
    /// </summary>
    public enum DefListeDiffusion : long
    {
        Client = MetierClient.TicketParMail,
    }
}

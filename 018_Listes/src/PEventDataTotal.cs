/*
 * Defines the handler signature for events that carry EventDataTotalArgs, in the
 * sender-and-arguments pattern.
 */
namespace Listes
{
    public delegate void PEventDataTotal(object sender, EventDataTotalArgs e);
}

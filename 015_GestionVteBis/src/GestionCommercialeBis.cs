namespace GestionVteBis
{
}

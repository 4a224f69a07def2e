/*
 * Names four database engines; values run 0 to 3 as declared.
 */
namespace LienSGBDM
{
    public enum TypeSGBDM
    {
        SqlServer,
        Oracle10,
        MySQL5,
        PostgreSql8
    }
}

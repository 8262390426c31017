/*
 * Lists the supported database engines, with SqlServer as zero and the others numbered in order.
 */
namespace LienSGBDM
{
    public enum TypeSGBDM { SqlServer = 0, Oracle10, MySQL5, PostgreSql8 } ;
}

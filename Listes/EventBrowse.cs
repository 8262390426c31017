namespace Listes
{
}

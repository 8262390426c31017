/*
 * Recent season labels, newest first, round-tripped through XML in the user's parameters.
 */
using Listes;
using RepGestionSQL;
using System.Collections.Generic;
using TemplateObjet;

namespace LanveTo.Saison
{
    public class ListRecante : SerializableXml<ListRecante>
    {
        public List<string> Liste = new List<string>();
    }
}

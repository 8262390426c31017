/*
 * Serializable holders for saved dynamic filters. DynamiqueSave pairs an Id with its filter XML
 * text. DynamiqueSaves is a dictionary of such saves, which Filter.LoadFromXML keys by each save's
 * Id, and it also carries a name, a numeric Id and an include or exclude mode.
 */
using System;
using TemplateObjet;
using Filters.Extractor;
namespace Filters.Dynamique
{
    [Serializable()]
    public class DynamiqueSave
    {
        public String Id = "";
        public String XMLFilter="";
        public DynamiqueSave()
        {
            
        }
        public DynamiqueSave(String Id,String XMLFilter)
        {
            this.Id=Id;
            this.XMLFilter=XMLFilter;
        }
    }
    [Serializable()]
    public class DynamiqueSaves:DictionaryBis<String,DynamiqueSave>
    {
        public String Name="";
        public Filter.FilterMode FilterMode = Filter.FilterMode.Include;
        public int Id=0;
        public DynamiqueSaves() { }
        public DynamiqueSaves(String Name,int Id)
        {
            this.Id=Id;
            this.Name=Name;
        }
    }
}

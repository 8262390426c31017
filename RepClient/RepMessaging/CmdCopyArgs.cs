/*
 * XML-serializable arguments for a copy command: a table name and a condition, both empty strings
 * when built without arguments.
 */
using System.Xml.Serialization;

using TemplateObjet;

namespace RepClient.RepMessaging
{
   public class CmdCopyArgs : SerializableXml<CmdCopyArgs>
   {
      public string  Table = "";
      public string  Condition = "";
      public CmdCopyArgs() { }
      public CmdCopyArgs(string Table, string Condition)
      {
         this.Table     = Table;
         this.Condition = Condition;
      }
   }
}

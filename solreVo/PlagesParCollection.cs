/*
 * Feeds codes to the base class's accumulator one collection at a time and writes the accumulated
 * Plage text to the journal, prefixed by headerTxt formatted with that collection's number.
 */
using RepGestionBase.Utilitaire;

namespace solreVo
{
   public class PlagesParCollection : DalvaFen.Utilitaires.PlagesText
   {
      private LogWriter _Journal;
      private string lastCollection = "";
      private string headerTxt = "";

      public PlagesParCollection(LogWriter Journal, string HeaderTxt)
      {
         _Journal = Journal;
         headerTxt = HeaderTxt;
      }

      public void AddCode(string NoCollection, long Code)
      {
         // A change of collection flushes the previous group first, so codes from different
         // collections never share one journal line.
         if (NoCollection != lastCollection)
         {
            if (Plage != "")
               _Journal.Add(LoadResources.LoadPack.StringFormat(headerTxt, lastCollection) + Plage);
            Clear();
            lastCollection = NoCollection;
         }
         base.AddCode(Code);
      }

      /// <summary>
      /// Call after the last AddCode; otherwise the final collection's text is never written.
      /// </summary>
      public void Finish()
      {
         if (Plage != "")
            _Journal.Add(LoadResources.LoadPack.StringFormat(headerTxt, lastCollection) + Plage);
      }
   }
}

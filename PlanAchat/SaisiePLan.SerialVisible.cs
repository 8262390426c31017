using System;
using System.Collections.Generic;

namespace PlanAchat
{
    public partial class SaisiePLan : ObnoTor.VForm
    {

        public class Serial_Visible : TemplateObjet.SerializableXml<Serial_Visible>// CLASSE POUR  SERIALIZED
        {
            public  List<Boolean> Visible= null;
            // CONSTRUCTEUR POUR  SERIALIZED EN PARAMETRE LES DATA
            public Serial_Visible(List<Boolean> Visible)  
            {
                // Stores the caller's list as is, so later changes to it show up here.
                this.Visible=Visible;
            }
            // constructeur vide

            public Serial_Visible() 
            {
                // Parameterless constructor starts with an empty list rather than null, so a
                // freshly made instance can be filled or saved without a null check.
                Visible=new List<Boolean>();
            }

         }
     }
}

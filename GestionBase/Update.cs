/*
 * Builds replication instructions for photo sequences: an insert of a new sequence whose name is
 * lower-cased, and updates that attach a sequence number either to one row of any table or to
 * every criterion row of a model. Both update builders return null when the row key is an empty
 * string. They send the %nil% marker instead of writing 0 when the sequence number is zero.
 */
using System;
using DalvaFen;
using logger;
using IOLicence;

using RepGestionSQL;

using RepGestionBase;
using RepGestionBase.Replication;
using LoadResources;
using Parametre;
using Filters;

using System.Drawing.Imaging;
using TemplateObjet;

namespace GestionBase
{
    public partial class Update
    {
        public static InstructionInsert SequencePhoto(string Nom)
        {
            return new InstructionInsert("SequencePhoto", new Field[] { new Field("nom",Nom.ToLower()) });
        }
        /// <summary>
        /// Table and Field name the target table and column, and NoInterne picks the row; neither
        /// name is checked here.
        /// </summary>
        public static InstructionUpdate SequencePhoto(string Table, string Field, string NoInterne, long NoSequencePhoto)
        {
            if (NoInterne == "")
                return null;

            string sNoSequencePhoto = "";
            if (NoSequencePhoto == 0)
            {
                sNoSequencePhoto = "%nil%";
            }
            else
            {
                sNoSequencePhoto = NoSequencePhoto.ToString();
            }
            return new InstUpdateNoInterne(Table,new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field(Field,sNoSequencePhoto) },NoInterne);
        }
        /// <summary>
        /// Same null-on-empty-key and zero-to-%nil% rules as the per-table builder above, applied
        /// to the critmod table.
        /// </summary>
        public static InstructionUpdate SequencePhotoModele(string NoInterne, long NoSequencePhoto)
    {
        if (NoInterne == "")
            return null;

        string sNoSequencePhoto = "";
        if (NoSequencePhoto == 0)
        {
            sNoSequencePhoto = "%nil%";
        }
        else
        {
            sNoSequencePhoto = NoSequencePhoto.ToString();
        }
        // The condition widens one criterion row to all rows of its model, and '{0}' is paired
        // with the no_critmod field that holds NoInterne. For NoInterne 12, the innermost query
        // reads the no_modele of row 12, and every critmod row with that no_modele gets the
        // sequence.
        InstructionUpdateWithCondition instUpdateNointerne = new InstructionUpdateWithCondition("Critmod",
            new Field[] { new Field("no_sequencephoto", sNoSequencePhoto) }, "no_critmod IN(SELECT no_critmod FROM critmod WHERE no_modele IN(SELECT no_modele FROM critmod WHERE no_critmod = '{0}'))",
                                                                                       new Field[] { new Field("no_critmod",NoInterne) } );
        // Erreur is cleared on this instruction only; the per-table SequencePhoto builder never
        // sets it.
        instUpdateNointerne.Erreur = false;
        return instUpdateNointerne;
    }
    }
}

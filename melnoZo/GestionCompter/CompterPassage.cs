/*
 * Turns decoded counter records into write instructions for the compterpassage table.
 * CompterPassage copies each DonneeCompter into a TCompterPassage, marks them all new and asks the
 * collection for its instructions. Each TCompterPassage emits one instruction keyed on shop,
 * machine, sensor, date and hour. Property setters set _Modifier only when a value actually
 * changes.
 */
using System;
using GestionBase.ClassWrite;
using DalvaFen;
using RepGestionBase.Metier;
using RepGestionBase.Replication;

namespace melnoZo.GestionCompter
{
    public class CompterPassage : TemplateMetierBasic<DonneeCompter>
    {
        /// <summary>
        /// Every record is written with quarantine set to DeQuarantaine, and Mo_Magasin is copied
        /// into No_Magasin.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            TCompterPassages comptpass = new TCompterPassages();

            foreach (DonneeCompter donnee in ListNormal)
            {
                TCompterPassage comptpas = new TCompterPassage();
                comptpas.Date = donnee.Date;
                comptpas.Heure = donnee.Heure;
                comptpas.IdCapteur = donnee.IdCapteur;
                comptpas.IdMachine = donnee.IdMachine;
                comptpas.No_Magasin = donnee.Mo_Magasin;
                comptpas.Passage = donnee.Passage;
                comptpas.Quarantaine = TypeQuarantaine.DeQuarantaine;
                comptpas.Sens = donnee.Sens;

                comptpass.Add(comptpas);
            }



            // ForceNew is called once all items have been added and before the instructions are
            // built.
            comptpass.ForceNew();
            return comptpass.InstructionWrite();
        }

        public override void Load(params object[] Param)
        {
        }
    }

    /// <summary>
    /// Defaults are bidirectional, zero passages and DateTime.MinValue for both times; Enregistre
    /// skips a record with Passage 0 unless a row is already stored for it.
    /// </summary>
    public class DonneeCompter
    {
        public TSens Sens = TSens.Bidirectionnel;
        public int Passage = 0;
        public DateTime Date = DateTime.MinValue;
        public DateTime Heure = DateTime.MinValue;
        public int IdMachine = 0;
        public int IdCapteur = 0;
        public string Mo_Magasin = "";
    }

    public class TCompterPassages : GestionBase.ClassWrite.TClassWrites<TCompterPassage>
    {

    }
    /// <summary>
    /// Each property writes its _C_ field and sets _Modifier only on a real change, so assigning
    /// the same value again leaves the flag unchanged.
    /// </summary>
    public class TCompterPassage : TClassWrite
    {
        public string No_Magasin
        {
            get { return _C_No_Magasin; }
            set
            {
                if (_C_No_Magasin != value)
                {
                    _C_No_Magasin = value;
                    _Modifier = true;
                }
            }
        }

        public int IdMachine
        {
            get { return _C_IdMachine; }
            set
            {
                if (_C_IdMachine != value)
                {
                    _C_IdMachine = value;
                    _Modifier = true;
                }
            }
        }

        public int IdCapteur
        {
            get { return _C_IdCapteur; }
            set
            {
                if (_C_IdCapteur != value)
                {
                    _C_IdCapteur = value;
                    _Modifier = true;
                }
            }
        }

        public TSens Sens
        {
            // Sens and Quarantaine are stored as ints and cast back to their enums on read.
            get { return (TSens)_C_Sens; }
            set
            {
                if (_C_Sens != (int)value)
                {
                    _C_Sens = (int)value;
                    _Modifier = true;
                }
            }
        }

        public DateTime Date
        {
            get { return _C_Date; }
            set
            {
                if (_C_Date != value)
                {
                    _C_Date = value;
                    _Modifier = true;
                }
            }
        }

        public DateTime Heure
        {
            get { return _C_Heure; }
            set
            {
                if (_C_Heure != value)
                {
                    _C_Heure = value;
                    _Modifier = true;
                }
            }
        }

        public int Passage
        {
            get { return _C_Passage; }
            set
            {
                if (_C_Passage != value)
                {
                    _C_Passage = value;
                    _Modifier = true;
                }
            }
        }
        public TypeQuarantaine Quarantaine
        {
            get { return (TypeQuarantaine)_C_Quarantaine; }
            set
            {
                if (_C_Quarantaine != (int)value)
                {
                    _C_Quarantaine = (int)value;
                    _Modifier = true;
                }
            }
        }

        internal String _I_No_CompterPassage = "";
        internal String _C_No_Magasin = "";
        internal int _C_IdMachine = 0;
        internal int _C_IdCapteur = 0;
        internal int _C_Sens = 0;
        internal DateTime _C_Date = DateTime.MinValue;
        internal DateTime _C_Heure = DateTime.MinValue;
        internal int _C_Passage = 0;
        internal int _C_Quarantaine = 0;


        public override RepGestionBase.Replication.Instructions InstructionWrite()
        {
            // AutoClean runs before the fields are collected.
            AutoClean();

            Fields Champs = new Fields();

            AutoFields(Champs);

            //-- changerformat heure                                  ------//
            //-- attention valeur insert dans fichier autoclean       ------//
            //--                                                      ------//
            Field fhr = Champs.ReturnObject("heure");

            // After AutoFields, the heure field is replaced by its SQL date-time string, the same
            // format Enregistre uses to build its keys.
            fhr.Value = StringSQL.FormatSQLDateTime(Heure);

            // The five listed columns identify the row, and the remaining fields in Champs supply
            // the values.
            InstInsToUpdate instr = new InstInsToUpdate("compterpassage",
                                                        new string[] { "no_magasin", "idmachine", "idcapteur", "date", "heure" },
                                                        Champs);

            Instructions instrs = new Instructions();
            instrs.Add(instr);

            return instrs;
        }
    }

    
}

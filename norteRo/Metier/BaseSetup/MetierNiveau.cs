/*
 * Handles one row of a numbered level table, niveau1 to niveau4, whose only edited column is the
 * label. The constructor range-checks the number and then calls NewMetier(). NewClass names the
 * table from that number, and LoadFromNiveau builds its filter from it: level 4 and "7" give
 * "niveau4.no_niveau4 = 7", and text that does not parse gives 0.
 */
using System;
using LoadResources;
using GestionBase;
using DalvaFen.Constantes;
using RepMetier;

using logger;

namespace norteRo.Metier.BaseSetup
{
    public class MetierNiveau : CMetier
    {
        TClassTable _Niveau = null;
        /// <summary>
        /// Level number 1 to 4, set in the constructor and read by NewClass.
        /// </summary>
        byte _NumeroNiveau = 0;

        public MetierNiveau(byte NumeroNiveau)
            : this(null, NumeroNiveau)
        {
        }

        public MetierNiveau(System.Collections.Generic.List<PluginMetier> PluginMetiers, byte NumeroNiveau)
            : base(PluginMetiers, false)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
            _NumeroNiveau = NumeroNiveau;
            // Values outside 1 to 4 throw UEG_Exception before NewMetier() is called.
            if (_NumeroNiveau < 1 || _NumeroNiveau > 4)
                throw new UEG_Exception(0x10000A2, new object[] { LoadPack.Translate("Le niveau doit être comprise entre 1 et 4") }); ;
            NewMetier();
        }
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Niveau = new TClassTable(Parent, new Ref_Niveau(_NumeroNiveau), ContexteCMetier);
            return new TClassTable[] { _Niveau };
        }

        public string GetNiveauLibelle()
        {
            return (string)_Niveau["libelle"];
        }

        public void SetNiveauLibelle(string Libelle)
        {
            // Stored trimmed and lowercased; a null argument throws at Trim.
            _Niveau["libelle"] = Libelle.Trim().ToLower();
        }

        public static MetierNiveau LoadFromNiveau(RepGestionBase.ContexteMetier Contexte, byte NumeroNiveau, string No_Niveau, System.Collections.Generic.List<PluginMetier> PluginMetiers)
        {
            MetierNiveau Metier = new MetierNiveau(PluginMetiers, NumeroNiveau);
            long Numero;
            long.TryParse(No_Niveau, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out Numero);
            Metier.Load(Contexte, new ChampWhere("niveau" + NumeroNiveau.ToString(), "niveau" + NumeroNiveau.ToString() + ".no_niveau" + NumeroNiveau.ToString() + " = " + Numero.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            return Metier;
        }

        public override System.Collections.Generic.List<int> ListCheckData()
        {
            System.Collections.Generic.List<int> RetVal = new System.Collections.Generic.List<int>();
            // Code 1 marks a label equal to ""; a null label adds nothing.
            if (GetNiveauLibelle() == "")
                RetVal.Add(1);
            return RetVal;
        }

        class Ref_Niveau : TRefTable
        {
            public Ref_Niveau(byte NumeroNiveau)
                : base("niveau" + NumeroNiveau.ToString())
            {
                // Building this table forces its quarantaine column to TypeRW.Lecture.
                EvConstruction += (sender, e) =>
                    {
                        e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
                    };
            }
        }
    }
}

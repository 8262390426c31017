/*
 * Represents a card type: its label, its serialised options, the stores it applies to and its
 * selectors. Loading builds the option object from the XML in ParamObject and falls back to a
 * plain TOptionCarte. Writing can remove existing store links before the base write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RepGestionBase.Replication;
using RepGestionBase;
using TemplateObjet;
using GestionBase.Carte;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class TTypeCarte : TClassWrite
    {
        internal string _I_No_TypeCarte = "";

        internal string _C_Libelle;
        internal string _C_ParamObject;

        internal TCarteMagasins _CarteMagasins = new TCarteMagasins();
        internal TSelecteurs _Selecteurs = new TSelecteurs();

        /// <summary>
        /// Built once in Construction and exposed read-only; ParamObject holds its serialised form.
        /// </summary>
        private GestionBase.Carte.TOptionCarte _OptionCarte = null;

        public TOptionCarte OptionCarte { get { return _OptionCarte; } }
        public TSelecteurs Selecteurs { get { return _Selecteurs; } }
        public TCarteMagasins CarteMagasins { get { return _CarteMagasins; } }

        public string ParamObject { get { return _C_ParamObject; } set { if (_C_ParamObject != value) { _C_ParamObject = value; _Modifier = true; } } }
        public string Libelle { get { return _C_Libelle; } set { if (_C_Libelle != value.ToLower()) { _C_Libelle = value.ToLower(); _Modifier = true; } } }

        public TTypeCarte()
            : base()
        {
            Jointure = "RIGHT";
        }

        /// <summary>
        /// No_TypeCarte is read as an integer before it is appended to the filter.
        /// </summary>
        public static TTypeCarte CreateTypeCarte(string No_TypeCarte, SQLDirectReader Source)
        {
            TTypeCarte TypeCarte = new TTypeCarte();
            TypeCarte.Traitment = Source;
            // A null or non-numeric value throws before any query. Leading zeros vanish in the
            // round trip, so "007" filters on 7.
            TypeCarte.Read("typecarte.no_typecarte = " + long.Parse(No_TypeCarte, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture));
            return TypeCarte;
        }

        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions x = new Instructions();
            // Only for a stored type, and only when the store collection reports it needs
            // creating. The removal comes before the base instructions.
            if(_I_No_TypeCarte.Length != 0 && _CarteMagasins.IsCreateInstruction())
                x.Add(new InstDeleteLien("cartemagasin", _I_No_TypeCarte, "No_TypeCarte"));
            x.Add(base.InstructionWrite());
            return x;
        }

        /// <summary>
        /// The base fills the fields first, so _C_ParamObject is set before the options are parsed.
        /// Any exception from the XML load is swallowed, so a missing or unreadable ParamObject
        /// ends in a default TOptionCarte. OptionCarte is therefore never null after this call.
        /// </summary>
        public override void Construction(IDataReader Reader, HashTableClone ListeChampRequete, List<ITClassWrites> ListSDs)
        {
            base.Construction(Reader, ListeChampRequete, ListSDs);
            try
            {
                // Skipped when options already exist, so a second Construction keeps the first
                // options even if ParamObject has changed.
                if (_OptionCarte == null)
                {
                    _OptionCarte = SerializableXml<SerialiseurOption>.LoadFromXML(_C_ParamObject).OptionCarte;
                }
            }
            catch
            {
            }
            if (_OptionCarte == null)
            {
                _OptionCarte = new TOptionCarte();
            }
        }
    }
}

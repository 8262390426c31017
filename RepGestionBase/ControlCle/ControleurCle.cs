/*
 * Base for key checks that look up a field set by name: a subclass is created from a type name and
 * reports through Verifie whether its condition holds.
 */
using System;
using RepGestionBase.Replication;

namespace RepGestionBase.ControlCle
{
    public abstract  class ControleurCle
    {
        private Fields _Fields = null; 

        public ControleurCle(Fields Fields)
        {
            _Fields = Fields;
        }

        protected string RetourneValeur(string NomChamp)
        {
            // A field with no value is turned into the marker "%nil%", so subclasses test for
            // absence by comparing strings.
            string Export = _Fields.ValeurChampNull(NomChamp);
            if (Export == null)
                Export = "%nil%";
            return Export;
        }

        public static ControleurCle New(string Contrainte, Fields Fields)
        {
            // Type.GetType returns null for an unknown name, and CreateInstance then throws. If
            // the type is not a ControleurCle, the `as` cast yields null. The type must have a
            // public constructor that takes Fields.
            return Activator.CreateInstance(Type.GetType(Contrainte), Fields) as ControleurCle;
        }

        public abstract bool Verifie();
    }
}

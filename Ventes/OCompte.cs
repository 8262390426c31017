/*
 * One account payment line: sale date, amount, payment type, label, deferred date and behaviour
 * flags.
 */
namespace Ventes
{
    using DalvaFen;
    using System;
    using System.Runtime.CompilerServices;

    public class OCompte
    {
        public DateTime Date_Vte;
        public decimal Rg;
        public string Type_Reg;
        public string Libelle;
        public DateTime Date_dif;
        public ComportementReglement ComportementReglement;
    }
}

using System;
using System.Collections.Generic;


namespace InfosReaders
{
    public class InfosVendeurs : InfosReaderCollection<InfosVendeur>
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="vendeurs">Vendeurs</param>
        public InfosVendeurs(IEnumerable<InfosVendeur> vendeurs)
            : base(vendeurs)
        { }
        public InfosVendeurs()
            : base(new InfosVendeur[] { })
        { }

        /// <summary>
        /// Salespeople are keyed by NoVendeur, which must be unique in the list given to the
        /// constructor.
        /// </summary>
        protected override string ReturnNoForReader(InfosVendeur Reader)
        {
            return Reader.NoVendeur;
        }

        /// <summary>
        /// Retourne les vendeurs qui ne sont pas en quarantaine.
        /// </summary>
        /// <returns></returns>
        public InfosVendeur[] GetWithoutQuarantaine()
        {
            List<InfosVendeur> res = new List<InfosVendeur>();
            foreach (InfosVendeur vend in this)
            {
                if (!vend.EnQuarantaine) res.Add(vend);
            }
            return res.ToArray();
        }

        /// <summary>
        /// Retourne les vendeurs d'un magasin.
        /// </summary>
        /// <param name="mag">Infos magasin</param>
        /// <returns></returns>
        public InfosVendeur[] GetByMagasin(InfosMagasin mag)
        {
            List<InfosVendeur> res = new List<InfosVendeur>();
            foreach (InfosVendeur vend in this)
            {
                // A null store matches only salespeople with no store; otherwise the stores are
                // compared by number, not by reference.
                if (mag == null && vend.Magasin == null ||
                    mag != null && vend.Magasin != null && mag.NoMagasin == vend.Magasin.NoMagasin)
                    res.Add(vend);
            }
            return res.ToArray();
        }
        /// <summary>
        /// Retourne les vendeurs avec un magasin affecté
        /// </summary>
        /// <returns></returns>
        public InfosVendeur[] GetWithAffectedMagasin()
        {
            List<InfosVendeur> res = new List<InfosVendeur>();
            foreach (InfosVendeur vend in this)
            {
                if (vend.Magasin != null) res.Add(vend);
            }
            return res.ToArray();
        }
        /// <summary>
        /// Retourne les vendeurs sans magasin affecté.
        /// </summary>
        /// <returns></returns>
        public InfosVendeur[] GetWithoutAffectedMagasin()
        {
            List<InfosVendeur> res = new List<InfosVendeur>();
            foreach (InfosVendeur vend in this)
            {
                if (vend.Magasin == null) res.Add(vend);
            }
            return res.ToArray();
        }
        /// <summary>
        /// Retourne les vendeurs ayant ou non un magasin affecté.
        /// </summary>
        /// <param name="notAffected">Ajoute les vendeurs sans magasin affecté</param>
        /// <param name="magasin">Infos magasin</param>
        /// <returns></returns>
        public InfosVendeur[] Get(bool notAffected, InfosMagasin magasin)
        {
            List<InfosVendeur> res = new List<InfosVendeur>();
            // With no store, every assigned salesperson is taken; with a store, only that store's
            // ones.
            if (magasin == null)
            {
                foreach (InfosVendeur vend in GetWithAffectedMagasin())
                    if (!res.Contains(vend)) res.Add(vend);
            }
            else
                foreach (InfosVendeur vend in GetByMagasin(magasin))
                    if (!res.Contains(vend)) res.Add(vend);
            // Unassigned salespeople are added only on request; Contains keeps each one once in
            // the result.
            if (notAffected) foreach (InfosVendeur vend in GetWithoutAffectedMagasin())
                    if (!res.Contains(vend)) res.Add(vend);
            return res.ToArray();
        }

        /// <summary>
        /// Retourne un vendeur correspond au code interne.
        /// </summary>
        /// <param name="Code">Code vendeur enregistré dans la base de données</param>
        /// <returns></returns>
        public InfosVendeur GetByCodeVendeur(int Code)
        {
            foreach (InfosVendeur vendeur in this)
            {
                // Linear search; the first match in list order is returned, null if none.
                if (vendeur.CodeVendeur == Code) return vendeur;
            }
            return null;
        }
        /// <summary>
        /// Retourne un vendeur correspond au code EAN.
        /// </summary>
        /// <param name="Code">Code du vendeur</param>
        /// <returns></returns>
        public InfosVendeur GetByCodeEANVendeur(string Code)
        {
            // Comparison ignores case; only the searched code is trimmed, not the stored codes,
            // and a null Code throws.
            string csCode = Code.Trim().ToLower();
            foreach (InfosVendeur vendeur in this)
            {
                if (vendeur.CodeEANVendeur.ToLower() == csCode) return vendeur;
            }
            return null;
        }
    }
}

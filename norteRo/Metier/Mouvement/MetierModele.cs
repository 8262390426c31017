/*
 * Wraps one modele row and the rows hung under it (critmod entries, theme links, four categories
 * and a size grid) behind typed getters and setters. The nested Ref_* classes describe each table.
 * Their EvConstruction handlers attach child tables and set default read values. NewClass builds
 * the root row from Ref_Modele and keeps it in _Modele, which the getters and setters then read
 * and write. Instances come from the static LoadFrom* methods, which build a where clause from a
 * parsed number and call Load. Critmod and theme-link rows are addressed by MagicNumber, and
 * Theme, CritMod and CritModTaille are read-only views over those rows.
 */
using RepMetier;
using RepGestionBase;
using RepGestionBase.Replication;
using System.Collections.Generic;
using logger;
using DalvaFen;
using System;
using LoadResources;

namespace norteRo.Metier.Mouvement
{
    /// <summary>
    /// Business object for one modele. Its row tree is built by NewClass and reached through
    /// _Modele, so no accessor works before that row exists.
    /// </summary>
    public class MetierModele : CMetier
    {
        /// <summary>
        /// Table description for the root "modele" row. Its construction handler declares every
        /// child table the getters and setters below expect to find by name.
        /// </summary>
        private class Ref_Modele : TRefTable
        {
            public Ref_Modele()
                : base("modele")
            {
                // Runs when a row of this table is built, with e.Parent being that row. Children
                // are attached here, so GetTables("critmod"), GetTables("thememodele"),
                // GetTable("categorieN") and "grille_taille" all resolve afterwards.
                this.EvConstruction += (sender, e) =>
                   {
                       // Critmod and theme links are attached as collections (TClassTables)
                       // because a modele can hold several of each.
                       new TClassTables(e.Parent, new Ref_CritMod());
                       new TClassTables(e.Parent, new Ref_ThemeModele());

                       // The four categories are single rows (TClassTable), one per number 1 to 4.
                       // This matches the range check in GetModeleCategorie and
                       // SetModeleCategorie.
                       new TClassTable(e.Parent, new Ref_Categorie(1));
                       new TClassTable(e.Parent, new Ref_Categorie(2));
                       new TClassTable(e.Parent, new Ref_Categorie(3));
                       new TClassTable(e.Parent, new Ref_Categorie(4));
                       new TClassTable(e.Parent, new Ref_GrilleTaille());

                       // The "decalage" column is forced to read-only access for this row.
                       e.Parent.Comportement.Force(TypeRW.Lecture, "decalage");

                       // Default read values. The four category numbers get the same 16384L value
                       // that SetModeleCategorie writes back when it is given neither a number nor
                       // a label.
                       e.Parent.SetLecture("flag", 0);
                       e.Parent.SetLecture("no_categorie1", 16384L);
                       e.Parent.SetLecture("no_categorie2", 16384L);
                       e.Parent.SetLecture("no_categorie3", 16384L);
                       e.Parent.SetLecture("no_categorie4", 16384L);
                       e.Parent.SetLecture("libelle", "");
                       // A new modele starts as DeQuarantaine, the value GetThemes and GetCritMods
                       // keep rather than delete.
                       e.Parent.SetLecture("quarantaine", (int)TypeQuarantaine.DeQuarantaine);
                   };
            }
        }

        /// <summary>
        /// Describes one of the four category tables, named "categorie" plus the number, so
        /// Ref_Categorie(2) maps to "categorie2".
        /// </summary>
        private class Ref_Categorie : TRefTable
        {
            public Ref_Categorie(byte no)
                : base("categorie" + no)
            {
                // Categories use TypeInsWrite.Normal, unlike the theme link table, which uses
                // Lien.
                this.TypeInsWrite = TypeInsWrite.Normal;
                this.EvConstruction += (sender, e) =>
                    {
                        // The internal-number column is taken from Comportement.NomNo_Interne
                        // rather than spelled out, so one handler serves all four category tables.
                        e.Parent.SetLecture(e.Parent.Comportement.NomNo_Interne, 16384L);
                        e.Parent.SetLecture("libelle", "");

                        // The category's own quarantaine column is read-only here. Only the modele
                        // and critmod rows have it set through this class.
                        e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
                    };
            }
        }

        /// <summary>
        /// Describes the link table between modele and theme. Each link row holds a "no_theme"
        /// value and a nested theme row.
        /// </summary>
        private class Ref_ThemeModele : TRefTable
        {
            public Ref_ThemeModele()
                : base("thememodele")
            {
                // Link rows use TypeInsWrite.Lien, in contrast to the Normal mode of the category
                // and niveau tables.
                this.TypeInsWrite = TypeInsWrite.Lien;
                this.EvConstruction += (sender, e) =>
                {
                    // Each link row carries its theme row, which GetThemes reads for quarantaine
                    // and Theme.Libelle reads for the label.
                    new TClassTable(e.Parent, new Ref_Theme(TypeRW.Ecriture));
                };
            }
        }

        /// <summary>
        /// Describes the "theme" table. One constructor takes an explicit access mode, and the
        /// other passes only the table name to the base.
        /// </summary>
        private class Ref_Theme : TRefTable
        {
            public Ref_Theme(TypeRW TypeRW)
                : base("theme", TypeRW)
            {
            }

            public Ref_Theme()
                : base("theme")
            {
            }
        }

        /// <summary>
        /// Lists the visible theme links of the modele and removes stale ones on the way. A link
        /// whose theme is not DeQuarantaine is deleted instead of returned, so calling this getter
        /// also changes the link collection.
        /// </summary>
        public List<Theme> GetThemes()
        {
            List<Theme> Themes = new List<Theme>();
            // Walks A_Afficher of the link collection rather than the whole collection, unlike
            // AddThemes, which scans every link.
            foreach (TClassTable lien in _Modele.GetTables("thememodele").A_Afficher)
            {
                TClassTable theme = lien.GetTable("theme");
                // The quarantaine value is cast straight to TypeQuarantaine, so the theme row must
                // hold an int-compatible value there.
                if ((TypeQuarantaine)theme["quarantaine"] == TypeQuarantaine.DeQuarantaine)
                    Themes.Add(new Theme(lien));
                else
                    lien.Delete();
            }
            return Themes;
        }

        /// <summary>
        /// Adds a link to the theme numbered No_Theme and returns the link's MagicNumber. An
        /// existing link with that number is reused through Restore instead of being added a second
        /// time.
        /// </summary>
        public MagicNumber AddThemes(ContexteMetier ContexteMetier, long No_Theme)
        {
            bool find = false;
            // Scans the whole link collection, not only A_Afficher, so a link that is no longer
            // shown can still be matched and restored.
            foreach (TClassTable lien in _Modele.GetTables("thememodele"))
            {
                // Each link's "no_theme" must hold a long, because the value is unboxed with a
                // direct cast.
                long no_theme = (long)lien["no_theme"];
                if (no_theme == No_Theme)
                {
                    // The loop returns on the first match, so when two links share a theme number,
                    // only the first one is restored.
                    lien.Restore(lien.MagicNumber);
                    find = true;
                    return lien.MagicNumber;
                }
            }
            if (!find)
            {
                // No link matched. The theme row is read from storage by number with write access,
                // then hung under a new link row.
                TClassTable theme = new TClassTable(new Ref_Theme(TypeRW.Ecriture), _ContexteCMetier);
                // No_Theme is a long, so the where clause gets only its decimal digits, for
                // example "theme.no_theme = 42".
                theme.Read(ContexteMetier, new ChampWhere("theme", string.Format("theme.no_theme = {0}", No_Theme)));
                // AddNewClassTable creates the link row inside the modele's "thememodele"
                // collection, and SetTable attaches the freshly read theme to it.
                TClassTable lien = _Modele.GetTables("thememodele").AddNewClassTable();
                lien.SetTable("theme", theme);
                return lien.MagicNumber;
            }
            return null;
        }

        /// <summary>
        /// Removes a theme link by the MagicNumber that AddThemes returned or that Theme.MagicLien
        /// exposes.
        /// </summary>
        public void DeleteThemes(MagicNumber MagicNumber)
        {
            TClassTables thememodele = _Modele.GetTables("thememodele");
            thememodele.Delete(MagicNumber);
        }

        /// <summary>
        /// Convenience overload that takes a Theme view, as produced by GetThemes, and deletes its
        /// link.
        /// </summary>
        public void DeleteThemes(Theme Theme)
        {
            this.DeleteThemes(Theme.MagicLien);
        }

        /// <summary>
        /// Returns the label as stored. SetModeleLibelle writes it lower-cased and trimmed.
        /// </summary>
        public string GetModeleLibelle()
        {
            return (string)_Modele["libelle"];
        }

        /// <summary>
        /// Returns the number of category 1 to 4. A Numero outside that range throws UEG_Exception
        /// before the row is touched. For example, Numero 3 reads column "no_categorie3".
        /// </summary>
        public long GetModeleCategorie(byte Numero)
        {
            if (Numero < 1 || Numero > 4)
                throw new UEG_Exception(0x010000A2, LoadPack.Translate("La categorie doit être comprise entre 1 et 4"));
            return (long)_Modele["no_categorie" + Numero];
        }

        /// <summary>
        /// Missing codes come back as "" rather than null, so callers can use the result directly
        /// as a string.
        /// </summary>
        public string GetModeleCode_Modele()
        {
            object Result = _Modele["code_modele"];
            if( Result != null )
                return (string)Result;
            return "";
        }

        public string GetModeleCodeDouane()
        {
            object Result = _Modele["codedouane"];
            if( Result != null )
                return (string)Result;
            return "";
        }

        /// <summary>
        /// Direct cast, so the column must hold a non-null int.
        /// </summary>
        public int GetModeleEncombrement()
        {
            return (int)_Modele["encombrement"];
        }

        /// <summary>
        /// The three dimensions share one int[3] in the "volume" column: index 0 is length, 1 is
        /// width and 2 is height. With no array stored, the result is 0 whatever the unit.
        /// </summary>
        public int GetModeleLongueur(UniteMettre UniteMettre)
        {
            if (_Modele["volume"] == null)
                return 0;
            // The stored value is passed through NormalisationValeur with the requested unit and
            // the argument 1, the same argument the matching setter uses.
            return ConvertionMetrique.NormalisationValeur( ((int[])_Modele["volume"])[0], UniteMettre , 1 );
        }

        /// <summary>
        /// Same as GetModeleLongueur but reads index 1 of the volume array.
        /// </summary>
        public int GetModeleLargeur(UniteMettre UniteMettre)
        {
            if (_Modele["volume"] == null)
                return 0;
            return ConvertionMetrique.NormalisationValeur( ((int[])_Modele["volume"])[1], UniteMettre, 1);
        }

        /// <summary>
        /// Same as GetModeleLongueur but reads index 2 of the volume array.
        /// </summary>
        public int GetModeleHauteur(UniteMettre UniteMettre)
        {
            if( _Modele["volume"] == null )
                return 0;
            return ConvertionMetrique.NormalisationValeur( ((int[])_Modele["volume"])[2], UniteMettre , 1 );
        }

        /// <summary>
        /// Unlike the dimensions, the weight has no null guard, so "poids" must hold an int.
        /// </summary>
        public int GetModelePoids(UnitePoid UnitePoid)
        {
            return ConvertionMetrique.NormalisationValeur((int)_Modele["poids"], UnitePoid);
        }

        /// <summary>
        /// The unit is stored as an int by SetModeleUnite and cast back to SystemeMetrique here.
        /// </summary>
        public SystemeMetrique GetModeleUnite()
        {
            return (SystemeMetrique)_Modele["unite"];
        }

        /// <summary>
        /// Reads "tailleenvente" converted for SystemeMetrique. UniteType is optional and overrides
        /// the default unit of that system.
        /// </summary>
        public int GetModeleTailleEnVente( SystemeMetrique SystemeMetrique, ConvertionMetrique UniteType = null )
        {
            return _GetTailleEnX("tailleenvente", SystemeMetrique, UniteType);
        }

        /// <summary>
        /// Reads "tailleenachat" through the same conversion as the sale size.
        /// </summary>
        public int GetModeleTailleEnAchat(SystemeMetrique SystemeMetrique, ConvertionMetrique UniteType = null)
        {
            return _GetTailleEnX("tailleenachat", SystemeMetrique, UniteType);
        }
        /// <summary>
        /// Shared reader for the sale and purchase sizes. It picks a unit from the system, lets
        /// UniteType override it when that unit is not Aucune, and converts the stored int. For
        /// Centimetre the default is cm with argument 1, for CentimetreCarre m with 2, for
        /// CentimetreCube m with 3, for Poids g and for Volume l.
        /// </summary>
        private int _GetTailleEnX(string variable, SystemeMetrique SystemeMetrique, ConvertionMetrique UniteType)
        {
            UniteMettre UniteMettre = UniteMettre.cm;
            switch (SystemeMetrique)
            {
                case SystemeMetrique.Centimetre:
                    UniteMettre = UniteMettre.cm;
                    // The override applies only when UniteType is given and its length unit is not
                    // Aucune. Otherwise the default chosen above stays.
                    if (UniteType != null && UniteType.UniteMettre != UniteMettre.Aucune)
                        UniteMettre = UniteType.UniteMettre;
                    return ConvertionMetrique.NormalisationValeur((int)_Modele[variable], UniteMettre, 1);
                case SystemeMetrique.CentimetreCarre:
                    UniteMettre = UniteMettre.m;
                    if (UniteType != null && UniteType.UniteMettre != UniteMettre.Aucune)
                        UniteMettre = UniteType.UniteMettre;
                    return ConvertionMetrique.NormalisationValeur((int)_Modele[variable], UniteMettre, 2);
                case SystemeMetrique.CentimetreCube:
                    UniteMettre = UniteMettre.m;
                    if (UniteType != null && UniteType.UniteMettre != UniteMettre.Aucune)
                        UniteMettre = UniteType.UniteMettre;
                    return ConvertionMetrique.NormalisationValeur((int)_Modele[variable], UniteMettre, 3);
                case SystemeMetrique.Poids:
                    UnitePoid UnitePoid = UnitePoid.g;
                    if (UniteType != null && UniteType.UnitePoid != UnitePoid.Aucune)
                        UnitePoid = UniteType.UnitePoid;
                    return ConvertionMetrique.NormalisationValeur((int)_Modele[variable], UnitePoid);
                case SystemeMetrique.Volume:
                    UniteVolume UniteVolume = UniteVolume.l;
                    if (UniteType != null && UniteType.UniteVolume != UniteVolume.Aucune)
                        UniteVolume = UniteType.UniteVolume;
                    return ConvertionMetrique.NormalisationValeur((int)_Modele[variable], UniteVolume);
                // Any other system, Designe included, returns 1 without reading the column. This
                // matches _SetTailleEnX, which writes 1 for Designe.
                default:
                    return 1;
            }
        }

        /// <summary>
        /// The optional foreign numbers below return 0 when the column is null, so 0 stands for
        /// "not set" to callers.
        /// </summary>
        public long GetModeleMarque()
        {
            if (_Modele["no_marque"] != null)
                return (long)_Modele["no_marque"];
            return 0;
        }

        public long GetModeleSous_Famille()
        {
            if (_Modele["no_sous_famille"] != null)
                return (long)_Modele["no_sous_famille"];
            return 0;
        }

        public long GetModeleGrilleTaille()
        {
            if( _Modele["no_grille_taille"] != null )
                return (long)_Modele["no_grille_taille"];
            return 0;
        }

        public long GetModeleGroupeTaxe()
        {
            if( _Modele["no_groupe_taxe"] != null )
                return (long)_Modele["no_groupe_taxe"];
            return 0;
        }

        public long GetModeleEtiquette()
        {
            if( _Modele["no_etiquette"] != null )
                return (long)_Modele["no_etiquette"];
            return 0;
        }

        /// <summary>
        /// The type is kept in the low four bits of "flag". For example, a flag of 0x35 gives 0x35
        /// &amp; 0x0F = 5.
        /// </summary>
        public TypeModeles GetModeleTypeModeles()
        {
            return (TypeModeles)((int)_Modele["flag"] & 0x0F);
        }

        /// <summary>
        /// The label is lower-cased and trimmed before storing, so " Robe " is stored as "robe". A
        /// null Libelle throws on ToLower.
        /// </summary>
        public void SetModeleLibelle(string Libelle)
        {
            _Modele["libelle"] = Libelle.ToLower().Trim();
        }

        /// <summary>
        /// Sets category Numero (1 to 4) in one of three ways. A non-zero No_Interne points at an
        /// existing category. No number but a non-empty label creates a new category. Neither one
        /// resets the slot to 16384L.
        /// </summary>
        public void SetModeleCategorie(byte Numero, long No_Interne = 0L, string Libelle = "")
        {
            if (Numero < 1 || Numero > 4)
                throw new UEG_Exception(0x010000A2, LoadPack.Translate("La categorie doit être comprise entre 1 et 4"));
            // The label is normalised first, so a label of only spaces counts as empty and falls
            // into the reset branch.
            Libelle = Libelle.ToLower().Trim();
            TClassTable elem = _Modele.GetTable("categorie" + Numero);
            if (No_Interne != 0)
            {
                // Existing category: the modele column takes the number, and the category row
                // takes the label and is switched to write access.
                _Modele["no_categorie" + Numero] = No_Interne;
                elem["libelle"] = Libelle;
                elem.LectureON(TypeRW.Ecriture);
            }
            else if (Libelle != "")
            {
                // New category: the modele's number is cleared to null and the category row is
                // marked for creation with the label. Here LectureON is called before the label is
                // set, the reverse of the first branch.
                _Modele["no_categorie" + Numero] = null;
                elem.LectureON(TypeRW.Ecriture);
                elem["libelle"] = Libelle;
                elem.SetCreation();
            }
            else
            {
                // Reset branch: the number goes back to the construction default 16384L, and the
                // category row's label is left as it is.
                _Modele["no_categorie" + Numero] = 16384L;
                elem.LectureON(TypeRW.Ecriture);
            }
        }

        public void SetModeleCode_Modele(string Code_Modele)
        {
            // The code is lower-cased but not trimmed, unlike the labels.
            _Modele["code_modele"] = Code_Modele.ToLower();
        }

        public void SetModeleCodeDouane(string CodeDouane)
        {
            _Modele["codedouane"] = CodeDouane.ToLower();
        }

        public void SetModeleEncombrement(int Encombrement)
        {
            _Modele["encombrement"] = Encombrement;
        }

        /// <summary>
        /// Writes the length into index 0 of the shared volume array. With no array yet, a non-zero
        /// length creates a zero-filled int[3]. A zero length returns without creating one, so
        /// getters keep returning 0.
        /// </summary>
        public void SetModeleLongueur(int Longueur, UniteMettre UniteMettre)
        {
            if (_Modele["volume"] == null )
                if (Longueur != 0)
                    _Modele["volume"] = new int[3];
                else
                    return;
            ((int[])_Modele["volume"])[0] = ConvertionMetrique.NormalisationValeur(Longueur, UniteMettre , 1);
        }

        /// <summary>
        /// Same lazy creation as SetModeleLongueur, but for index 1.
        /// </summary>
        public void SetModeleLargeur(int Largeur, UniteMettre UniteMettre)
        {
            if (_Modele["volume"] == null)
                if (Largeur != 0)
                    _Modele["volume"] = new int[3];
                else
                    return;
            ((int[])_Modele["volume"])[1] = ConvertionMetrique.NormalisationValeur(Largeur, UniteMettre , 1);
        }

        /// <summary>
        /// Same lazy creation as SetModeleLongueur, but for index 2.
        /// </summary>
        public void SetModeleHauteur(int Hauteur, UniteMettre UniteMettre)
        {
            if (_Modele["volume"] == null)
                if (Hauteur != 0)
                    _Modele["volume"] = new int[3];
                else
                    return;
            ((int[])_Modele["volume"])[2] = ConvertionMetrique.NormalisationValeur(Hauteur, UniteMettre , 1 );
        }

        public void SetModeleUnite(SystemeMetrique SystemeMetrique)
        {
            // Stored as int so that GetModeleUnite can cast it back.
            _Modele["unite"] = (int)SystemeMetrique;
        }

        public void SetModeleTailleEnVente(int TailleEnVente, SystemeMetrique SystemeMetrique, ConvertionMetrique UniteType = null)
        {
            _SetTailleEnX("tailleenvente", TailleEnVente, SystemeMetrique, UniteType);
        }

        public void SetModeleTailleEnAchat(int TailleEnAchat, SystemeMetrique SystemeMetrique, ConvertionMetrique UniteType = null)
        {
            // Writes go to the column "tailleenachat", the same column GetModeleTailleEnAchat
            // reads, so a value written here is the one read back by that getter.
            _SetTailleEnX("tailleenachat", TailleEnAchat,SystemeMetrique, UniteType);
        }
        /// <summary>
        /// Shared writer for the sale and purchase sizes, mirroring _GetTailleEnX. It uses the same
        /// default units, the same UniteType override and the same 1, 2 or 3 argument for the
        /// length, area and volume cases.
        /// </summary>
        private void _SetTailleEnX(string variable, int TailleEnX, SystemeMetrique SystemeMetrique, ConvertionMetrique UniteType)
        {
            UniteMettre UniteMettre = UniteMettre.cm;
            switch (SystemeMetrique)
            {
                // Designe stores the constant 1 and ignores TailleEnX, and _GetTailleEnX returns 1
                // for it.
                case SystemeMetrique.Designe:
                    _Modele[variable] = 1;
                    break;
                // Length case: the default is cm, replaced by UniteType's length unit when that
                // unit is given and not Aucune.
                case SystemeMetrique.Centimetre:
                    UniteMettre = UniteMettre.cm;
                    if (UniteType != null && UniteType.UniteMettre != UniteMettre.Aucune)
                        UniteMettre = UniteType.UniteMettre;
                    _Modele[variable] = ConvertionMetrique.NormalisationValeur(TailleEnX, UniteMettre, 1);
                    break;
                // Area and volume-in-metres cases default to m rather than cm.
                case SystemeMetrique.CentimetreCarre:
                    UniteMettre = UniteMettre.m;
                    if (UniteType != null && UniteType.UniteMettre != UniteMettre.Aucune)
                        UniteMettre = UniteType.UniteMettre;
                    _Modele[variable] = ConvertionMetrique.NormalisationValeur(TailleEnX, UniteMettre, 2);
                    break;
                case SystemeMetrique.CentimetreCube:
                    UniteMettre = UniteMettre.m;
                    if (UniteType != null && UniteType.UniteMettre != UniteMettre.Aucune)
                        UniteMettre = UniteType.UniteMettre;
                    _Modele[variable] = ConvertionMetrique.NormalisationValeur(TailleEnX, UniteMettre, 3);
                    break;
                // Weight case: the default is g, replaced by UniteType's weight unit when that
                // unit is not Aucune.
                case SystemeMetrique.Poids:
                    UnitePoid UnitePoid = UnitePoid.g;
                    if (UniteType != null && UniteType.UnitePoid != UnitePoid.Aucune)
                        UnitePoid = UniteType.UnitePoid;
                    _Modele[variable] = ConvertionMetrique.NormalisationValeur(TailleEnX, UnitePoid);
                    break;
                case SystemeMetrique.Volume:
                    UniteVolume UniteVolume = UniteVolume.l;
                    if (UniteType != null && UniteType.UniteVolume != UniteVolume.Aucune)
                        UniteVolume = UniteType.UniteVolume;
                    _Modele[variable] = ConvertionMetrique.NormalisationValeur(TailleEnX, UniteVolume);
                    // There is no default branch, so a system outside these cases leaves the
                    // column unchanged.
                    break;
            }
        }

        /// <summary>
        /// Weight is converted with the two-argument form, as GetModelePoids reads it.
        /// </summary>
        public void SetModelePoids(int Poids, UnitePoid UnitePoid)
        {
            _Modele["poids"] = ConvertionMetrique.NormalisationValeur( Poids , UnitePoid );
        }

        /// <summary>
        /// The setters for marque, sous-famille, grille taille, groupe taxe and etiquette store the
        /// number as given. Their getters report null as 0.
        /// </summary>
        public void SetModeleMarque(long No_Marque)
        {
            _Modele["no_marque"] = No_Marque;
        }

        public void SetModeleSous_Famille(long No_Sous_Famille)
        {
            _Modele["no_sous_famille"] = No_Sous_Famille;
        }

        public void SetModeleGrilleTaille(long No_Grille_Taille)
        {
            _Modele["no_grille_taille"] = No_Grille_Taille;
        }

        public void SetModeleGroupeTaxe(long No_Groupe_Taxe)
        {
            _Modele["no_groupe_taxe"] = No_Groupe_Taxe;
        }

        public void SetModeleEtiquette(long No_Etiquette)
        {
            _Modele["no_etiquette"] = No_Etiquette;
        }

        /// <summary>
        /// Replaces only the low four bits of "flag" and keeps the others. For example, flag 0x35
        /// with type 2 gives (0x35 &amp; ~0x0F) + 2 = 0x32. A type value above 15 would add into
        /// the upper bits.
        /// </summary>
        public void SetModeleTypeModeles(TypeModeles TypeModeles)
        {
            _Modele["flag"] = ((int)_Modele["flag"] & ~0x0F) + (int)TypeModeles;
        }

        /// <summary>
        /// Turns a number string into a long. long.TryParse leaves 0 in result on null, empty or
        /// non-numeric text, or on overflow, so the caller gets 0 instead of an exception.
        /// </summary>
        private static long _ParseNo(string No)
        {
            long result;
            long.TryParse(No, out result);
            return result;
        }

        /// <summary>
        /// Builds a business object and loads the modele with the given number. Because the number
        /// goes through _ParseNo, the where clause holds only a long, and text that does not parse
        /// queries number 0.
        /// </summary>
        public static MetierModele LoadFromModele(ContexteMetier Contexte, string No_Modele, List<PluginMetier> PluginMetiers)
        {
            MetierModele result = new MetierModele(PluginMetiers);
            result.Load(Contexte, new ChampWhere("modele", string.Format("modele.no_modele = {0}", _ParseNo(No_Modele))));
            return result;
        }

        /// <summary>
        /// Loads the modele owning the critmod No_CritMod. The second where clause also limits the
        /// critmod rows to that single critmod, so RetourRef's first row is that one.
        /// </summary>
        public static MetierModele LoadFromCritMod(ContexteMetier Contexte, string No_CritMod, List<PluginMetier> PluginMetiers)
        {
            MetierModele result = new MetierModele(PluginMetiers);
            // The critmod number is parsed twice, once for each clause. Both calls give the same
            // long.
            result.Load(Contexte, new ChampWhere("modele", string.Format("modele.no_modele IN(SELECT no_modele FROM critmod WHERE no_critmod = {0})", _ParseNo(No_CritMod))),
                                    new ChampWhere("critmod", string.Format("critmod.no_critmod = {0}", _ParseNo(No_CritMod))));
            return result;
        }

        /// <summary>
        /// Same modele selection as LoadFromCritMod, but with no clause on "critmod", so its rows
        /// are not limited to that number.
        /// </summary>
        public static MetierModele LoadFromCritModAll(ContexteMetier Contexte, string No_CritMod, List<PluginMetier> PluginMetiers)
        {
            MetierModele result = new MetierModele(PluginMetiers);
            result.Load(Contexte, new ChampWhere("modele", string.Format("modele.no_modele IN(SELECT no_modele FROM critmod WHERE no_critmod = {0})", _ParseNo(No_CritMod))));
            return result;
        }

        /// <summary>
        /// Like GetThemes, but the quarantaine check is on the critmod row itself. Rows not
        /// DeQuarantaine are deleted rather than returned.
        /// </summary>
        public List<CritMod> GetCritMods()
        {
            List<CritMod> CritMod = new List<CritMod>();
            foreach (TClassTable elem in _Modele.GetTables("critmod").A_Afficher)
            {
                TClassTable table = elem;
                if ((TypeQuarantaine)table["quarantaine"] == TypeQuarantaine.DeQuarantaine)
                    CritMod.Add(new CritMod(elem));
                else
                    elem.Delete();
            }
            return CritMod;
        }
        /// <summary>
        /// Wraps the critmod row with the given MagicNumber in a CritMod view. The view reads the
        /// live row, so later setter calls show through it.
        /// </summary>
        public CritMod GetCritMod(MagicNumber MagicCritMod)
        {
            return new CritMod(_Modele.GetTables("critmod")[MagicCritMod]);
        }

        public bool GetCritModIsCreation(MagicNumber MagicCritmod)
        {
            return _Modele.GetTables("critmod")[MagicCritmod].IsCreation;
        }

        /// <summary>
        /// This is the only critmod getter that checks for a missing row. The others dereference
        /// the indexer result directly.
        /// </summary>
        public bool GetCritModExist(MagicNumber MagicCritmod)
        {
            return _Modele.GetTables("critmod")[MagicCritmod] != null;
        }

        /// <summary>
        /// Returns the season number as text, or "" when the column is null.
        /// </summary>
        public string GetCritModNoSaison(MagicNumber MagicCritmod)
        {
            object ret = _Modele.GetTables("critmod")[MagicCritmod]["no_saison"];
            if (ret == null)
                return "";
            return Convert.ToString(ret);
        }

        public string GetCritModNoCollection(MagicNumber MagicCritmod)
        {
            object ret =_Modele.GetTables("critmod")[MagicCritmod]["no_collection"];
            if (ret == null)
                return "";
            return Convert.ToString(ret);
        }

        /// <summary>
        /// A null quarantaine column is reported as DeQuarantaine.
        /// </summary>
        public TypeQuarantaine GetCritModQuarantaine(MagicNumber MagicCritmod)
        {
            object ret = _Modele.GetTables("critmod")[MagicCritmod]["quarantaine"];
            if (ret == null)
                return TypeQuarantaine.DeQuarantaine;
            return (TypeQuarantaine)ret;
        }

        /// <summary>
        /// The critmod label is normalised like the modele label, lower-cased and trimmed.
        /// </summary>
        public void SetCritModLibelle(MagicNumber MagicCritmod, string Libelle)
        {
            _Modele.GetTables("critmod")[MagicCritmod]["libelle"] = Libelle.ToLower().Trim();
        }

        /// <summary>
        /// Sets niveau Numero (1 to 4) of a critmod, with the same three cases as
        /// SetModeleCategorie. Here a fresh niveau row is always built and then attached to the
        /// critmod with SetTableCategorie, instead of editing a row that is already attached.
        /// </summary>
        public void SetCritModNiveau(MagicNumber MagicCritmod, byte Numero, long No_Interne = 0L, string Libelle = "")
        {
            if (Numero < 1 || Numero > 4)
                throw new UEG_Exception(0x010000A2, LoadPack.Translate("Le niveau doit être comprise entre 1 et 4"));
            Libelle = Libelle.ToLower().Trim();
            // The new row is built detached, from a Ref_Niveau description and the object's
            // context, so its construction defaults apply before the branch fills it.
            TClassTable elem = new TClassTable( new Ref_Niveau(Numero) , _ContexteCMetier);
            if (No_Interne != 0L)
            {
                // Existing niveau: the number and label go on the niveau row itself, named
                // "no_niveau" plus Numero, not on the critmod row.
                elem["no_niveau" + Numero] = No_Interne;
                elem["libelle"] = Libelle;
                elem.LectureON( TypeRW.Ecriture );
            }
            else if (Libelle != "")
            {
                // New niveau: the number is cleared and the row is marked for creation with the
                // label.
                elem["no_niveau" + Numero] = null;
                elem.LectureON(TypeRW.Ecriture);
                elem["libelle"] = Libelle;
                elem.SetCreation();
            }
            else
            {
                // Reset branch: unlike SetModeleCategorie, this one also clears the label to "".
                elem["no_niveau" + Numero] = 16384L;
                elem["libelle"] = "";
                elem.LectureON(TypeRW.Ecriture);
            }
            // The slot name matches the one Ref_CritMod attached, for example "niveau2" for Numero
            // 2.
            _Modele.GetTables("critmod")[MagicCritmod].SetTableCategorie("niveau" + Numero, elem);
        }

        /// <summary>
        /// Attaches a freshly built saison row holding the number and the normalised label. No
        /// creation branch exists here, so No_Saison is stored as given.
        /// </summary>
        public void SetCritModSaison(MagicNumber MagicCritmod, long No_Saison, string Libelle = "")
        {
            TClassTable elem = new TClassTable(new Ref_Saison(), _ContexteCMetier);
            elem["no_saison"] = No_Saison;
            elem["libelle"] = Libelle.ToLower().Trim();
            _Modele.GetTables("critmod")[MagicCritmod].SetTableCategorie("saison", elem);
        }

        /// <summary>
        /// Stores the "pm" flag, which CritMod.Pm reads back as bool.
        /// </summary>
        public void SetCritModPrixDif(MagicNumber MagicCritmod, bool PM)
        {
            _Modele.GetTables("critmod")[MagicCritmod]["pm"] = PM;
        }

        /// <summary>
        /// Same pattern as SetCritModSaison, for the collection row.
        /// </summary>
        public void SetCritModCollection(MagicNumber MagicCritmod, long No_Collection, string Libelle = "")
        {
            TClassTable elem = new TClassTable(new Ref_Collection(), _ContexteCMetier);
            elem["no_collection"] = No_Collection;
            elem["libelle"] = Libelle.ToLower().Trim();
            _Modele.GetTables("critmod")[MagicCritmod].SetTableCategorie("collection", elem);
        }

        public void SetCritModQuarantaine(MagicNumber MagicCritmod, TypeQuarantaine Quarantaine)
        {
            // Stored as int. GetCritMods and GetCritModQuarantaine cast it back to
            // TypeQuarantaine.
            _Modele.GetTables("critmod")[MagicCritmod]["quarantaine"] = (int)Quarantaine;
        }

        public void SetCritModNoSequencePhoto(MagicNumber MagicCritmod, long No_SequencePhoto)
        {

            _Modele.GetTables("critmod")[MagicCritmod]["no_sequencephoto"] = No_SequencePhoto;
        }
        /// <summary>
        /// Text overload. Convert.ToInt64 returns 0 for null, throws FormatException on non-numeric
        /// text and OverflowException outside the long range.
        /// </summary>
        public void SetCritModNoSequencePhoto(MagicNumber MagicCritmod, string No_SequencePhoto)
        {
            this.SetCritModNoSequencePhoto(MagicCritmod, Convert.ToInt64(No_SequencePhoto));
        }

        /// <summary>
        /// Table description for a critmod row. It attaches the four niveau rows, the collection
        /// and the saison that the SetCritMod* methods and the views read by name.
        /// </summary>
        private class Ref_CritMod : TRefTable
        {
            public Ref_CritMod()
                : base("critmod")
            {
                this.EvConstruction += (sender, e) =>
                   {
                       new TClassTable(e.Parent, new Ref_Niveau(1));
                       new TClassTable(e.Parent, new Ref_Niveau(2));
                       new TClassTable(e.Parent, new Ref_Niveau(3));
                       new TClassTable(e.Parent, new Ref_Niveau(4));
                       new TClassTable(e.Parent, new Ref_Collection());
                       new TClassTable(e.Parent, new Ref_Saison());

                       // These columns are read-only on critmod rows.
                       e.Parent.Comportement.Force(TypeRW.Lecture, "premiere_date_liv", "derniere_date_liv", "t_n_artenstock", "t_n_artencde", "t_n_artenalerte", "t_n_artavecstockmin", "t_updaterecherche");

                       // Defaults for a new critmod: empty label, pm false, DeQuarantaine, and
                       // 16384L for each niveau number, the same value the reset branch of
                       // SetCritModNiveau writes.
                       e.Parent.SetLecture("libelle", "");
                       e.Parent.SetLecture("pm", false);
                       e.Parent.SetLecture("quarantaine", (int)TypeQuarantaine.DeQuarantaine);

                       e.Parent.SetLecture("no_niveau1", 16384L);
                       e.Parent.SetLecture("no_niveau2", 16384L);
                       e.Parent.SetLecture("no_niveau3", 16384L);
                       e.Parent.SetLecture("no_niveau4", 16384L);
                   };
            }
        }
        /// <summary>
        /// Same shape as Ref_Categorie, for the tables named "niveau" plus the number.
        /// </summary>
        private class Ref_Niveau : TRefTable
        {
            public Ref_Niveau(byte no)
                : base("niveau" + no)
            {
                this.TypeInsWrite = TypeInsWrite.Normal;
                this.EvConstruction += (sender, e) =>
                {
                    e.Parent.SetLecture(e.Parent.Comportement.NomNo_Interne, 16384L);
                    e.Parent.SetLecture("libelle", "");

                    e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
                };
            }
        }
        /// <summary>
        /// Reference description for the collection table.
        /// </summary>
        private class Ref_Collection : TRefTable
        {
            public Ref_Collection()
                : base("collection")
            {
                this.EvConstruction += (sender, e) =>
                {
                    // Every column of these reference rows is read-only except their number and
                    // label, read and written.
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    // This must run after ForceAll, because the later Force sets these two columns
                    // back to read and write over the all-read setting.
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_collection", "libelle");
                };
            }
        }

        private class Ref_Saison : TRefTable
        {
            public Ref_Saison()
                : base("saison")
            {
                this.EvConstruction += (sender, e) =>
                {
                    // Same order as Ref_Collection: everything read-only first, then the number
                    // and label opened to read and write.
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_saison", "libelle");
                };
            }
        }

        /// <summary>
        /// Size label table with write access and an empty construction handler. Ref_GrilleTaille
        /// nests it as a collection.
        /// </summary>
        private class Ref_LibTaille : TRefTable
        {
            public Ref_LibTaille()
                : base("libtaille", TypeRW.Ecriture)
            {
                this.EvConstruction += (sender, e) =>
                {
                };
            }
        }

        /// <summary>
        /// Size grid row attached under each modele, carrying its libtaille collection.
        /// </summary>
        private class Ref_GrilleTaille : TRefTable
        {
            public Ref_GrilleTaille()
                : base("grille_taille", TypeRW.Ecriture)
            {
                this.EvConstruction += (sender, e) =>
                {
                    new TClassTables(e.Parent, new Ref_LibTaille());
                };
            }
        }

        public MetierModele()
            : base()
        {
        }

        public MetierModele(List<PluginMetier> PluginMetiers) : base(PluginMetiers)
        {
        }

        /// <summary>
        /// Root modele row. It is null until NewClass runs, and the getters and setters dereference
        /// it without a check.
        /// </summary>
        TClassTable _Modele = null;

        /// <summary>
        /// Builds the root row from Ref_Modele, which sets off the construction handlers that
        /// attach every child table. It returns it as the single root of this object.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Modele = new TClassTable(Parent, new Ref_Modele(), ContexteCMetier);
            return new TClassTable[] { _Modele };
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override List<int> ListCheckData()
        {
            return new List<int>();
        }

        /// <summary>
        /// Returns the no_critmod of the critmod row at index 0 as text. This needs at least one
        /// critmod row and a non-null number, or ToString throws. After LoadFromCritMod, that row
        /// is the requested critmod.
        /// </summary>
        public override string RetourRef()
        {
            return _Modele.GetTables("critmod")[0]["no_critmod"].ToString();
        }

        /// <summary>
        /// Read-only view over one theme link row. It exposes the linked theme's label and the
        /// link's MagicNumber for DeleteThemes.
        /// </summary>
        public class Theme
        {
            TClassTable _Lien;
            /// <summary>
            /// Reads through the link to its nested theme row on each access.
            /// </summary>
            public string Libelle { get { return (string)_Lien.GetTable("theme")["libelle"]; } }

            public MagicNumber MagicLien { get { return _Lien.MagicNumber; } }

            internal Theme(TClassTable Lien)
            {
                _Lien = Lien;
            }
        }

        /// <summary>
        /// View pairing a critmod row with an article row. It gives the critmod's label, niveaux,
        /// season, collection and pm, plus the article's prices and size label.
        /// </summary>
        public class CritModTaille : MetierData
        {
            TClassTable _CritMod;
            TClassTable _Article;

            public string Libelle { get { return ((string)_CritMod["libelle"]); } }

            public string Niveau1 { get { return ((string)_CritMod.GetTable("niveau1")["libelle"]); } }
            public string Niveau2 { get { return ((string)_CritMod.GetTable("niveau2")["libelle"]); } }
            public string Niveau3 { get { return ((string)_CritMod.GetTable("niveau3")["libelle"]); } }
            public string Niveau4 { get { return ((string)_CritMod.GetTable("niveau4")["libelle"]); } }

            public string No_SequencePhoto { get { return Convert.ToString(_CritMod["no_sequencephoto"]); } }

            /// <summary>
            /// Returns a two-element array: the niveau label and its number as text, with null
            /// replaced by "". For example, a null label and number 12 give {"", "12"}. Numero must
            /// be 1 to 4, or UEG_Exception is thrown.
            /// </summary>
            public object[] GetNiveau(byte Numero)
            {
                if (Numero < 1 || Numero > 4)
                    throw new UEG_Exception(0x010000A2, LoadPack.Translate("Le niveau doit être comprise entre 1 et 4"));
                TClassTable tabLibelle = _CritMod.GetTable("niveau" + Numero);
                Object lib = tabLibelle["libelle"];
                if (lib == null)
                    lib = "";
                Object no_niveau = tabLibelle["no_niveau" + Numero];
                if (no_niveau == null)
                    no_niveau = "";
                object[] result = { lib, Convert.ToString(no_niveau) };

                return result;
            }

            /// <summary>
            /// Same pair shape as GetNiveau, taken from the attached saison row.
            /// </summary>
            public object[] GetSaison()
            {
                TClassTable tabSaison = _CritMod.GetTable("saison");
                Object lib = tabSaison["libelle"];
                if (lib == null)
                    lib = "";
                Object no_saison = tabSaison["no_saison"];
                if (no_saison == null)
                    no_saison = "";
                object[] result = { lib, Convert.ToString(no_saison) };

                return result;
            }

            /// <summary>
            /// Same pair shape, taken from the attached collection row.
            /// </summary>
            public object[] GetCollection()
            {
                TClassTable tabCollection = _CritMod.GetTable("collection");
                Object lib = tabCollection["libelle"];
                if (lib == null)
                    lib = "";
                Object no_collection = tabCollection["no_collection"];
                if (no_collection == null)
                    no_collection = "";
                object[] result = { lib, Convert.ToString(no_collection) };
                return result;
            }

            public bool Pm { get { return (bool)_CritMod["pm"]; } }

            /// <summary>
            /// Price columns are cast straight to decimal, so the article row must hold non-null
            /// decimals there.
            /// </summary>
            public decimal PCF { get { return (decimal)_Article["pcf"]; } }
            public decimal PA { get { return (decimal)_Article["pa"]; } }
            public decimal PVA { get { return (decimal)_Article["pva"]; } }
            public decimal PVB { get { return (decimal)_Article["pvb"]; } }
            public decimal PVC { get { return (decimal)_Article["pvc"]; } }
            public decimal PVD { get { return (decimal)_Article["pvd"]; } }
            public decimal PVE { get { return (decimal)_Article["pve"]; } }
            public decimal PVF { get { return (decimal)_Article["pvf"]; } }

            /// <summary>
            /// The size label and order come from the article's own libtaille row, not from the
            /// modele's size grid.
            /// </summary>
            public string LibTaille { get { return (string)_Article.GetTable("libtaille")["libelle"]; } }
            public int OrdreTaille { get { return (int)_Article.GetTable("libtaille")["ordre"]; } }

            public MagicNumber MagicCritMod { get { return _CritMod.MagicNumber; } }
            public MagicNumber MagicArticle { get { return _Article.MagicNumber; } }

            internal CritModTaille(TClassTable CritMod, TClassTable Article)
            {
                _CritMod = CritMod;
                _Article = Article;
            }
        }

        /// <summary>
        /// Read-only view over one critmod row, as returned by GetCritMods and GetCritMod. It reads
        /// the live row on every property access.
        /// </summary>
        public class CritMod : MetierData
        {
            TClassTable _CritMod;

            public string Libelle { get { return ((string)_CritMod["libelle"]); } }

            public string Niveau1 { get { return ((string)_CritMod.GetTable("niveau1")["libelle"]); } }
            public string Niveau2 { get { return ((string)_CritMod.GetTable("niveau2")["libelle"]); } }
            public string Niveau3 { get { return ((string)_CritMod.GetTable("niveau3")["libelle"]); } }
            public string Niveau4 { get { return ((string)_CritMod.GetTable("niveau4")["libelle"]); } }

            public string No_SequencePhoto { get { return Convert.ToString(_CritMod["no_sequencephoto"]); } }

            /// <summary>
            /// Same behaviour as CritModTaille.GetNiveau: a {label, number text} pair, with nulls
            /// turned into "" and Numero limited to 1 to 4.
            /// </summary>
            public object[] GetNiveau(byte Numero)
            {
                if (Numero < 1 || Numero > 4)
                    throw new UEG_Exception(0x010000A2, LoadPack.Translate("Le niveau doit être comprise entre 1 et 4")  );
                TClassTable tabLibelle = _CritMod.GetTable("niveau" + Numero);
                Object lib = tabLibelle["libelle"];
                if (lib == null)
                    lib = "";
                Object no_niveau = tabLibelle["no_niveau" + Numero];
                if (no_niveau == null)
                    no_niveau = "";
                object[] result = { lib, Convert.ToString(no_niveau) };

                return result;
            }

            public object[] GetSaison()
            {
                TClassTable tabSaison = _CritMod.GetTable("saison");
                Object lib = tabSaison["libelle"];
                if (lib == null)
                    lib = "";
                Object no_saison = tabSaison["no_saison"];
                if (no_saison == null)
                    no_saison = "";
                object[] result = { lib, Convert.ToString(no_saison) };

                return result;
            }

            public object[] GetCollection()
            {
                TClassTable tabCollection = _CritMod.GetTable("collection");
                Object lib = tabCollection["libelle"];
                if (lib == null)
                    lib = "";
                Object no_collection = tabCollection["no_collection"];
                if (no_collection == null)
                    no_collection = "";
                object[] result = { lib, Convert.ToString(no_collection) };
                return result;
            }

            public bool Pm { get { return (bool)_CritMod["pm"]; } }
            /// <summary>
            /// Cast with no null guard, unlike GetCritModQuarantaine, which maps null to
            /// DeQuarantaine.
            /// </summary>
            public TypeQuarantaine Quarantaine { get { return (TypeQuarantaine)_CritMod["quarantaine"]; } }

            public MagicNumber MagicCritMod { get { return _CritMod.MagicNumber; } }

            internal CritMod(TClassTable CritMod)
            {
                _CritMod = CritMod;
            }
        }

        /// <summary>
        /// Adds a new critmod row, which starts with the defaults from Ref_CritMod, and returns its
        /// MagicNumber. That key is what every SetCritMod* method takes.
        /// </summary>
        public MagicNumber AddCritMod()
        {
            TClassTables TabCritMod = _Modele.GetTables("critmod");
            TClassTable insertTable = TabCritMod.AddNewClassTable();
            return insertTable.MagicNumber;
        }

        /// <summary>
        /// Deletes the critmod row with the given MagicNumber from the modele's critmod collection.
        /// </summary>
        public void DeleteCritMod(MagicNumber MagicCritMod)
        {
            _Modele.GetTables("critmod").Delete(MagicCritMod);
        }
    }
}

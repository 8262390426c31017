/*
 * Models an import configuration that can be saved as XML. OptionImp keeps one InfoImportation per
 * import type. Each InfoImportation holds field mappings (InfoChamp) and typed parameter values
 * (InfoParam). The public lists are the stored data; the private dictionaries are lookup caches
 * built lazily from those lists by ControlDic and _ControlDic. Those caches must exist before
 * ReturnChamps or ReturnParams run. The Tag* attribute classes read attributes placed on enum
 * members through AttributeEnum. These decide which fields and options belong to an import type
 * and what default value a new option gets.
 */
using System;
using TemplateObjet;
using System.Xml.Serialization;
using System.Collections.Generic;
using LoadResources;
using logger;

namespace mellaNia.Common
{
    public class TagEdi : Attribute, TemplateObjet.IAttributeEnum
    {
        private string _Tag = "";

        public TagEdi(string Tag)
        {
            _Tag = Tag;
        }

        /// <summary>
        /// Joins the enum names with commas, so (X, Y) gives "X,Y" and an empty argument list gives
        /// "". The parameterless constructor also leaves Tag as "".
        /// </summary>
        public TagEdi(params TypeEDIImport[] Tag)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (TypeEDIImport One in Tag)
            {
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(One.ToString());
            }

            _Tag = sb.ToString();
        }

        public TagEdi()
        {
        }

        public object Tag
        {
            get
            {
                return _Tag;
            }
        }

        /// <summary>
        /// Reads the TagEdi attached to the given TImp member and casts its Tag to string.
        /// </summary>
        public static string Return(TImp Imp)
        {
            return (string)AttributeEnum<TagEdi>.Return(Imp);
        }
    }

    //Doit contenir tous les types de paramétrages possible
    [XmlInclude(typeof(TBool))]
    [XmlInclude(typeof(TemplateObjet.ParamsControl.TypeParametre.Arrondi))]
    [XmlInclude(typeof(TEncoding))]
    [XmlInclude(typeof(TDate))]
    [XmlInclude(typeof(NormeEDI))]
    [XmlInclude(typeof(TSeparateur))]
    [XmlInclude(typeof(DalvaFen.TType_Bon))]

    public class OptionImp : SerializableXml<OptionImp>
    {
        /// <summary>
        /// InfoParam.Donnee is typed object, so XmlSerializer can only handle the concrete types
        /// named in the XmlInclude list above. Every non-int, non-string value that
        /// TagTParam.Defaut can return appears there, and a new parameter type needs an entry too.
        /// </summary>
        public List<InfoImportation> InfoImportations = new List<InfoImportation>();

        /// <summary>
        /// Cache keyed by TypeImportation. Once built, it does not see items added straight to
        /// InfoImportations; only the indexer keeps both in step.
        /// </summary>
        [NonSerialized()]
        private Dictionary<TImp, InfoImportation> _DicInfoImportations = null;

        /// <summary>
        /// Builds the cache on first use and also builds each item's own caches. Two entries with
        /// the same TypeImportation make Dictionary.Add throw.
        /// </summary>
        public void ControlDic()
        {
            if (_DicInfoImportations == null)
            {
                _DicInfoImportations = new Dictionary<TImp, InfoImportation>();
                foreach (InfoImportation OneII in InfoImportations)
                {
                    _DicInfoImportations.Add(OneII.TypeImportation, OneII);
                    OneII._ControlDic();
                }
            }
        }

        /// <summary>
        /// Never returns null: an unknown type gets a new entry added to both the cache and the
        /// stored list. On every get, InfoChamps and InfoParams are replaced by lists rebuilt from
        /// the enums. Saved entries whose enum member no longer applies to this type are therefore
        /// dropped from the lists but stay in the cache.
        /// </summary>
        public InfoImportation this[TImp TImp]
        {
            get
            {
                ControlDic();

                InfoImportation OneII = null;

                if (!_DicInfoImportations.ContainsKey(TImp))
                {
                    OneII = new InfoImportation();
                    OneII.TypeImportation = TImp;
                    // The new entry's caches must exist here because ReturnChamps and ReturnParams
                    // below read them without building them.
                    OneII._ControlDic();
                    _DicInfoImportations.Add(OneII.TypeImportation, OneII);
                    InfoImportations.Add(OneII);
                }
                else
                {
                    OneII = _DicInfoImportations[TImp];
                }

                OneII.InfoChamps = OneII.ReturnChamps();
                OneII.InfoParams = OneII.ReturnParams(TImp);

                return OneII;
            }
        }

        /// <summary>
        /// Returns a new object on each call, holding one AuDessousDe bound with two ArrondireA
        /// entries. Callers therefore never share one default instance.
        /// </summary>
        public static TemplateObjet.ParamsControl.TypeParametre.Arrondi DefDefautArrondi()
        {
            TemplateObjet.ParamsControl.TypeParametre.Arrondi A = new TemplateObjet.ParamsControl.TypeParametre.Arrondi();

            A.BorneArrondis.Add(new TemplateObjet.ParamsControl.TypeParametre.BorneArrondi());

            A.BorneArrondis[0].TArrondi = TemplateObjet.ParamsControl.TypeParametre.BorneArrondi.TypeArrondi.AuDessousDe;
            A.BorneArrondis[0].ArrondireAs.Add(new TemplateObjet.ParamsControl.TypeParametre.ArrondireA());
            A.BorneArrondis[0].ArrondireAs.Add(new TemplateObjet.ParamsControl.TypeParametre.ArrondireA());

            return A;
        }
    }

    public class InfoImportation
    {
        public TImp TypeImportation = TImp.Aucun;

        public List<InfoChamp> InfoChamps = new List<InfoChamp>();
        public List<InfoParam> InfoParams = new List<InfoParam>();

        [NonSerialized()]
        private Dictionary<ChampDImportation, InfoChamp> _DicInfoInfoChamps = null;
        [NonSerialized()]
        private Dictionary<OptionImportion, InfoParam> _DicInfoInfoParams = null;

        /// <summary>
        /// Each cache is built only while null, so later calls are cheap. A duplicate TypeChamp or
        /// OptionImportion in the stored lists makes Add throw.
        /// </summary>
        internal void _ControlDic()
        {
            if (_DicInfoInfoChamps == null)
            {
                _DicInfoInfoChamps = new Dictionary<ChampDImportation, InfoChamp>();

                foreach (InfoChamp OneIC in InfoChamps)
                {
                    _DicInfoInfoChamps.Add(OneIC.TypeChamp, OneIC);
                }
            }

            if (_DicInfoInfoParams == null)
            {
                _DicInfoInfoParams = new Dictionary<OptionImportion, InfoParam>();

                foreach (InfoParam OneIP in InfoParams)
                {
                    _DicInfoInfoParams.Add(OneIP.OptionImportion, OneIP);
                }
            }
        }

        /// <summary>
        /// Precondition: _ControlDic has already run, since this method reads _DicInfoInfoChamps
        /// directly. Saved mappings are reused and missing ones are created and cached, so a
        /// repeated call returns the same objects.
        /// </summary>
        public List<InfoChamp> ReturnChamps()
        {
            List<InfoChamp> Li = new List<InfoChamp>();

            foreach (ChampDImportation O in Enum.GetValues(typeof(ChampDImportation)))
            {
                if (O == ChampDImportation.Aucun) continue;

                // Keeps a member only when its TagTImp covers every bit of TypeImportation. For
                // example, tag 6 with type 2 gives 6 & 2 = 2, so the member is kept. Type 1 gives
                // 0, which differs from 1, so it is skipped.
                if ((TagTImp.Return(O) & TypeImportation) != TypeImportation)
                {
                    continue;
                }

                if (!_DicInfoInfoChamps.ContainsKey(O))
                {
                    InfoChamp IP = new InfoChamp();
                    IP.TypeChamp = O;

                    Li.Add(IP);
                    _DicInfoInfoChamps.Add(O, IP);
                }
                else
                {
                    Li.Add(_DicInfoInfoChamps[O]);
                }
            }

            return Li;
        }

        /// <summary>
        /// Uses the same filter and precondition as ReturnChamps. New parameters get the default
        /// from TagTParam.Defaut. Both new and existing parameters have Imp overwritten with the
        /// argument.
        /// </summary>
        public List<InfoParam> ReturnParams(TImp TImp)
        {
            List<InfoParam> Li = new List<InfoParam>();

            foreach (OptionImportion O in Enum.GetValues(typeof(OptionImportion)))
            {
                if (O == OptionImportion.Aucun) continue;

                if ((TagTImp.Return(O) & TypeImportation) != TypeImportation)
                {
                    continue;
                }

                if (!_DicInfoInfoParams.ContainsKey(O))
                {
                    InfoParam IP = new InfoParam();
                    IP.OptionImportion = O;
                    IP.Donnee = TagTParam.Defaut(IP.OptionImportion);
                    IP.Imp = TImp;

                    Li.Add(IP);
                    _DicInfoInfoParams.Add(O, IP);
                }
                else
                {
                    _DicInfoInfoParams[O].Imp = TImp;
                    Li.Add(_DicInfoInfoParams[O]);
                }
            }

            return Li;
        }

        public InfoParam this[OptionImportion OptionImportion]
        {
            get
            {
                _ControlDic();
                // Unlike the field indexer below, an option missing from the cache makes the
                // Dictionary indexer throw KeyNotFoundException. Use ContainsKey first when
                // unsure.
                return _DicInfoInfoParams[OptionImportion];
            }
        }

        public InfoChamp this[ChampDImportation ChampDImportation]
        {
            get
            {
                _ControlDic();

                // A missing field yields a new InfoChamp that is not cached. Its Colonne and Fin
                // are 0, so Actif is false.
                if (_DicInfoInfoChamps.ContainsKey(ChampDImportation))
                    return _DicInfoInfoChamps[ChampDImportation];
                else
                    return new InfoChamp();
            }
        }

        public bool ContainsKey(OptionImportion OptionImportion)
        {
            _ControlDic();

            return _DicInfoInfoParams.ContainsKey(OptionImportion);
        }

        public bool ContainsKey(ChampDImportation ChampDImportation)
        {
            _ControlDic();

            return _DicInfoInfoChamps.ContainsKey(ChampDImportation);
        }
    }

    public class InfoChamp
    {
        public ChampDImportation TypeChamp = ChampDImportation.Aucun;

        public int Colonne = 0;
        public int Debut = 0;
        public int Fin = 0;

        public List<InfoFiltre> InfoFiltres = new List<InfoFiltre>();

        /// <summary>
        /// When true, MiseEnBonneForme keeps only the IChaColonne-th piece (counting from 1) of
        /// Champ split on Caracteres.
        /// </summary>
        public bool InterChamps = false;

        public string Caracteres = "";

        public int IChaColonne = 0;

        public bool Filtre = false;

        public List<InfoFiltreSupp> Supprimers = new List<InfoFiltreSupp>();

        [NonSerialized()]
        public string Champ = "";

        [NonSerialized()]
        internal Dictionary<string, InfoFiltre> _DicInfoFiltres = null;

        private void _ControlDic()
        {
            if (_DicInfoFiltres == null)
            {
                _DicInfoFiltres = new Dictionary<string, InfoFiltre>();
                foreach (InfoFiltre OneF in InfoFiltres)
                {
                    // Keys are lowercased so that ReturnFiltre matches regardless of case. Two
                    // ChampBrut values differing only in case make Add throw.
                    _DicInfoFiltres.Add(OneF.ChampBrut.ToLower(), OneF);
                }
            }
        }

        /// <summary>
        /// Lookup is case-insensitive. With no match the lowercased input comes back. For example,
        /// "ABC" with a filter abc→x returns "x", and "Def" returns "def".
        /// </summary>
        public string ReturnFiltre(string Brute)
        {
            Brute = Brute.ToLower();

            _ControlDic();

            if (_DicInfoFiltres.ContainsKey(Brute))
                return _DicInfoFiltres[Brute].ChampFiltrer;
            else
                return Brute;
        }

        public bool Actif
        {
            get
            {
                // Debut alone does not make a field active; only a nonzero Colonne or Fin does.
                return Colonne != 0 || Fin != 0;
            }
        }

        public decimal ChampNumeric
        {
            get
            {
                try
                {
                    // Commas become dots, then the value is parsed with en-GB, whose decimal mark
                    // is the dot. So "12,5" gives 12.5. "1,234.5" becomes "1.234.5" and fails. Any
                    // failure is rethrown as UEG_Exception carrying the text.
                    System.IFormatProvider Provider = new System.Globalization.CultureInfo("en-GB", true);
                    return Convert.ToDecimal(Champ.Replace(',', '.'), Provider);
                }
                catch (Exception e)
                {
                    throw new UEG_Exception(e, Erreurs.erreurTexteAttendu, LoadPack.StringFormat("Décimaux : {0}", Champ));
                }
            }
        }

        public int ChampInt
        {
            get
            {
                try
                {
                    // Parsed with the current culture. "" or "12.0" fail and are rethrown as
                    // UEG_Exception.
                    return Convert.ToInt32(Champ);
                }
                catch (Exception e)
                {
                    throw new UEG_Exception(e, Erreurs.erreurTexteAttendu, LoadPack.StringFormat("Int : {0}", Champ));
                }
            }
        }

        /// <summary>
        /// Applies the steps in a fixed order: extract one piece, remove substrings, map through
        /// InfoFiltres, then lowercase and trim. Removal is case-sensitive because it runs before
        /// any lowercasing. The filter lookup runs before the trim, so surrounding spaces prevent a
        /// match.
        /// </summary>
        public void MiseEnBonneForme()
        {
            if (InterChamps)
            {
                if (Caracteres == "")
                    Caracteres = " ";

                // Each character of Caracteres is a separator. With "a;b;c", ";" and IChaColonne 2
                // the result is "b"; IChaColonne 0 or 4 gives "".
                string[] Chars = Champ.Split(Caracteres.ToCharArray());

                if (IChaColonne > 0 && Chars.Length >= IChaColonne)
                    Champ = Chars[IChaColonne - 1];
                else
                    Champ = "";
            }

            if (Filtre)
            {
                foreach (InfoFiltreSupp OneS in Supprimers)
                {
                    if (!string.IsNullOrEmpty(OneS.Filtre))
                        Champ = Champ.Replace(OneS.Filtre, "");
                }
            }

            if (InfoFiltres.Count > 0)
            {
                Champ = ReturnFiltre(Champ);
            }

            Champ = Champ.ToLower().Trim();
        }
    }

    public class InfoFiltre
    {
        public string ChampBrut = "";
        public string ChampFiltrer = "";
    }

    public class InfoParam
    {
        public OptionImportion OptionImportion = Common.OptionImportion.Aucun;
        public TImp Imp = TImp.Aucun;

        public object Donnee = null;

        public string String
        {
            get
            {
                // Plain casts: if Donnee holds another type, String and TBool throw
                // InvalidCastException.
                return (string)Donnee;
            }
        }

        public TBool TBool
        {
            get
            {
                return (TBool)Donnee;
            }
        }
    }

    public class InfoFiltreSupp
    {
        public string Filtre = "";
    }

    public class TagBouton : Attribute, TemplateObjet.IAttributeEnum
    {
        private TBouton _Tag = TBouton.Aucun;

        public TagBouton(TBouton Tag)
        {
            _Tag = Tag;
        }

        public TagBouton()
        {
        }

        public object Tag
        {
            get
            {
                return _Tag;
            }
        }

        public static TBouton Return(OptionImportion OptionImportion)
        {
            return (TBouton)AttributeEnum<TagBouton>.Return(OptionImportion);
        }
    }

    public class TagTImp : Attribute, TemplateObjet.IAttributeEnum
    {
        private TImp _Tag = TImp.Aucun;

        public TagTImp(TImp Tag)
        {
            _Tag = Tag;
        }

        public TagTImp()
        {
        }

        public object Tag
        {
            get
            {
                return _Tag;
            }
        }

        public static TImp Return(ChampDImportation ChampDImportation)
        {
            return (TImp)AttributeEnum<TagTImp>.Return(ChampDImportation);
        }

        public static TImp Return(OptionImportion OptionImportion)
        {
            return (TImp)AttributeEnum<TagTImp>.Return(OptionImportion);
        }
    }



    public class TagTParam : Attribute, TemplateObjet.IAttributeEnum
    {
        private TypeParam _Tag = TypeParam.Aucun;

        public TagTParam(TypeParam Tag)
        {
            _Tag = Tag;
        }

        public TagTParam()
        {
        }

        public object Tag
        {
            get
            {
                return _Tag;
            }
        }

        public static TypeParam Return(OptionImportion OptionImportion)
        {
            return (TypeParam)AttributeEnum<TagTParam>.Return(OptionImportion);
        }

        /// <summary>
        /// Chooses a default from the option's TagTParam kind. Entier yields a boxed int 0. Bouton
        /// options depend further on their TagBouton. Unlisted kinds, and buttons other than
        /// Arrondi, fall back to "".
        /// </summary>
        public static object Defaut(OptionImportion OptionImportion)
        {
            switch (Return(OptionImportion))
            {
                case TypeParam.Entier:
                    return 0;
                case TypeParam.String:
                    return "";
                case TypeParam.Boolean:
                    return TBool.False;
                case TypeParam.Separateur:
                    return TSeparateur.Aucun;
                case TypeParam.Encoding:
                    return TEncoding.Default;
                case TypeParam.Date:
                    return TDate.Standard;
                case TypeParam.NormeEDI:
                    return NormeEDI.Aucune;
                case TypeParam.ChequeCad:
                    return DalvaFen.TType_Bon.Ecart;
                case TypeParam.Bouton:
                    switch (TagBouton.Return(OptionImportion))
                    {
                        case TBouton.Arrondi:
                            return OptionImp.DefDefautArrondi();
                        default:
                            return "";
                    }
                default:
                    return "";
            }
        }
    }
}

using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Critère de modèle (coloris) d'une ligne de vente (table critmod), lu avec elle : son
    /// libellé, son modèle et ses niveaux.
    /// </summary>
    public class LCritmod : TClassWrite
    {
        internal string _I_No_Critmod = "";
        internal string _C_Libelle = "";

        internal LModele _Modele = new LModele();
        internal LNiveau1 _Niveau1 = new LNiveau1();
        internal LNiveau2 _Niveau2 = new LNiveau2();
        internal LNiveau3 _Niveau3 = new LNiveau3();
        internal LNiveau4 _Niveau4 = new LNiveau4();

        public string Libelle { get { return _C_Libelle; } }
        public LModele Modele { get { return _Modele; } }
        public LNiveau1 Niveau1 { get { return _Niveau1; } }
        public LNiveau2 Niveau2 { get { return _Niveau2; } }
        public LNiveau3 Niveau3 { get { return _Niveau3; } }
        public LNiveau4 Niveau4 { get { return _Niveau4; } }
    }

    /// <summary>
    /// Modèle d'un critère lu avec lui (table modele) : code, libellé, marque, groupe de taxes et sous-famille.
    /// </summary>
    public class LModele : TClassWrite
    {
        internal string _I_No_Modele = "";
        internal string _C_Code_Modele = "";
        internal string _C_Libelle = "";
        internal string _C_No_Marque = "";
        internal string _C_No_Groupe_Taxe = "";

        internal VSous_Famille _Sous_Famille = new VSous_Famille();

        public string Code_Modele { get { return _C_Code_Modele; } }
        public string Libelle { get { return _C_Libelle; } }
        public string No_Marque { get { return _C_No_Marque; } }
        public string No_Groupe_Taxe { get { return _C_No_Groupe_Taxe; } }
        public VSous_Famille Sous_Famille { get { return _Sous_Famille; } }
    }
}

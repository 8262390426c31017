using System;
using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Table sequencephoto : une séquence de photos (listesequencephoto -> photo). Une nouvelle
    /// séquence remplace celle dont le numéro est No_SequencePhotoQuarantaine, qui est mise en
    /// quarantaine avec ses photos à l'écriture.
    /// </summary>
    public class TSequencePhoto : TClassWrite
    {
        internal string _I_No_SequencePhoto = "";
        internal string _C_Nom = "";

        [NonWrited]
        private TListeSequencePhotos _ListeSequencePhotos = new TListeSequencePhotos();

        private string _No_SequencePhotoQuarantaine = "";

        public TListeSequencePhotos ListeSequencePhotos { get { return _ListeSequencePhotos; } }

        /// <summary>
        /// Numéro de la séquence remplacée ("" ou "%nil%" : aucune).
        /// </summary>
        public string No_SequencePhotoQuarantaine
        {
            get { return _No_SequencePhotoQuarantaine; }
            set { _No_SequencePhotoQuarantaine = value ?? ""; }
        }

        /// <summary>
        /// La séquence, puis chacune de ses photos, numérotées 1, 2… dans leur ordre : le numéro de la séquence créée est reporté
        /// dans les lignes listesequencephoto par les liens (comme Add.SequencePhoto), puis
        /// l'ancienne séquence et ses photos passent en quarantaine.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            Instructions _Instructions = base.InstructionWrite();

            int Index = 0;
            foreach (TListeSequencePhoto ListeSequencePhoto in _ListeSequencePhotos)
            {
                ListeSequencePhoto._C_Index = ++Index;
                _Instructions.Add(ListeSequencePhoto.InstructionWrite());
                if (_Instruction != null && No_Interne.Length == 0 && ListeSequencePhoto.Instruction != null)
                    _Instruction.Liens.Add(ListeSequencePhoto.Instruction.IdInsttruction);
            }

            if (_No_SequencePhotoQuarantaine.Length != 0 && _No_SequencePhotoQuarantaine != "%nil%"
                && _No_SequencePhotoQuarantaine != No_Interne)
            {
                _Instructions.Add(new InstructionUpdate("sequencephoto",
                    new Field[] { new Field("quarantaine", (int)TypeQuarantaine.Quarantaine) },
                    _No_SequencePhotoQuarantaine));
                _Instructions.Add(new InstQuanrantaineWithCondition("photo",
                    "no_photo IN (SELECT no_photo FROM listesequencephoto WHERE no_sequencephoto = {0})", TypeQuarantaine.Quarantaine,
                    new Field[] { new Field("no_sequencephoto", _No_SequencePhotoQuarantaine) }));
            }
            return _Instructions;
        }
    }
}

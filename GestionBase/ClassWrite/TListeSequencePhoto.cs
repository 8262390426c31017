/*
 * Links a photo to a sequence at a position. Writing always renders the contained TPhoto first,
 * then adds a link insertion carrying the photo key, the sequence number and the index.
 */
using System;
using logger;
using TemplateObjet;
using DalvaFen;


using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
	// table Clonable
	public class TListeSequencePhoto : TClassWrite
	{
		internal string _I_No_Photo = "";
		internal string _C_No_SequencePhoto;
		internal int _C_Index = 0;

		private TPhoto _Photo = new TPhoto();

		public TPhoto Photo { get { return _Photo; } }

		public string No_SequencePhoto { get { return _C_No_SequencePhoto; } set { if (_C_No_SequencePhoto != value) { _C_No_SequencePhoto = value; _Modifier = true; } } }
		public int Index { get { return _C_Index; } }

        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions _Instructions = new Instructions();
                _Instructions.Add(this.Photo.InstructionWrite());

                    // The link is inserted whether or not anything changed, since
                    // IsCreateInstruction is not checked.
                    _Instruction = new InstInsLien("ListeSequencePhoto", new Field[]{
                    new Field("no_photo", _I_No_Photo) ,
                    new Field("No_SequencePhoto", _C_No_SequencePhoto),
					new Field("index", _C_Index)});


                    // When the photo produced an instruction, the link's id goes into its Liens,
                    // tying the link to the photo instruction added just before it.
                    if (Photo.Instruction != null)
                        Photo.Instruction.Liens.Add(_Instruction.IdInsttruction);

                    _Instructions.Add(_Instruction);

            return _Instructions;
        }
	}
}

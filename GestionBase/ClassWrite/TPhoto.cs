/*
 * Holds a photo row with its MD5, size, data and quarantine value, keyed by _I_No_Photo, and
 * writes it through an InstInsToUpdate.
 */
using logger;
using TemplateObjet;
using DalvaFen;


using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
	// table Clonable
	public class TPhoto : TClassWrite
	{
		internal string _I_No_Photo = "";
		internal string _C_MD5;
		internal int _C_Size;
		internal string _C_Data;
		internal int _C_Quarantaine = 0;

		public string MD5 { get { return _C_MD5; } set { if (_C_MD5 != value) { _C_MD5 = value; _Modifier = true; } } }
		public int Size { get { return _C_Size; } set { if (_C_Size != value) { _C_Size = value; _Modifier = true; } } }
		public string Data { get { return _C_Data; } set { if (_C_Data != value) { _C_Data = value; _Modifier = true; } } }

        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions _Instructions = new Instructions();
            if (IsCreateInstruction())
            {
                Fields _Fields = new Fields();

                AutoFields(_Fields);

                Instruction Ins = null;

                // Unlike the base InstructionWrite, new and existing photos give the same
                // InstInsToUpdate. The key is not added separately; it is sent only as one of the
                // columns from AutoFields.
                Ins = new InstInsToUpdate(GetNameTable(), _Fields);


                _Instruction = Ins;

                _Instructions.Add(Ins);

                // As in the base class, the hook, the event and the linked instructions all go
                // into the nested list of the new instruction.
                OnInstructionsRenderer(Ins.Instructions);

                InsertList(Ins.Instructions);
            }
            else
            {
                OnInstructionsRenderer(_Instructions);
                InsertList(_Instructions);
            }

            return _Instructions;
        }
	}
}

/*
 * One editable gencod row, shared by the list and the dialog.
 */
namespace TelleLio.Gencod
{
	public class TypeGencod
	{
        public string RefGencod = "";
        public string Gencod = "";
		public string LibTaille = "";
		public string No_LibTaille = "";
		public string No_Code = "";
        public int Ordre = 0;
	}
}

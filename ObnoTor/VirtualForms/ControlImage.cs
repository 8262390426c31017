/*
 * Declares two structs whose fields keep declaration order in memory, so they can be passed as is
 * to native Windows drawing calls.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
namespace ObnoTor.VirtualForms
{
	[System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Sequential)]
	public struct LOGBRUSH
	{
		public uint lbStyle;
		public uint lbColor;
		public uint lbHatch;
	}


	/// <summary>
	/// Pack = 1 puts the four byte fields side by side with no padding, so the struct is exactly
	/// four bytes.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	struct BLENDFUNCTION
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}
}

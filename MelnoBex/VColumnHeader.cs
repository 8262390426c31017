namespace MelnoBex
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// Summary description for VColumnHeader.
	/// </summary>
	public class VColumnHeader:System.Windows.Forms.ColumnHeader
	{
		HorizontalImageAlignment imageAlignment=HorizontalImageAlignment.Left;
		int stateImageIndex=-1;
		HorizontalAlignment CAlign=HorizontalAlignment.Left;

		[DefaultValue(HorizontalAlignment.Left),
		Description("Alignement des colonnes"),Browsable(true)]
		public HorizontalAlignment ColAlign
		{
			get{return CAlign;}
			set{CAlign=value;}
		}


		[Description("Image de l'entête"),Browsable(true),DefaultValue(-1)]
		public int StateImageIndex
		{
			get{return stateImageIndex;}
			set
			{
				stateImageIndex = value;
				AffecteImage();
			}
		}

		[DefaultValue(HorizontalImageAlignment.Left),Description("Alignement des l'image de l'entête"),Browsable(true)]
		public HorizontalImageAlignment ImageAlignment
		{
			get{return imageAlignment;}
			set
			{
				imageAlignment=value;
				AffecteImage();
			}
		}

		public VColumnHeader()
		{
		}


		private void AffecteImage()
		{
			// With no native handle yet, the header format cannot be read or written, so the
			// change is skipped; it is also skipped while the header is not attached to a
			// ListView.
			if (ListView==null || ListView.Handle==(IntPtr)0)return;
			Win32Types.Win32.LVCOLUMN l_lvc = new Win32Types.Win32.LVCOLUMN();
		
			//Indicate to Windows that we are only interested in the Format and State Image
			l_lvc.mask = (int)(Win32Types.ColumnHeaderMask.LVCF_FMT | Win32Types.ColumnHeaderMask.LVCF_IMAGE);
	
			//Get the column information
			Win32Types.Win32.SendMessage(ListView.Handle,Win32Types.Message.LVM_GETCOLUMN,Index,ref l_lvc);
		
			//Either show or hide the State Image 
			if (stateImageIndex==-1)
				l_lvc.fmt = l_lvc.fmt & (~(int)(Win32Types.ColumnHeaderFormat.LVCFMT_IMAGE));//Hide the State Image
			else
				l_lvc.fmt = (l_lvc.fmt | (int)(Win32Types.ColumnHeaderFormat.LVCFMT_IMAGE));//Show the State Image
			
			//Add or remove the right or left alignment
			if (imageAlignment==HorizontalImageAlignment.Left)
			{
				l_lvc.fmt = l_lvc.fmt & (~(int)(Win32Types.ColumnHeaderFormat.LVCFMT_BITMAP_ON_RIGHT));//Left-Align
			}
			else
			{
				l_lvc.fmt = l_lvc.fmt | (int)(Win32Types.ColumnHeaderFormat.LVCFMT_BITMAP_ON_RIGHT);//Right-Align
			}
		
			//Set the image starting at the 0 index
			l_lvc.iImage = stateImageIndex;
		
			//Update the column format
			Win32Types.Win32.SendMessage(ListView.Handle,Win32Types.Message.LVM_SETCOLUMN,Index,ref l_lvc);//Update column
		}
	}
}

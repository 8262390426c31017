/*
 * Shows a message's attachments as owner-drawn large icons, keyed by attachment name, and keeps a
 * running total of their sizes. Each item's AttachmentStatus decides the small badge painted
 * beside its icon and what activating it does. Activating an item or using "save as" sends PAUSE
 * or COPY commands to the replication service in background Traitment tasks. After a COPY, vTimer1
 * polls the shared MsgReceiptBox.AttachmentStatusPoller to update percentages, and writes each
 * finished file to its chosen path or to the Personal folder. Finished items can be dragged to the
 * shell through CustomDataObject, which builds file descriptors and content streams only when the
 * drop target asks for them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Threading;

using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using RepClient;
using RepClient.RepMessaging;
using MelnoBex;

using LoadResources;
using DesignProgress;
using LienSGBDM;
using TemplateRecord;

using norroZo.IMail;
using norroZo.IMail;

using RepGestionSQL;
using TemplateObjet;

using System.Runtime.InteropServices;
using System.Security.Permissions;
using RepGestionBase.Utilitaire;

using logger;

using System.Globalization;

namespace IMailer
{
	/// <summary>
	/// Description résumée de UserControl1.
	/// </summary>
	public class ListePJ : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Used by DrawItem for the caption under each icon: centered both ways, whole lines only,
		/// with an ellipsis when the name is too long.
		/// </summary>
		private System.Drawing.StringFormat _TextFormater;
		/// <summary>
		/// The badge images are built in the constructor from LoadPack images. DrawItem paints one
		/// of them at the right edge of the icon, chosen by the item's status.
		/// </summary>
		private Image _IconDownload;
		private Image _IconError;
		private Image _IconPaused;
		private Image _IconOk;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ImageList imageList1;
		private MelnoBex.VContextMenu vContextMenu1;
		private MelnoBex.VMenuItem menuItemSaveAs;
		private MelnoBex.VMenuItem vMenuItemRemove;
		/// <summary>
		/// This is the sum of Size over every attachment accepted by AddPieceJointe. Removal
		/// subtracts from it and ClearAttachments resets it to zero.
		/// </summary>
		private long _MessageTotalSize = 0;
		/// <summary>
		/// This must match imageList1.ImageSize (48x52 in InitializeComponent), because DrawItem
		/// uses it to center the icon and to place the badge and the caption.
		/// </summary>
		private Size _ImgSize = new Size(48,52);
		/// <summary>
		/// Alpha 110 out of 255 makes the blue a translucent overlay, so the selected icon still
		/// shows through it.
		/// </summary>
		private Brush _SelectionBrush = new SolidBrush(Color.FromArgb(110,0,0,230));
		/// <summary>
		/// This is set in the Load handler when the parent is an IMailCompose. Only then does the
		/// Delete key remove items.
		/// </summary>
		private bool _IMailCompose = false;
		/// <summary>
		/// Keyed by attachment Name, so a second attachment with the same name is ignored. This
		/// dictionary and listView1.Items are kept in step by the add, remove and clear methods.
		/// </summary>
		private Dictionary<string, MetierMsgAttachement> _PiecesJointes = new Dictionary<string,MetierMsgAttachement>();
		/// <summary>
		/// Maps an icon group id to its index in imageList1. _LookOrCreateIndexFor fills it lazily.
		/// </summary>
		private Dictionary<string, int> _IconIndexes = new Dictionary<string,int>();
		/// <summary>
		/// Ticks every 1500 ms and calls RefreshStatus. It is started after a COPY command and
		/// stopped once no tracked download is still running.
		/// </summary>
		private MelnoBex.VTimer vTimer1;
		private System.ComponentModel.IContainer components = null;

		public long MessageTotalSize
		{
			get
			{
				return _MessageTotalSize;
			}
		}

		/// <summary>
		/// Returns a new list, so a caller adding to or removing from it does not change the
		/// control's dictionary.
		/// </summary>
		public List<MetierMsgAttachement> GetAttachments()
		{
			return new List<MetierMsgAttachement>(_PiecesJointes.Values);
		}

		/// <summary>
		/// Only the attachment data is reset; icon images already loaded into imageList1 stay
		/// cached.
		/// </summary>
		public void ClearAttachments()
		{
			_PiecesJointes = new Dictionary<string,MetierMsgAttachement>();
			_MessageTotalSize = 0;
			listView1.Items.Clear();
		}

		/// <summary>
		/// A duplicate name is silently skipped, so the total size is never counted twice. The
		/// caption is the file name without its extension, and the icon comes from the extension.
		/// The badge starts at OK only when CheckInDatabase finds the content complete.
		/// </summary>
		public void AddPieceJointe(MetierMsgAttachement pj)
		{
			if(!_PiecesJointes.ContainsKey(pj.Name))
			{
				_PiecesJointes.Add(pj.Name, pj);
				_MessageTotalSize += pj.Size;
				AttachmentItem newitem = new AttachmentItem(Path.GetFileNameWithoutExtension(pj.Name),GetIndexForPJ(pj.Name),pj);
				if(CheckInDatabase(pj))
					newitem.Status = AttachmentStatus.OK;
				listView1.Items.Add(newitem);
			}
		}

        /// <summary>
        /// Goes through AddPieceJointe one at a time, so duplicates inside the list are filtered as
        /// well.
        /// </summary>
        public void AddPiecesJointes(List<MetierMsgAttachement> pjs)
        {
            foreach (MetierMsgAttachement pj in pjs)
                AddPieceJointe(pj);
        }


        /// <summary>
        /// An attachment with a NoAttachment number counts as complete when its stored blocks reach
        /// total_block. For example, total_block 4 with a highest ordre of 3 gives 4 == 4, so the
        /// result is true. An attachment without a number counts as available when it has an
        /// in-memory data source or its source file exists.
        /// </summary>
        bool CheckInDatabase(MetierMsgAttachement pj)
        {
            bool res = false;
            if (pj.NoAttachment != "")
            {
                long noPieceJointe;
                // A non-numeric number returns false at once. Otherwise only the parsed integer,
                // formatted invariantly, goes into the query text.
                if (!long.TryParse(pj.NoAttachment, NumberStyles.Integer, CultureInfo.InvariantCulture, out noPieceJointe))
                    return false;

                StringBuilder sb = new StringBuilder("SELECT pj.total_block, MAX(pjd.ordre) + 1 ");
                sb.Append("FROM piece_jointe as pj ");
                sb.Append("LEFT JOIN piece_jointe_data as pjd ON (pj.no_piece_jointe = pjd.no_piece_jointe) ");
                sb.AppendFormat(CultureInfo.InvariantCulture, "WHERE pj.no_piece_jointe = {0} ", noPieceJointe);
                sb.Append("GROUP BY pj.no_piece_jointe, pj.total_block");

                // res is changed only inside the DatasTraitment callback, and the method returns
                // whatever that callback has set by the time Execute returns.
                SQLDirectReader rdr = new SQLDirectReader(SGBDM.ListeConnexions, sb.ToString());
                rdr.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    if (SqlDataResult.DataReader.Read())
                    {
                        if (SqlDataResult.DataReader.GetInt32(0) == SqlDataResult.DataReader.GetInt32(1))
                            res = true;
                    }
                };
                rdr.Execute(this.FindForm());
            }
            else 
            {
                if (pj.AttachmentDataSource != null || File.Exists(pj.AttachmentDataSourceFilename))
                    res = true;
            }

            return res;
        }

		/// <summary>
		/// imageList1 is empty after InitializeComponent, so "defaut" becomes image index 0.
		/// GetIndexForPJ returns 0 for unknown extensions, which relies on this call coming first.
		/// </summary>
		public ListePJ()
		{
			InitializeComponent();

			_LookOrCreateIndexFor("defaut");
			_IconDownload = LoadPack.RetailImg(LoadPack.GetImage("FlecheDown"), 12);
			_IconError = LoadPack.RetailImg(LoadPack.GetImage("IconCritical16"), 12);
			_IconPaused = LoadPack.RetailImg(LoadPack.GetImage("VEnAttente"), 12);
			_IconOk = LoadPack.RetailImg(LoadPack.GetImage("Ok16"), 12);

			_TextFormater = new StringFormat();
			_TextFormater.Alignment = StringAlignment.Center;
			_TextFormater.LineAlignment = StringAlignment.Center;
			_TextFormater.FormatFlags = StringFormatFlags.LineLimit;
			_TextFormater.Trimming = StringTrimming.EllipsisCharacter;

			this.ContextMenu = vContextMenu1;

			// Owner drawing is what lets listView1_DrawItem add the status badges and the
			// selection overlay. LargeImageList here is imageList1.
			listView1.OwnerDraw = true;
			listView1.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listView1_DrawItem);
            listView1.LargeImageList.ImageSize = _ImgSize;
            listView1.ShowItemToolTips = true;
            listView1.MultiSelect = true;
            this.Load += new EventHandler(ListePJ_Load);
		}

        void _Timer_Elapsed(object sender, EventArgs e)
        {
            RefreshStatus();
        }

		/// <summary>
		/// Compose mode is decided from the parent at load time. Outside an IMailCompose the Remove
		/// menu item is hidden.
		/// </summary>
		void ListePJ_Load(object sender, EventArgs e)
		{
			if(!(this.Parent is IMailCompose))
				vMenuItemRemove.Visible = false;
			else
				_IMailCompose = true;
		}

		/// <summary>
		/// The icon is centered horizontally 5 px below the top of the bounds, and the badge sits
		/// at the icon's right edge 5 px lower. The caption goes in a 16 px band under the icon,
		/// inset 5 px on each side. For example, bounds at X=100 with width 80 place the icon at
		/// X=116 and the badge at X=164.
		/// </summary>
		private void listView1_DrawItem(object sender, System.Windows.Forms.DrawListViewItemEventArgs e)
		{
			AttachmentItem item = (AttachmentItem)e.Item;

			Point iconcoords = new Point(e.Bounds.X+e.Bounds.Width/2-_ImgSize.Width/2, e.Bounds.Y+5);
            Point drawcoords = new Point(iconcoords.X + _ImgSize.Width, iconcoords.Y + 5);
			// The badge box is square, using the download icon's width for both sides.
			Rectangle drawrect = new Rectangle(drawcoords, new Size(_IconDownload.Width, _IconDownload.Width));

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// The background is skipped when the list is disabled.
			if(listView1.Enabled)
				e.DrawBackground();

			e.Graphics.DrawImageUnscaled(imageList1.Images[item.ImageIndex], iconcoords);
            using (SolidBrush textBrush = new SolidBrush(item.ForeColor))
                e.Graphics.DrawString(item.Txt, item.Font, textBrush, new Rectangle(e.Bounds.X+5, iconcoords.Y + _ImgSize.Height, e.Bounds.Width-10, 16), _TextFormater);
			switch(item.Status)
			{
				case AttachmentStatus.Download:
					// The progress pie starts at 270 degrees (the top) and sweeps
					// Pourcentage/100*360 degrees, so 25% gives a 90 degree slice. At 0% the
					// download arrow is shown instead.
					if(item.Pourcentage>0)
					{
						using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(drawrect,Color.LightGreen,Color.Green,System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
						{
							float angl = (((float)item.Pourcentage)/100*360);
							e.Graphics.FillPie(b, drawrect, 270, angl);
						}
					}
					else
						e.Graphics.DrawImageUnscaled(_IconDownload, drawcoords);
					break;
				case AttachmentStatus.Error:
					e.Graphics.DrawImageUnscaled(_IconError, drawcoords);
					break;
				case AttachmentStatus.Paused:
					e.Graphics.DrawImageUnscaled(_IconPaused, drawcoords);
					break;
				case AttachmentStatus.OK:
					e.Graphics.DrawImageUnscaled(_IconOk, drawcoords);
					break;
				case AttachmentStatus.New:
					//l'icone neutre est déja placée
					break;
				// Any status not handled above throws while the item is being painted.
				default:
					throw new NotImplementedException("Status de pièce jointe inconnu !");
			}

			//sélection
			if(e.Item.Selected)
			{
				// The focus rectangle is drawn first and the translucent brush is laid over the
				// whole cell.
				ControlPaint.DrawFocusRectangle(e.Graphics,e.Bounds,Color.White,Color.Black);
				e.Graphics.FillRectangle(_SelectionBrush,e.Bounds);
			}
		}

		/// <summary>
		/// The lowercased extension selects an icon group, and several extensions can share one
		/// group. Each group's image is loaded on first use as id + "_dist". An unknown extension,
		/// or none, returns 0, the "defaut" icon.
		/// </summary>
		public int GetIndexForPJ(string Filename)
		{
			switch(Path.GetExtension(Filename).ToLower())
			{
				case ".htm":
				case ".html":
				case ".php":
				case ".asx":
					return _LookOrCreateIndexFor("html");
				case ".jpeg":
				case ".jpg":
					return _LookOrCreateIndexFor("jpg");
				case ".mid":
					return _LookOrCreateIndexFor("mid");
				case ".mov":
					return _LookOrCreateIndexFor("mov");
				case ".mp3":
				case ".mpeg3":
				case ".aac":
					return _LookOrCreateIndexFor("mp3");
				case ".mpeg":
				case ".mpg":
					return _LookOrCreateIndexFor("mpg");
				case ".ogg":
					return _LookOrCreateIndexFor("ogg");
				case ".pdf":
					return _LookOrCreateIndexFor("pdf");
				case ".png":
					return _LookOrCreateIndexFor("png");
				case ".ppt":
					return _LookOrCreateIndexFor("ppt");
				case ".psd":
					return _LookOrCreateIndexFor("psd");
				case ".ps":
					return _LookOrCreateIndexFor("ps");
				case ".qt":
					return _LookOrCreateIndexFor("qt");
				case ".rm":
				case ".ra":
					return _LookOrCreateIndexFor("rm");
				case ".rtf":
					return _LookOrCreateIndexFor("rtf");
				case ".sdd":
					return _LookOrCreateIndexFor("sdd");
				case ".sdw":
					return _LookOrCreateIndexFor("sdw");
				case ".sit":
					return _LookOrCreateIndexFor("sit");
                case ".sxc":
					return _LookOrCreateIndexFor("sxc");
				case ".sxi":
					return _LookOrCreateIndexFor("sxi");
				case ".sxw":
					return _LookOrCreateIndexFor("sxw");
				case ".tex":
					return _LookOrCreateIndexFor("tex");
				case ".zip":
				case ".tar":
				case ".gz":
				case ".tgz":
					return _LookOrCreateIndexFor("tgz");
				case ".tiff":
				case ".tif":
					return _LookOrCreateIndexFor("tif");
				case ".txt":
				case ".text":
				case ".sql":
					return _LookOrCreateIndexFor("txt");
				case ".wave":
				case ".wav":
					return _LookOrCreateIndexFor("wav");
				case ".xls":
					return _LookOrCreateIndexFor("xls");
				case ".xml":
				case ".xsd":
					return _LookOrCreateIndexFor("xml");
				default:
					return 0;
			}
		}

		/// <summary>
		/// The first request for an id appends its image and records the index as the previous
		/// image count; later requests reuse that index. For example, after "defaut" at 0, the
		/// first pdf gets 1 and a later jpg gets 2.
		/// </summary>
		private int _LookOrCreateIndexFor(string id)
		{
			if(!_IconIndexes.ContainsKey(id))
			{
				int NewId = imageList1.Images.Count;
				imageList1.Images.Add(LoadPack.GetImage(id+"_dist"));
				_IconIndexes.Add(id, NewId);
				return NewId;
			}
			else
				return _IconIndexes[id];
		}

        /// <summary>
        /// Downloads into exactly Filename, so any overwrite check is up to the caller. The file is
        /// opened with StartFile only when the background task completes without an Error.
        /// </summary>
        public static void SaveToFile(Form Parent, MetierMsgAttachement PJ, string Filename, bool ShowProgressWindow)
        {
            string destFilename = Filename;
            // Reception du message en tache de fond dans le dossier choisit
            Traitment t = new Traitment(LoadPack.StringFormat(@"Enregistrement de la pièce jointe «{0}»", PJ.Name));
            if (!ShowProgressWindow)
                t.QuietTime = -1;
            t.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
				//on s'assure d'avoir la piece jointe dans la base de donnée + taille du fichier ok                                
				MetierMsg.DownloadAttachment(new ContexteFrontEnd(Source), PJ, destFilename);
            };
            
            
            t.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
				if (Error == null)
					StartFile(destFilename);
            };
            t.BeginExecute(Parent);
         }

        /// <summary>
        /// Same flow as SaveToFile, but the target is the Personal folder plus the sanitized
        /// attachment name, renamed with a "(n)" suffix through GetValidWritePath if a file already
        /// exists there.
        /// </summary>
        public static void SaveToMyDocument(Form Parent, MetierMsgAttachement PJ, bool ShowProgressWindow)
        {
            string destFilename = GetValidWritePath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)+Path.DirectorySeparatorChar+GetAttachmentFileName(PJ.Name));
			// Reception du message en tache de fond dans le dossier choisit
            Traitment t = new Traitment(LoadPack.StringFormat(@"Enregistrement de la pièce jointe «{0}»", PJ.Name));
            if (!ShowProgressWindow)
                t.QuietTime = -1;
            t.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
				//on s'assure d'avoir la piece jointe dans la base de donnée + taille du fichier ok
				MetierMsg.DownloadAttachment(new ContexteFrontEnd(Source), PJ, destFilename);
            };

            t.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
				if (Error == null)
					StartFile(destFilename);
            };
            t.BeginExecute(Parent);
		}

		/// <summary>
		/// Every character that Path.GetInvalidFileNameChars lists becomes '_'; for example,
		/// "a:b.txt" becomes "a_b.txt".
		/// </summary>
		private static string GetAttachmentFileName(string Name)
		{
			StringBuilder sb = new StringBuilder(Name);
			foreach (char c in Path.GetInvalidFileNameChars())
				sb.Replace(c, '_');
			return sb.ToString();
		}

		/// <summary>
		/// Holds one dragged file: the name, write time and size go into its FILEDESCRIPTOR, and
		/// Attachment is the source for its content stream.
		/// </summary>
		public struct SelectedItem
		{
			public string FileName;
			public DateTime WriteTime;
			public long FileSize;
			public MetierMsgAttachement Attachment;
		}
        
		/// <summary>
		/// Implements the COM IDataObject explicitly so that shell calls reach this class's
		/// GetData. The file list and the file contents are produced only when the drop target asks
		/// for them.
		/// </summary>
		private class CustomDataObject : DataObject, System.Runtime.InteropServices.ComTypes.IDataObject
        {

            /// <summary>
            /// Sequential layout mirroring the shell FILEDESCRIPTOR record. System.Drawing Size and
            /// Point are two ints each, like SIZEL and POINTL, and cFileName is a fixed
            /// 260-character buffer.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            private struct FILEDESCRIPTOR
            {
                public uint dwFlags;
                public Guid clsid;
                public Size sizel;
                public Point pointl;

                public uint dwFileAttributes;
                public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
                public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
                public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
                public uint nFileSizeHigh;
                public uint nFileSizeLow;

                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string cFileName;
            };

			/// <summary>
			/// This is the file index taken from the last COM GetData request for FileContents. The
			/// managed GetData uses it to choose which attachment to stream.
			/// </summary>
			private SelectedItem[] m_SelectedItems;
			private int m_lindex;

			public CustomDataObject(SelectedItem[] selectedItems)
			{
				m_SelectedItems = selectedItems;
			}

            /// <summary>
            /// For the descriptor and contents formats, fresh data is stored with SetData before
            /// the base call, so base.GetData returns it. Other formats, including the drop-effect
            /// one, fall straight through.
            /// </summary>
            public override object GetData(string format, bool autoConvert)
            {
                if (string.Compare(format, NativeMethods.CFSTR_FILEDESCRIPTORW, StringComparison.OrdinalIgnoreCase) == 0
                    && m_SelectedItems != null)
                {
                    SetData(NativeMethods.CFSTR_FILEDESCRIPTORW, GetFileDescriptor(m_SelectedItems));
                }
                else if (string.Compare(format, NativeMethods.CFSTR_FILECONTENTS, StringComparison.OrdinalIgnoreCase) == 0)
                {
					SetData(NativeMethods.CFSTR_FILECONTENTS, GetFileContents(new DesignProgress.Traitment(), m_SelectedItems, m_lindex));
                }
                else if (string.Compare(format, NativeMethods.CFSTR_PERFORMEDDROPEFFECT, StringComparison.OrdinalIgnoreCase) == 0)
                {
                }
                return base.GetData(format, autoConvert);
            }

            /// <summary>
            /// The layout is a 4-byte item count followed by one marshalled FILEDESCRIPTOR per
            /// item.
            /// </summary>
            private MemoryStream GetFileDescriptor(SelectedItem[] SelectedItems)
            {
				MemoryStream memStream = new MemoryStream();
                // nbr item
                memStream.Write(BitConverter.GetBytes(SelectedItems.Length), 0, 4);

                FILEDESCRIPTOR fileDescriptor = new FILEDESCRIPTOR();
                foreach (SelectedItem selectedItem in SelectedItems)
                {
                    fileDescriptor.cFileName = selectedItem.FileName;

                    // The 64-bit values are split into high and low 32-bit halves. For example, a
                    // size of 5,000,000,000 gives nFileSizeHigh 1 and nFileSizeLow 705,032,704.
                    long writeTicks = selectedItem.WriteTime.ToFileTimeUtc();
                    fileDescriptor.ftLastWriteTime.dwHighDateTime = (int)(writeTicks >> 32);
                    fileDescriptor.ftLastWriteTime.dwLowDateTime = (int)(writeTicks & 0xffffffff);

                    fileDescriptor.nFileSizeHigh = (uint)(selectedItem.FileSize >> 32);
                    fileDescriptor.nFileSizeLow = (uint)(selectedItem.FileSize & 0xffffffff);

                    // These flags tell the shell which descriptor fields carry data: the size, the
                    // write time, and that it should show a progress dialog.
                    fileDescriptor.dwFlags = NativeMethods.FD_FILESIZE | NativeMethods.FD_PROGRESSUI | NativeMethods.FD_WRITESTIME; // size, progress & write time

                    // size
                    int fdSize = Marshal.SizeOf(fileDescriptor);
                    IntPtr fdHandle = Marshal.AllocHGlobal(fdSize);
                    Marshal.StructureToPtr(fileDescriptor, fdHandle, true);
                    byte[] fdBytes = new byte[fdSize];
                    Marshal.Copy(fdHandle, fdBytes, 0, fdSize);
                    Marshal.FreeHGlobal(fdHandle);
                    memStream.Write(fdBytes, 0, fdBytes.Length);
                }
                return memStream;
            }

			/// <summary>
			/// GetTymedUseable accepts a request when any of these medium bits is set.
			/// </summary>
			static readonly System.Runtime.InteropServices.ComTypes.TYMED[] ALLOWED_TYMEDS = new[] {
				System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ENHMF,
				System.Runtime.InteropServices.ComTypes.TYMED.TYMED_GDI,
				System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL,
				System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTREAM,
				System.Runtime.InteropServices.ComTypes.TYMED.TYMED_MFPICT
			};

			//on force l'usage de l'interface COM
			[SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]			
			void System.Runtime.InteropServices.ComTypes.IDataObject.GetData(ref System.Runtime.InteropServices.ComTypes.FORMATETC formatetc, out System.Runtime.InteropServices.ComTypes.STGMEDIUM medium)
			{
				//on placera dans lindex le numero du fichier souhaité
				if (formatetc.cfFormat == (Int16)DataFormats.GetFormat(NativeMethods.CFSTR_FILECONTENTS).Id)
					m_lindex = formatetc.lindex;

				// For HGLOBAL, a 1-byte zeroed movable block is allocated and handed to
				// GetDataHere to fill. If that throws, the block is freed and the handle cleared
				// before rethrowing. Other accepted media are passed through as requested.
				medium = new System.Runtime.InteropServices.ComTypes.STGMEDIUM();
				if (GetTymedUseable(formatetc.tymed)) {
					if ((formatetc.tymed & System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL) != 0) {
						medium.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL;
						medium.unionmember = NativeMethods.GlobalAlloc(NativeMethods.GMEM_ZEROINIT | NativeMethods.GMEM_MOVEABLE | NativeMethods.GMEM_DDESHARE, 1);
						if (medium.unionmember == IntPtr.Zero) {
							throw new OutOfMemoryException();
						}
						try {
							((System.Runtime.InteropServices.ComTypes.IDataObject)this).GetDataHere(ref formatetc, ref medium);
						}
						catch {
							NativeMethods.GlobalFree(new HandleRef(medium, medium.unionmember));
							medium.unionmember = IntPtr.Zero;
							throw;
						}
					}
					else {
						medium.tymed = formatetc.tymed;
						((System.Runtime.InteropServices.ComTypes.IDataObject)this).GetDataHere(ref formatetc, ref medium);
					}
				}
				else {
					// A request with none of the allowed media gets the DV_E_TYMED HRESULT.
					Marshal.ThrowExceptionForHR(NativeMethods.DV_E_TYMED);
				}
			}

			/// <summary>
			/// Returns true as soon as one allowed bit is present in the requested flags.
			/// </summary>
			private static bool GetTymedUseable(System.Runtime.InteropServices.ComTypes.TYMED tymed)
			{
				for (int i = 0; i < ALLOWED_TYMEDS.Length; i++) {
					if ((tymed & ALLOWED_TYMEDS[i]) != 0) {
						return true;
					}
				}

				return false;
			}

            #region // FileContents (shell COM IStream)
            /// <summary>
            /// An index below the item count yields an AttachmentDownloadStream over that
            /// attachment. A larger index or no items yields null.
            /// </summary>
            private Stream GetFileContents(ProgressTraitment Traitment, SelectedItem[] SelectedItems, int FileNumber)
            {
                if (SelectedItems != null && FileNumber < SelectedItems.Length)					
					return new AttachmentDownloadStream(Traitment, m_SelectedItems[FileNumber].Attachment);

                return null;
            }
            #endregion
        }

		/// <summary>
		/// Holds the shell clipboard format names, the descriptor flag bits, the GlobalAlloc flags
		/// and the kernel32 imports used by CustomDataObject.
		/// </summary>
		public class NativeMethods 
		{
			public const string CFSTR_PREFERREDDROPEFFECT = "Preferred DropEffect";
			public const string CFSTR_PERFORMEDDROPEFFECT = "Performed DropEffect";
			public const string CFSTR_FILEDESCRIPTORW = "FileGroupDescriptorW";
			public const string CFSTR_FILECONTENTS = "FileContents";

			public const int FD_CLSID = 0x00000001;
			public const int FD_SIZEPOINT = 0x00000002;
			public const int FD_ATTRIBUTES = 0x00000004;
			public const int FD_CREATETIME = 0x00000008;
			public const int FD_ACCESSTIME = 0x00000010;
			public const int FD_WRITESTIME = 0x00000020;
			public const int FD_FILESIZE = 0x00000040;
			public const int FD_PROGRESSUI = 0x00004000;
			public const int FD_LINKUI = 0x00008000;

			public const int GMEM_MOVEABLE = 0x0002;
			public const int GMEM_ZEROINIT = 0x0040;
			public const int GHND = 0x0042;
			public const int GMEM_DDESHARE = 0x2000;

			public const int DV_E_TYMED = unchecked((int)0x80040069);

			[DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
			public static extern IntPtr GlobalAlloc(int uFlags, int dwBytes);
			[DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
			public static extern IntPtr GlobalFree(HandleRef handle); 
		}

		/// <summary>
		/// Hands the path to Process.Start.
		/// </summary>
		public static void StartFile(string FilePath)
		{
			ProcessStartInfo pr = new ProcessStartInfo(FilePath);
			Process.Start(pr);
		}

		/// <summary>
		/// Each retry is built from ChosenPath with a counter starting at 1. For example,
		/// C:\Docs\a.txt becomes C:\Docs\a(1).txt, then a(2).txt, until no file exists with that
		/// name.
		/// </summary>
		public static string GetValidWritePath(string ChosenPath)
		{
			int counter = 1;
			string result = ChosenPath;
			while(File.Exists(result))
				result = Path.GetDirectoryName(ChosenPath)
														+"\\"
														+Path.GetFileNameWithoutExtension(ChosenPath)
														+"("+(counter++)+")"
														+Path.GetExtension(ChosenPath);
			return result;
		}

		/// <summary>
		/// Acts on the first selected item only. Download pauses (PAUSE), Paused resumes (COPY),
		/// and Error does nothing. OK opens a local file or saves a stored one to the Personal
		/// folder. New opens a local file, or starts a COPY when the attachment has a number. The
		/// item is redrawn before the command is sent, so the badge changes at once.
		/// </summary>
		private void listView1_ItemActivate(object sender, EventArgs e)
		{
			string CMD = "";
			if(listView1.SelectedItems.Count>0)
			{
				AttachmentItem item = (AttachmentItem)listView1.SelectedItems[0];
				switch(item.Status)
				{
					case AttachmentStatus.Download :
						item.Status = AttachmentStatus.Paused;
						CMD = "PAUSE";
						break;
					case AttachmentStatus.Error :
						return;
					case AttachmentStatus.Paused :
						item.Status = AttachmentStatus.Download;
						CMD = "COPY";
						break;
					case AttachmentStatus.OK :
						if(item.Attachment.NoAttachment == "")
						{
							//piece jointe en memoire
							if(item.Attachment.AttachmentDataSourceFilename != "")										
								ListePJ.StartFile(item.Attachment.AttachmentDataSourceFilename);
						}
						else
						{
							SaveToMyDocument(this.FindForm(), item.Attachment, true);							
						}
						break;
					case AttachmentStatus.New :
						if(item.Attachment.NoAttachment == "")
						{
							//piece jointe en memoire
							if(item.Attachment.AttachmentDataSourceFilename != "")										
								ListePJ.StartFile(item.Attachment.AttachmentDataSourceFilename);
						}
						else
						{
							item.Status = AttachmentStatus.Download;
							CMD = "COPY";
						}

						break;
					default :
						throw new NotImplementedException("Status de pièce jointe inconnu !");
				}
				listView1.RedrawItems(item.Index, item.Index,false);
				if(CMD!="")
				{
					SendCommand(CMD,item.Attachment);
				}
			}
		}

		/// <summary>
		/// Sends "PJ CMD profile number" as a CTRLCOPY query. A communication failure is rethrown
		/// as a translated message, and a non-OK answer raises an error; a null answer is passed
		/// over.
		/// </summary>
		private void SendCommand(string CMD, MetierMsgAttachement Attachment)
		{
			//Opration de copy/transfer lancée en tache de fond
			string progressMsg = LoadPack.StringFormat(@"Récupération de la pièce jointe {0}.", Attachment.Name);
			Traitment t = new Traitment(progressMsg);
			t.QuietTime = -1; //opération rapide, pas besoin d'indiquer la progression
			t.DeactiveLesSaisie = false; // ne pas empêcher d'autre action car pb avec PAUSE
			t.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{	
				Source.Message = progressMsg;
                
				RepMessage answer=null;
				try
				{
                    answer = SGBDM.Replicateur.Send(Source, NetworkLayer.Comm.TALDABEXPacket.BuildQuery("CTRLCOPY", string.Format("PJ {0} {1} {2}", CMD, SGBDM.Replicateur.CurrentUser.No_Profil, Attachment.NoAttachment)));
				}
				catch
				{
					throw new Exception(LoadPack.Translate("Erreur de communication avec le service de réplication !"));
				}

				if(answer!=null && answer.AnswerCode != RepProtocol.OK)
					throw new Exception(LoadPack.StringFormat("Impossible de récupérer la piece jointe {0} depuis le service de réplication superviseur",Attachment.Name));

				// After a COPY, the wait, flush and wait give the poller time to see the transfer.
				// The timer is then started through Invoke so it runs on the control's thread.
				if(CMD == "COPY")
				{
                    // fix pour outlook a la demande d'un GetData par IDataObject on renvois vide tant qu'on a pas
					// la total taille de la PJ. J'attend ici un peu avant de lancer le suivi du transfert pour limiter l'attente au niveau outlook
					Thread.Sleep(1000);
					MsgReceiptBox.AttachmentStatusPoller.Flush();
					Thread.Sleep(500);
					ListePJ _this = this;
					_this.Invoke((ThreadStart)delegate()
					{
						vTimer1.Start();
					});
				}
			};
			t.BeginExecute(this.FindForm());
		}

		/// <summary>
		/// Items are collected first and removed afterwards, because removing them while
		/// enumerating SelectedItems would change that collection. The control hides itself once
		/// the list is empty.
		/// </summary>
		private void vMenuItemRemove_Click(object sender, System.EventArgs e)
		{
			List<AttachmentItem> ItemsToRemove = new List<AttachmentItem>();
			foreach(AttachmentItem item in listView1.SelectedItems)
			{
				ItemsToRemove.Add(item);
				_PiecesJointes.Remove(item.Attachment.Name);
				_MessageTotalSize -= item.Attachment.Size;
			}
			foreach(AttachmentItem item in ItemsToRemove)
				listView1.Items.Remove(item);
			if(listView1.Items.Count == 0)
				this.Visible = false;
		}

		private void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Delete reuses the Remove handler, but only in compose mode.
			if(_IMailCompose && e.KeyCode == Keys.Delete)
			{
				vMenuItemRemove_Click(null,null);
			}
		}

		private void vTimer1_Tick(object sender, System.EventArgs e)
		{
            RefreshStatus();
		}

        /// <summary>
        /// For each poller entry that matches an item by number: no error and all blocks done marks
        /// the item OK and saves it; partial progress sets a percentage and a Paused or Download
        /// status; an error paints the caption red and puts the message in the tooltip. For
        /// example, 3 of 8 blocks gives 37.5, which decimal Math.Round turns into 38.
        /// </summary>
        private void RefreshStatus()
        {
            PJProgression ProgressionGestion = MsgReceiptBox.AttachmentStatusPoller.Progression;

            if (ProgressionGestion == null)
                return;

            bool Termine = true;
            if (ProgressionGestion.Progressions.Length > 0)
            {
                foreach (PJProfil progression in ProgressionGestion.Progressions)
                {
                    AttachmentItem item = GetItemForNo(progression.PieceJointe.No_PieceJointe);
                    if (item != null)
                    {
                        string basePJName = Path.GetFileNameWithoutExtension(item.Attachment.Name);
                        //Si pj ok
                        if (progression.PieceJointe.Erreur == "")
                        {
                            if (progression.PieceJointe.NbBlockDone == progression.PieceJointe.NbBlockTotal)
                            {
                                // Because only items not yet OK or New are saved, later ticks that
                                // report the same finished entry do not save it again.
                                if (item.Status != AttachmentStatus.OK && item.Status != AttachmentStatus.New)
                                {
                                    // pour etre sur de ne pas passer 2 fois sur l'item.
                                    item.Status = AttachmentStatus.OK;
                                    item.Text = basePJName;

                                    //ecrit dans le dossier destination le fichier.
                                    if (item.ChosenPath != "")
                                        ListePJ.SaveToFile(this.FindForm(), item.Attachment, item.ChosenPath, false);
                                    else
                                        ListePJ.SaveToMyDocument(this.FindForm(), item.Attachment, false);
                                }
                            }
                            else
                            {
                                // Only entries that match a listed item can clear Termine, so
                                // unmatched entries never keep the timer running.
                                Termine = false;
                                decimal Pourcent = progression.PieceJointe.NbBlockDone / ((decimal)progression.PieceJointe.NbBlockTotal / 100);
                                int IntegerPercentage = (int)(Math.Round(Pourcent));
                                item.Pourcentage = IntegerPercentage;
                                if (progression.Pause)
                                    item.Status = AttachmentStatus.Paused;
                                else
                                    item.Status = AttachmentStatus.Download;
                                // ne pas le metre dans le point du dessus sinon ca prend du temps a afficher.
                                item.Text = basePJName + " " + IntegerPercentage.ToString() + "%";
                            }
                        }
                        else
                        {
                            item.Status = AttachmentStatus.Error;
                            item.Text = basePJName;
                            item.ForeColor = Color.Red;
                            item.ToolTipText= progression.PieceJointe.Erreur;
                        }

                    }
                }
                if (listView1.Items.Count > 0)
                    listView1.RedrawItems(0, listView1.Items.Count - 1, false);
            }

            // The timer stops when the poller reports nothing or every matched entry is finished;
            // otherwise it is started if it was stopped.
            if (ProgressionGestion.Progressions.Length <= 0 || Termine)
                vTimer1.Stop();
            else
                if (!vTimer1.Enabled)
                    vTimer1.Start();
        }

		/// <summary>
		/// Linear scan returning the first item whose NoAttachment equals No, or null when none
		/// matches.
		/// </summary>
		private AttachmentItem GetItemForNo(string No)
		{
			AttachmentItem result = null;
			foreach(AttachmentItem item in listView1.Items)
			{
				if(item.Attachment.NoAttachment == No)
					return item;
			}
			return result;
		}

        /// <summary>
        /// With one selection, a save dialog picks the exact path; with several, a folder dialog
        /// gives each item the folder plus its sanitized name. ChosenPath is stored on the item
        /// because RefreshStatus later reads it to save downloads that finish afterwards.
        /// </summary>
        private void menuItemSaveAs_Click(object sender, System.EventArgs e)
        {
            List<AttachmentItem> itemsToSave = new List<AttachmentItem>();
            if (listView1.SelectedItems.Count > 0)
            {
                if (listView1.SelectedItems.Count == 1)
                {
                    AttachmentItem item = (AttachmentItem)listView1.SelectedItems[0];
                    SaveFileDialog fileDlg = new SaveFileDialog();
                    fileDlg.RestoreDirectory = true;
                    fileDlg.CheckPathExists = true;
                    fileDlg.OverwritePrompt = true;
                    fileDlg.Title = LoadPack.Translate("Enregistrer sous...");
                    fileDlg.FileName = item.Attachment.Name;
                    if (fileDlg.ShowDialog(this.FindForm()) == DialogResult.OK)
                    {
                        AttachmentItem newitem = (AttachmentItem)listView1.SelectedItems[0];
                        newitem.ChosenPath = fileDlg.FileName;
                        itemsToSave.Add(newitem);
                    }

                }
                else 
                {
                    FolderBrowserDialog folderDlg = new FolderBrowserDialog();
                    folderDlg.RootFolder = Environment.SpecialFolder.Desktop;
                    if (folderDlg.ShowDialog(this.FindForm()) == DialogResult.OK)
                    {
                        foreach (AttachmentItem item in listView1.SelectedItems)
                        {
                            item.ChosenPath = folderDlg.SelectedPath + Path.DirectorySeparatorChar + GetAttachmentFileName(item.Attachment.Name);
                            itemsToSave.Add(item);
                        }
                    }
                }
            }

            // Runs even when nothing was chosen, in which case the step list and loop are empty.
            Traitment SaveTraitment = new Traitment(LoadPack.Translate(@"Enregistrement des pièces jointes."));

            foreach (AttachmentItem item in itemsToSave)
                SaveTraitment.Stats.AddStep(new ProgressStep(item.Attachment.Name, "", false));

            // Reception du message en tache de fond dans le dossier choisit
            SaveTraitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                int i = 0;
                foreach (AttachmentItem item in itemsToSave)
                {
                    Source.Stats.ChangeToStep(i, 1);
                    // Items not yet downloaded get a COPY and are saved later by RefreshStatus.
                    // Items already OK are downloaded to ChosenPath straight away. Items in
                    // Download are only counted as done steps.
                    if (item.Status != AttachmentStatus.OK && item.Status != AttachmentStatus.Download)
                    {
                        SendCommand("COPY", item.Attachment);
                        item.Status = AttachmentStatus.Download;
                        if (!vTimer1.Enabled) vTimer1.Start();

                        //l'enregistrement sera fait par RefreshStatus à la fin du téléchargement
                    }
                    else if (item.Status == AttachmentStatus.OK)
                    {
						//on s'assure d'avoir la piece jointe dans la base de donnée + taille du fichier ok						
						MetierMsg.DownloadAttachment(new ContexteFrontEnd(Source), item.Attachment, item.ChosenPath);
                    }
                    i++;
                    Source.Stats.CurrentNbMade += 1;
                }
            };

            SaveTraitment.BeginExecute(this.FindForm());
        }

		private void listView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Dans le cas de certains logiciel de messegerie on envoi la piece jointe directement en pressant le bouton de la souris depuis la 
			// liste des pièces jointes.
			PrepareDrag();			
		}

		private void listView1_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
		}

		private void listView1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only the effect: a drag started here (a drag already under way over the list) would run inside this one
		    e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// Only OK items are offered. The array is sized for the whole selection and then trimmed,
		/// so 3 selected items with 2 OK give a length of 2. WriteTime is the moment of the drag.
		/// </summary>
		private void PrepareDrag()
		{
			
			SelectedItem[] si = new SelectedItem[listView1.SelectedItems.Count];
			int i=0;
			foreach(AttachmentItem item in listView1.SelectedItems)
			{
				if(item.Status == AttachmentStatus.OK)
				{
					SelectedItem store=new SelectedItem();
					store.FileName = item.Attachment.Name;
					store.WriteTime = System.DateTime.Now;
					store.FileSize = item.Attachment.Size;
					store.Attachment = item.Attachment;
					si[i++] = store;
				}
			}
			Array.Resize(ref si, i);

			CustomDataObject cdo = new CustomDataObject(si);
			//On force la descriptor afin qu'il soit toujours appele en premier
			//on intercepte par la suite le FilewDescriptorW afin de construire dynamiquement les noms de fichiers
			cdo.SetData(NativeMethods.CFSTR_FILEDESCRIPTORW, null);

			// Null placeholders only advertise these formats. The real data is produced in
			// CustomDataObject.GetData when the target asks for it.
			cdo.SetData(NativeMethods.CFSTR_FILECONTENTS, null);
            cdo.SetData(NativeMethods.CFSTR_PERFORMEDDROPEFFECT, null);
			DoDragDrop(cdo, DragDropEffects.All);			
		}

		/// <summary>
		/// components owns imageList1, which was created with this container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. The image size of 48x52 matches _ImgSize, and the 1500 ms timer
		/// interval sets how often RefreshStatus polls.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listView1 = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.vContextMenu1 = new MelnoBex.VContextMenu();
			this.menuItemSaveAs = new MelnoBex.VMenuItem();
			this.vMenuItemRemove = new MelnoBex.VMenuItem();
			this.vTimer1 = new MelnoBex.VTimer();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.AllowDrop = true;
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.LargeImageList = this.imageList1;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(557, 63);
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.ItemActivate += new System.EventHandler(this.listView1_ItemActivate);
			this.listView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView1_DragEnter);
			this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
			this.listView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView1_ItemDrag);
			this.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listView1_QueryContinueDrag);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(48, 52);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// vContextMenu1
			// 
			this.vContextMenu1.ColorBar = System.Drawing.SystemColors.Highlight;
			this.vContextMenu1.IconMenu = null;
			this.vContextMenu1.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
				this.menuItemSaveAs,
				this.vMenuItemRemove});
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Image = null;
			this.menuItemSaveAs.ImageFromIconPack = null;
			this.menuItemSaveAs.Index = 0;
			this.menuItemSaveAs.OwnerDraw = true;
			this.menuItemSaveAs.Text = "Enregistrer sous...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// vMenuItemRemove
			// 
			this.vMenuItemRemove.Image = null;
			this.vMenuItemRemove.ImageFromIconPack = null;
			this.vMenuItemRemove.Index = 1;
			this.vMenuItemRemove.OwnerDraw = true;
			this.vMenuItemRemove.Text = "Supprimer";
			this.vMenuItemRemove.Click += new System.EventHandler(this.vMenuItemRemove_Click);
			// 
			// vTimer1
			// 
			this.vTimer1.Interval = 1500;
			this.vTimer1.Tick += new System.EventHandler(this.vTimer1_Tick);
			// 
			// ListePJ
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listView1);
			this.Name = "ListePJ";
			this.Size = new System.Drawing.Size(557, 63);
			this.ResumeLayout(false);
		}

    }
}

/*
 * Text box bound to one column of a FileSchema table: it sizes and shapes itself from the column's
 * description and reformats its text according to Affichage. FixRestriction reruns whenever
 * FileSchema or Champs is set and whenever the bound FileSchema raises ChangementDeLaTable, so the
 * order in which the two properties are assigned doesn't matter. Nothing is configured until both
 * are present and the table has resolved. Formatting runs when Text or Affichage is set, and again
 * on Validating, when the typed text goes back through the Text setter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalvaFen;
using TemplateObjet.API;
using logger;
using Parametre;
using MelnoBex;
using LoadResources;

namespace LienSGBDM.UIs
{
	public class SchemaTextBox : VTextBox
	{
		public enum TAffichage:int
		{
			Normal = 0,
			Style = 1,
			Prenom = 2,
			Lower = 3,
			Upper = 4
		}

		private TAffichage _Affichage = TAffichage.Style;

		[Category("Style"),
		Browsable(true),
		Description("Retourne ou défini comment doit être formaté le champs"),
		DefaultValue(TAffichage.Style)]
		public TAffichage Affichage
		{
			set
			{
				_Affichage = value;
				DoUpperCorrection();
			}
			get { return _Affichage; }
		}
		private FileSchema _FileSchema = null;
		private string _Champs = "";
		private DescriptionChamp _DescriptionChamp;
		private System.ComponentModel.IContainer components = null;

		[Category("Table"),
		Browsable(true),
		Description("Retourne ou définit le FileSchema associé à SchemaTextBox"),
		DefaultValue(null)]
		public FileSchema FileSchema
		{
			// Moves the subscription from the old FileSchema to the new one, so only the current
			// one can trigger FixRestriction.
			set
			{
				if (_FileSchema != null)
					_FileSchema.ChangementDeLaTable -= new EventHandler(_FileSchema_ChangementDeLaTable);
				_FileSchema = value;
				if (_FileSchema != null)
					_FileSchema.ChangementDeLaTable += new EventHandler(_FileSchema_ChangementDeLaTable);
				FixRestriction();
			}
			get { return _FileSchema; }
		}

		[Category("Table"),
		Browsable(true),
		Description("Retourne ou définit le champ de la table SQL utilisé"),
		DefaultValue("")]
		public string Champs
		{
			set
			{
				// The name is lowercased before the lookup; a null value throws here.
				_Champs = value.ToLower();
				FixRestriction();
			}
			get { return _Champs; }
		}

		public override string Text
		{
			get
			{
				try
				{
					// Returns at most MaxLength characters, trimmed: with MaxLength 5, " abcdefg"
					// becomes " abcd" and then "abcd". Any exception yields an empty string.
					return MaxLength > 0 ? base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)).Trim() : base.Text.Trim();
				}
				catch
				{
					return "";
				}
			}
			set
			{
				base.Text = value;
				DoUpperCorrection();
			}
		}

		public DescriptionChamp DescriptionChamp
		{
			get { return _DescriptionChamp; }
		}

		public SchemaTextBox()
		{
			InitializeComponent();
		}

		private void DoUpperCorrection()
		{
			// Only formats when the text box isn't already forcing a case. Every branch truncates
			// to MaxLength first and writes base.Text directly, which skips the overridden setter
			// and so doesn't call this method again.
			if (CharacterCasing != CharacterCasing.Normal)
				return;

			if (base.Text.Length > 0)
			{
				switch (_Affichage)
				{
					case TAffichage.Normal:
						base.Text = base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length));
						break;
					case TAffichage.Style:
						base.Text = FormatString.Style(base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)));
						break;
					case TAffichage.Prenom:
						base.Text = FormatString.StylePrenom(base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)));
						break;
					case TAffichage.Lower:
						base.Text = base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)).ToLower();
						break;
					case TAffichage.Upper:
						base.Text = base.Text.Substring(0, Math.Min(MaxLength, base.Text.Length)).ToUpper();
						break;
				}
			}
		}
		private void FixRestriction()
		{
			if (!Params.DesignMode)
			{
				if (_FileSchema != null && _Champs != "")
				{
					if (_FileSchema.InfoTable == null)
						return;
					// Only the part after the last dot names the column, so "client.nom" looks up
					// "nom".
					string[] field = _Champs.Split('.');
					_DescriptionChamp = _FileSchema.InfoTable.Champs.ReturnObject(field[field.Length - 1]);
					if (_DescriptionChamp == null)
					{
						throw new UEG_Exception(16777219, LoadPack.StringFormat("Le champ \"{1}\" n'existe pas dans la table {0}", _FileSchema.InfoTable.Table, _Champs));
					}
					else
					{
						ScrollBars = ScrollBars.None;
						this.Multiline = false;
						// A Taille of -1 gives an unbounded multiline box with both scroll bars
						// and 32767 characters. Otherwise only the character types pass and any
						// other type throws; MaxLength takes the size, falling back to 255 when it
						// is zero or negative.
						if (_DescriptionChamp.Taille != -1)
						{
							switch (_DescriptionChamp.TypeChamp.ToLower())
							{
								case "bpchar":
								case "char":
								case "varchar":
									break;
								case "date":
									throw new Exception("Utilisez AvDate pour le type de champ \"date\"");
								case "int2":
								case "int4":
								case "int8":
								case "numeric":
								case "float8":
								case "float4":
								case "float16":
									throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox, utilisez SchemaNumericUpDown pour le champ \"{1}\"", _DescriptionChamp.TypeChamp, _Champs));
								default:
									throw new Exception(string.Format("Type de donnée {0} n'est pas pris en charge par SchemaTextBox pour le champ \"{1}\"", _DescriptionChamp.TypeChamp, _Champs));
							}
							MaxLength = (int)_DescriptionChamp.Taille;
							if (MaxLength <= 0)
								MaxLength = 255;
						}
						else
						{
							ScrollBars = ScrollBars.Both;
							MaxLength = Int16.MaxValue;
							this.Multiline = true;
						}
					}
				}
			}
		}

		private void _FileSchema_ChangementDeLaTable(object sender, EventArgs e)
		{
			FixRestriction();
		}

		private void SchemaTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Reassigning through the override runs DoUpperCorrection on the text the user typed.
			Text = base.Text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing && _FileSchema != null)
			{
				// Removing an equal delegate detaches this control, so the FileSchema no longer
				// calls into it after disposal.
				_FileSchema.ChangementDeLaTable -= new EventHandler(_FileSchema_ChangementDeLaTable);
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SchemaTextBox
			// 
			this.Validating += new System.ComponentModel.CancelEventHandler(this.SchemaTextBox_Validating);
			this.ResumeLayout(false);
		}
	}
}

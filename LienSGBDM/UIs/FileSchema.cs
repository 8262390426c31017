/*
 * Resolves a table name to its schema description and tells listeners when that succeeds. Setting
 * Table outside design mode looks the name up in ListeConnexions.BaseSchema, stores the result in
 * InfoTable and then raises ChangementDeLaTable, which SchemaTextBox handles to reconfigure
 * itself.
 */
using System;
using DalvaFen;
using System.ComponentModel;
using Parametre;
using static LienSGBDM.SGBDM;
using logger;
using LoadResources;

namespace LienSGBDM.UIs
{
	public class FileSchema : System.ComponentModel.Component
	{
		private string _Table;
		protected internal InfoTable _InfoTable;
		private EventHandler _changementDeLaTable = null;

		[Browsable(false)]
		public InfoTable InfoTable
		{
			get { return _InfoTable; }
		}

		[Browsable(true),
		Category("Table"),
		Description("Retourne ou définit la table associée à FileSchema"),
		DefaultValue("")]
		public string Table
		{
			get { return _Table; }
			set
			{
				_Table = value;
				if (!Params.DesignMode)
				{
					// A null lookup result throws and is caught here, like any other failure, so
					// the event is not raised. On a null result InfoTable stays null, while an
					// exception from ReturnObject leaves the previous InfoTable in place.
					try
					{
						_InfoTable = ListeConnexions.BaseSchema.ReturnObject(_Table);
						if (_InfoTable == null)
							throw new UEG_Exception(16777223, _Table);

						if (_changementDeLaTable != null)
							_changementDeLaTable(this, EventArgs.Empty);
					}
					catch { }
				}
			}
		}

		public event EventHandler ChangementDeLaTable
		{
			// Handlers are combined with a compare-and-swap loop that retries whenever another
			// thread replaced the delegate between the read and the swap, so concurrent add and
			// remove calls don't lose handlers.
			add { EventHandler val = _changementDeLaTable; EventHandler delegateCalcul; do { delegateCalcul = val; EventHandler delegateTemp = (EventHandler)Delegate.Combine(delegateCalcul, value); val = System.Threading.Interlocked.CompareExchange(ref _changementDeLaTable, delegateTemp, delegateCalcul); } while (val != delegateCalcul); }
			remove { EventHandler val = _changementDeLaTable; EventHandler delegateCalcul; do { delegateCalcul = val; EventHandler delegateTemp = (EventHandler)Delegate.Remove(delegateCalcul, value); val = System.Threading.Interlocked.CompareExchange(ref _changementDeLaTable, delegateTemp, delegateCalcul); } while (val != delegateCalcul); }
		}

		private System.ComponentModel.IContainer components = null;

		public FileSchema()
		{
			InitializeComponent();
		}

		public FileSchema(System.ComponentModel.IContainer container)
		{
			///
			/// Requis pour la prise en charge du Concepteur Windows.Forms
			///
			container.Add(this);
			InitializeComponent();
		}

		/// <summary> 
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}

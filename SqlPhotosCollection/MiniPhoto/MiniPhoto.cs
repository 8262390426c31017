using System;
using System.Data;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;

namespace SqlPhotosCollection.MiniPhoto
{
	/// <summary>
	/// Petite fenêtre Photos : elle montre les photos du critère-modèle sélectionné dans les listes de
	/// modèles et suit chaque nouvelle sélection tant qu'elle reste ouverte.
	/// </summary>
	public static class MiniPhoto
	{
		private static Form _Fenetre = null;
		private static DiaporamaModele _Diaporama = null;

		/// <summary>
		/// Affiche dans la petite fenêtre (ouverte au besoin) les photos du critère-modèle donné.
		/// </summary>
		public static void ChangePhotos(string No_Critmod)
		{
			if (No_Critmod == null || No_Critmod == "") return;
			if (_Fenetre == null || _Fenetre.IsDisposed)
			{
				_Fenetre = new Form();
				_Fenetre.Text = LoadPack.Translate("Photos");
				_Fenetre.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				_Fenetre.ShowInTaskbar = false;
				_Fenetre.StartPosition = FormStartPosition.Manual;
				// At the screen's top right, over windows' titles: at the bottom right it covered the buttons windows keep there (a markdown
				// plan's « Fermer ») and took their clicks
				_Fenetre.SetBounds(Screen.PrimaryScreen.WorkingArea.Right - 260, Screen.PrimaryScreen.WorkingArea.Top + 10, 250, 250);
				_Diaporama = new DiaporamaModele();
				_Diaporama.Dock = DockStyle.Fill;
				_Fenetre.Controls.Add(_Diaporama);
				_Fenetre.Show(ObnoTor.WindowsManager.Manager.MainWindow);
			}

			// La séquence de photos est celle du critère-modèle (critmod.no_sequencephoto).
			string NoSequence = "";
			Traitment Trt = new Traitment();
			Trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{
				SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
				Reader.RawTraitement += delegate(SQLDirectReader R)
				{
					using (IDbCommand Cmd = R.CreateCommand("SELECT no_sequencephoto FROM critmod WHERE no_critmod = @p0"))
					{
						IDbDataParameter P = Cmd.CreateParameter();
						P.ParameterName = "@p0";
						P.Value = Convert.ToInt64(No_Critmod);
						Cmd.Parameters.Add(P);
						object Valeur = Cmd.ExecuteScalar();
						if (Valeur != null && Valeur != DBNull.Value) NoSequence = Convert.ToString(Valeur);
					}
				};
				Reader.Execute(Source);
			};
			Trt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null && _Diaporama != null && !_Diaporama.IsDisposed)
				{
					_Diaporama.SetNoDiaporama(NoSequence);
					_Diaporama.SetCritmodReference(No_Critmod);
				}
			};
			Trt.BeginExecute(_Fenetre);
		}
	}
}

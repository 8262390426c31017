using System;
using System.Windows.Forms;
using System.Drawing.Printing;

using ObnoTor;
using ObnoTor.FormFlottante;
using MelnoBex;
using PlugIns;

namespace Rensaren.Utilitaires
{
	/// <summary>
	/// Menu listant les fenêtres ouvertes de l'application.
	/// </summary>
	public class FenetreActive : PlugIns.IPluggable
	{
		#region Menu RENSAREN - plugins

		public void RunPlug(PluginEntry Options, object Param)
		{
			if(EvPlugIn != null)
			EvPlugIn(this, System.EventArgs.Empty);
		}

		#endregion

		#region Evenements du formulaire

		/// <summary>
		/// Ev lancement via un plugin
		/// </summary>
		public event System.EventHandler EvPlugIn;

		#endregion

		#region Evènements des objets IHM

		/// <summary>
		/// Création des éléments dynamiques de la fenêtre d'activation.
		/// </summary>
		public static void EvCreationMenuItem(object sender, EventArgs e)
		{
			if(sender is VMMenuItem)
			{
				VMMenuItem item = (VMMenuItem)sender;
				
				VMMenuItem item_actif = new VMMenuItem();
				item_actif.Click +=new EventHandler(_AvtiveWindow_Click);
				// The first child always targets the main window; _Popup relies on it being at
				// index 0 and keeps it when rebuilding.
				item_actif.Tag = WindowsManager.Manager.MainWindow;
				item.MenuItems.Add(item_actif);
				item.Popup +=new EventHandler(_Popup);
			}
		}

		#region Evènements des éléments IHM spécifiques

		private static void _AvtiveWindow_Click(object sender, EventArgs e)
		{
			VMMenuItem item = (VMMenuItem)sender;
			Form form = (Form)item.Tag;
			form.Activate();
			
			// Maximized owned windows at any depth are restored to normal, so they do not cover
			// the window being activated.
			_Reduction(form.OwnedForms);
			
			//avec une fenêtre minimisée, on fait une réduction
			if(form.WindowState == FormWindowState.Minimized)
			{
				form.WindowState = FormWindowState.Normal;
			}
			//avec un fenêtre normalisée, on ne fait rien
		}
		
		private static void _Reduction(Form[] Forms)
		{
			foreach(Form f in Forms)
			{
				if(f.WindowState == FormWindowState.Maximized)
				{
					f.WindowState = FormWindowState.Normal;
				}
				_Reduction(f.OwnedForms);
			}
		}

		#endregion

		#region Evènements Generaux

		private static void _Popup(object sender, EventArgs e)
		{	
			VMMenuItem menu = (VMMenuItem)sender;
			VMMenuItem menuActif;
			VMMenuItem menuSub;
			//suppression des enfants si le menu a déjà ete construit
			if(menu.MenuItems.Count>1)
			{
				menuActif = menu.MenuItems[0];
				menu.MenuItems.Clear();
				menu.MenuItems.Add(menuActif);
			}
			// The main window's caption is refreshed each time, since its title can change.
			menu.MenuItems[0].Text = WindowsManager.Manager.MainWindow.Text;
			
			foreach(Form f in WindowsManager.Manager)
			{
				//on ne fait pas d'affichage
				if(_DernierFrom(f, menu))
				{
					continue;
				}
				
				if(f.Visible)
				{
					menuSub = new VMMenuItem();
					menuSub.Click +=new EventHandler(_AvtiveWindow_Click);
					menuSub.Tag = f;
					menuSub.Text = f.Text;
					menu.MenuItems.Add(menuSub);
				}
			}
		}
		
		/// <summary>
		/// Returns true when the form must not be listed itself: a VForm that already listed an
		/// owned window, or any form that is not a VForm.
		/// </summary>
		private static bool _DernierFrom(Form Form, VMMenuItem Menu)
		{
			//si c'est un VForm on regarde les sous VForm/VFormFlottante
			if(Form is VForm)
			{
				foreach(Form f in Form.OwnedForms)
				{
					if(!_DernierFrom(f,Menu)&&f.Visible)
					{
						VMMenuItem menuSub = new VMMenuItem();
						menuSub.Click +=new EventHandler(_AvtiveWindow_Click);
						menuSub.Tag = f;
						menuSub.Text = f.Text;
						Menu.MenuItems.Add(menuSub);
						//VFormFlottante non limitatif au dernier Form
						if(f is VFormFlottante)
						{
							continue;
						}
						return true;
					}
				}
				return false;
			}

			return true;
		}
		#endregion


		#endregion
	}

}

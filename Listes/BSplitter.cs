namespace Listes
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	/// <summary>
	/// Ajoute la possibilitée de pouvoir afficher un aide dans un Panel
	/// </summary>
	internal class BSplitter : Splitter
	{
		/// <summary>
		/// Every splitter shows StatusBarHelp in WinStatusBarPanel while it has focus, then puts
		/// the previous panel text back when focus leaves.
		/// </summary>
		public BSplitter() : base() 
		{
			InitializeComponent();
			Enter+=new EventHandler(myGotFocus);
			Leave+=new EventHandler(myLooseFocus);
			// Enables transparent back colours. User painting with double buffering limits flicker
			// while dragging.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, false);
		}
	
		private void InitializeComponent()
		{}
		private string statusBarHelp = "";
		
		/// <summary>
		/// Obtient ou définit le texte d'aide du control
		/// </summary>
		/// <value>La valeur par défaut est vide</value>
		[Browsable(true), DefaultValue(""), 
		Description("Aide à afficher dans le panel d'une statusBar"), Category("Divers")]
		public string StatusBarHelp
		{
			get
			{
				return statusBarHelp;
			}
			set
			{
				statusBarHelp = value;
			}
		}

		private StatusBarPanel winStatusBarPanel;

		/// <summary>
		/// Obtient ou définit le panel d'une StatusBar où le control peut afficher son aide
		/// </summary>
		/// <value>La valeur par défaut est null</value>
		[Browsable(true), DefaultValue(null), 
		Description("Panel d'une statusBar où afficher l'aide"), Category("Divers")]
		public StatusBarPanel WinStatusBarPanel
		{
			get
			{
				return winStatusBarPanel;
			}
			set
			{
				winStatusBarPanel = value;
			}
		}
		
		private string OldStatusBarHelp;
		
		private void myGotFocus(object sender, EventArgs e)
		{
			if (winStatusBarPanel!=null)
			{
				// Keeps the panel's current text so that myLooseFocus can restore it.
				OldStatusBarHelp = winStatusBarPanel.Text;
				winStatusBarPanel.Text = statusBarHelp;
			}
		}
		
		private void myLooseFocus(object sender, EventArgs e)
		{
			if (winStatusBarPanel!=null)
			{
				// Puts back the text saved on focus. If the panel was changed between the two
				// events, the saved text is still the one restored.
				winStatusBarPanel.Text = OldStatusBarHelp;
			}
		}
	}
}

/*
 * Shows the progress of an operation split into steps: a list of step titles with icons, a
 * three-slice pie chart (done, rest of the current step, still to do), a percentage label and a
 * cancel button. The progress data sits in a ProgressStats object that callers may replace or
 * extend, possibly from another thread. Reads and writes go through the ProgressStatsExclusion
 * lock, with an inner lock on the stats object itself. A 50 ms timer, running from construction,
 * blinks the current step's icon and pulses the middle slice for steps that are not quantifiable.
 * It also calls UpdateUI, which redraws only when the precise percentage changed and rebuilds the
 * step list only when the step changed or a redraw is forced. Cancel acts once and raises
 * CancelAsked, and EndOperation stops the timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.PieChart;
using MelnoBex;
using LoadResources;
using Microsoft.Win32;
using System.Security.Principal;
using TemplateObjet;
namespace DesignProgress {
    /// <summary>
    /// Boîte de dialogue de progression d'opération
    /// </summary>
    public class VProgressControl : VUserControl
    {
        /// <summary>
        /// Déclenchée lorsqu'un utilisateur vient de demander une annulation
        /// </summary>
        public event VProgressBoxStdEventHandler CancelAsked;
        /// <summary>
        /// Base colour of the middle slice, kept apart from piecolors[1] because the pulse
        /// animation overwrites that slot with brightened or darkened copies of this colour.
        /// </summary>
        private Color _OriginalPieColor1;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VPanel vPanelOperation;
        private MelnoBex.VPanel vPanelImg;
        private MelnoBex.VPanel vPanelWorking;
        private MelnoBex.VLabel vLabel4;
        private MelnoBex.VPanel vPanel1;
        private MelnoBex.VGroupBox vGroupBox1;
        private MelnoBex.VPanel panelInfos;
        private MelnoBex.VButton MyCancelButton;
        private MelnoBex.VSeparator vSeparator1;
        private MelnoBex.VSeparator vSeparator2;
        private MelnoBex.VTimer vTimerRender;
        /// <summary>
        /// Obtient ou définit si il faut ou non afficher le panneau de progression
        /// </summary>
        [Category("Apparence")]
        [Description("Affiche/Cache les informations de progression")]
        [Browsable(true)]
        public bool PanelProgression { get { return vPanelWorking.Visible; } set { vPanelWorking.Visible = value; } }
        /// <summary>
        /// Obtient ou définit si il faut ou non afficher le panneau d'attente
        /// </summary>
        [Category("Apparence")]
        [Description("Affiche/Cache le panneau d'attente")]
        [Browsable(true)]
        public bool PanelAttente { get { return vPanelOperation.Visible; } set { vPanelOperation.Visible = value; } }
        /// <summary>
        /// Outer lock for every read or replacement of _ProgressStats. UpdateUI holds it while
        /// calling WindowOrganize, which takes it again; this works because Monitor locks are
        /// reentrant on the same thread.
        /// </summary>
        private readonly object  ProgressStatsExclusion = new object();
        private  ProgressStats _ProgressStats = new ProgressStats();
        /// <summary>
        /// Obtient ou définit le paramétrage de la boîte de dialogue de progression
        /// </summary>
        [Category("Progression")]
        [Description("Fixe les étapes de la progression")]
        [Browsable(true)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ProgressStats ProgressStats
        {
            get
            {
                return _ProgressStats;
            }
            set
            {
                // A null stats object is rejected before the lock, so _ProgressStats is never
                // null.
                if (value == null)
                    throw new ArgumentNullException();
                lock (ProgressStatsExclusion)
                    _ProgressStats = value;
                // Resetting both caches to -1 makes the next UpdateUI treat the new stats as
                // changed, even if its percentage or step equals the old one.
                oldstep = -1;
                oldperc = -1;
				// The update is posted to the UI thread, because the setter may run on a worker
				// thread. It is skipped while the control is hidden or has no window handle yet.
				if(Visible && IsHandleCreated)
                    BeginInvoke(new UpdateUIDelegate(UpdateUI),true);
            }
        }
        /// <summary>
        /// Obtient ou définit le titre de la progression
        /// </summary>
        [Category("Progression")]
        [Description("Fixe le topic de progression")]
        [Browsable(true)]
        [DefaultValue(false)]
        public string  ProcessTitle{
            get { return vLabel1.Text; }
            set { vLabel1.Text=value ;Invalidate();}
        }
        /// <summary>
        /// Pie slice values in percent: index 0 is done, index 1 is what remains of the current
        /// step, index 2 is everything after it.
        /// </summary>
        decimal[] _pievalues = new decimal[3];
        /// <summary>
        /// Slice colours in the same order as _pievalues. Index 1 is rewritten by the pulse
        /// animation and reset by WindowOrganize.
        /// </summary>
        Color[] piecolors = new Color[3];
        /// <summary>
        /// Obtient ou définit la couleur des traitements restant à faire
        /// </summary>
        [Category("Dégradé")]
        [Description("Obtient ou définit la couleur des traitements restant à faire")]
        [Browsable(true)]
        [DefaultValue(false)]
        public Color ColorToDo
		{
			get{ return piecolors[2]; }
			// The forced UpdateUI rebuilds through WindowOrganize, which is where piecolors is
			// handed to the chart, so the new colour shows at once.
			set{  piecolors[2]=value; UpdateUI(true); }
		}
		/// <summary>
        /// Obtient ou définit la couleur de dessin de la partie du processus qui est achevée
        /// </summary>
        [Category("Dégradé")]
        [Description("Obtient ou définit la couleur de dessin de la partie du processus qui est achevée")]
        [Browsable(true)]
        [DefaultValue(false)]
        public Color ColorDone
		{
			get{ return piecolors[0]; }
			set{  piecolors[0]=value; UpdateUI(true); }
		}
		/// <summary>
        /// Obtient ou définit la couleur de dessin de la partie du processus qui est à achevé pour l'étape en cours
        /// </summary>
        [Category("Dégradé")]
        [Description("Obtient ou définit la couleur de dessin de la partie du processus qui est à achevé pour l'étape en cours")]
        [Browsable(true)]
        [DefaultValue(false)]
        public Color ColorToDoThisStep
		{
			get{ return _OriginalPieColor1; }
			// Both the base colour and the live slot are set. The animation then brightens from
			// this value, and WindowOrganize restores it.
			set{   _OriginalPieColor1=value ;   piecolors[1]=_OriginalPieColor1; UpdateUI(true); }
		}
		/// <summary>
		/// Last PrecisePercentMade and step index drawn by UpdateUI, used to skip redundant
		/// redraws; -1 means nothing drawn yet.
		/// </summary>
		private int oldperc=-1;
		private int oldstep=-1;
        /// <summary>
        /// Counts timer ticks. The icon is toggled on every fourth tick, so with the 50 ms interval
        /// it flips every 200 ms.
        /// </summary>
        private int TickBlinking=0;
        /// <summary>
        /// Brightness offset for the pulsing slice. It moves by NoQuantifierAnimKeyWay (±5) per
        /// tick and reverses past ±89, so it swings between -90 and 90.
        /// </summary>
        int NoQuantifierAnimKey=0;
        int NoQuantifierAnimKeyWay=5;
        private delegate void UpdateUIDelegate(bool bForce);
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Icon of the current step, toggled by the timer. WindowOrganize hides it and replaces it
        /// on every rebuild.
        /// </summary>
        private MelnoBex.VPictureBox CurrentWorkingOn=null;
        /// <summary>
        /// Constructeur par défaut
        /// </summary>
		public VProgressControl() {
			// InitializeComponent must run first, because InitPieChart parents the chart to
			// vPanelImg and UpdateUI lays out panelInfos.
			InitializeComponent();
		    InitPieChart();
		}

        public bool CancelInProgress
        {
            // True once Cancel has disabled the button; nothing in the shown code enables it
            // again.
            get { return !MyCancelButton.Enabled; }
        }
        /// <summary>
        /// Désactive le timer associé au clignotement du dernier élément en cours
        /// </summary>
        public void EndOperation()
        {
            // Stops the icon blinking, the slice pulse and the periodic UpdateUI calls, all of
            // which come from this timer.
            vTimerRender.Enabled = false;
        }
        /// <summary>
        /// Pie chart drawn inside vPanelImg; created as a field initializer, so it exists before
        /// the constructor body runs.
        /// </summary>
        private PieChartControl  m_panelDrawing  = new PieChartControl();
        /// <summary>
        /// Ajoute une nouvelle étape / traitement à la progression
        /// </summary>
        public int AddStep(ProgressStep Step)
        {
			int pos = -1;
			// The step is added under the outer lock; the returned value is whatever
			// ProgressStats.AddStep gives, and no redraw is requested here.
			lock (ProgressStatsExclusion)
	            pos = _ProgressStats.AddStep(Step);
            return pos;
        }

        private void ProgressBox_Load(object sender, EventArgs e)
		{
		    WindowOrganize();
		}

		/// <summary>
		/// Components are clamped between 0 and 255.
		/// </summary>
		Color BrightColor(Color color,int perc)
		{
			
			// Adds perc to each channel and clamps to 0–255; alpha is not carried over. Example:
			// IndianRed (205,92,92) with perc 50 gives (255,142,142).
			int r=color.R+perc;
			int b=color.B+perc;
			int g=color.G+perc;
			
			if(r>255)r=255;
			if(b>255)b=255;
			if(g>255)g=255;
			if(r<0)r=0;
			if(b<0)b=0;
			if(g<0)g=0;
			
			return Color.FromArgb(r,g,b);
		}
        private void vTimerClignotement_Tick(object sender, EventArgs e)
		{
		    try
		    {
		// clignotement dernier élément
		TickBlinking++;
		// Counter values 1–3 do nothing; the fourth tick resets it and toggles the icon.
		if(TickBlinking>3)
		{
		  TickBlinking=0;
		  if(CurrentWorkingOn!=null)
		  { 
		      CurrentWorkingOn.Visible=!CurrentWorkingOn.Visible;
		  }
		}
		
		// The pulse applies only while a step is current and that step reports itself as not
		// quantifiable.
		if(_ProgressStats.CurrentStepIndex>-1)
		if(!_ProgressStats[_ProgressStats.CurrentStepIndex].Quantifiable)
        {
		  NoQuantifierAnimKey+=NoQuantifierAnimKeyWay;
          if(NoQuantifierAnimKey>89)NoQuantifierAnimKeyWay*=-1;
          else if(NoQuantifierAnimKey<-89)NoQuantifierAnimKeyWay*=-1;
			
		  piecolors[1]=BrightColor(_OriginalPieColor1,NoQuantifierAnimKey);
		  m_panelDrawing.Colors = piecolors;
		  // Only the middle slice is pushed out further, from 0.1 up to 0.1 + 90/500 = 0.28 at the
		  // peak of the swing.
		  float[] f = {0.1f, 0.1f+Math.Abs(NoQuantifierAnimKey)/500f, 0.1f};
		  m_panelDrawing.SliceRelativeDisplacements = f;
		  m_panelDrawing.Refresh();
		}
		// Runs every tick, but UpdateUI returns early unless the percentage changed or the stats
		// ask for invalidation.
		UpdateUI(false);
		    }
		    catch
		    {
		    }
		}

        private void vPanelImg_SizeChanged(object sender, EventArgs e)
		{
		  m_panelDrawing.SuspendLayout();
          Rectangle pic = vPanelImg.ClientRectangle;
          // Keeps a 3:2 chart box, vertically centred. Example: a 150×200 client area gives a
          // height of 100 and Y shifted down by 50.
          pic.Height=(int)(vPanelImg.ClientRectangle.Width/1.5f);
          pic.Y = pic.Y + (vPanelImg.ClientRectangle.Height-pic.Height)/2;
          m_panelDrawing.Bounds = pic;
          m_panelDrawing.ResumeLayout(true);
		}

        public void Cancel()
        {
            // The enabled state doubles as the "already cancelling" flag, so repeated calls raise
            // CancelAsked only once.
            if (MyCancelButton.Enabled) 
            {
                MyCancelButton.Enabled = false;
                MyCancelButton.Text = LoadPack.Translate("Annulation...");
                if (CancelAsked != null)
                    CancelAsked(this);
            }
        }
        private void MyCancelButton_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Préparation du dessin de progression
        /// </summary>
        void InitPieChart()
        {
            m_panelDrawing.SuspendLayout();
			// The initial bounds are replaced by vPanelImg_SizeChanged whenever the panel is
			// resized.
			m_panelDrawing.Bounds = vPanelImg.ClientRectangle;
            m_panelDrawing.EdgeColorType = EdgeColorType.GlobalColor;
			m_panelDrawing.ShadowStyle = ShadowStyle.MediumShadow;
			m_panelDrawing.EdgeLineWidth = 1.0F;
			m_panelDrawing.FitChart = true;
			m_panelDrawing.InitialAngle = -15.0F;
			m_panelDrawing.SliceRelativeHeight = 0.1F;
			m_panelDrawing.LeftMargin = 10;
			m_panelDrawing.RightMargin = 10;
			m_panelDrawing.TopMargin = 10;
			m_panelDrawing.BottomMargin = 10;
			m_panelDrawing.Parent = vPanelImg;

			// Slices carry no text; the tooltips name the three parts in the same order as
			// piecolors.
			m_panelDrawing.Texts = new String[]{"", "", "" };
			m_panelDrawing.ToolTips = new String[]{LoadPack.Translate("Fait"), LoadPack.Translate("En cours..."), LoadPack.Translate("Reste à faire") };
            
			_OriginalPieColor1=Color.IndianRed;
			
			piecolors[0]=Color.LimeGreen;
			piecolors[1]=_OriginalPieColor1;
			piecolors[2]=Color.Gold;
			
			m_panelDrawing.Colors = piecolors;
			
            float[] f = {0.1f, 0.1f, 0.1f};
            m_panelDrawing.SliceRelativeDisplacements = f;

            // Forces a first layout and chart values before layout resumes.
            UpdateUI(true);
            m_panelDrawing.ResumeLayout();
		}

        void WindowOrganize()
        {
            lock (ProgressStatsExclusion)
            {
            panelInfos.SuspendLayout();
            try
            {
                // Reverse order keeps indices valid while children are disposed. Bold title fonts
                // created by this method are disposed with their labels, unless they are the
                // panel's own font.
                for (int i = panelInfos.Controls.Count - 1; i >= 0; i--)
                {
                    Control old = panelInfos.Controls[i];
                    Font oldFont = null;
                    if (old.Name.StartsWith("myNewStepLabel", StringComparison.Ordinal) && old.Font.Bold && !ReferenceEquals(old.Font, panelInfos.Font))
                        oldFont = old.Font;
                    old.Dispose();
                    if (oldFont != null)
                        oldFont.Dispose();
                }
                panelInfos.Controls.Clear();

                int marginh = 8;
                int marginv = 8;

                int pictsize = 24;

                int MinLabelHeigh = 16;

                // Le clignotant
                piecolors[1] = _OriginalPieColor1;
                m_panelDrawing.Colors = piecolors;

                float[] f = { 0.1f, 0.1f, 0.1f };
                m_panelDrawing.SliceRelativeDisplacements = f;

                int currentvpos = marginv;
                if (CurrentWorkingOn != null)
                {
                    CurrentWorkingOn.Visible = false;
                    CurrentWorkingOn = null;
                }
                lock (_ProgressStats)
                { 
                for (int scan = 0; scan < _ProgressStats.NbSteps; scan++)
                {
                    VPictureBox pict = new VPictureBox();
                    pict.SizeMode = PictureBoxSizeMode.CenterImage ;
                    pict.Width = pictsize;
                    pict.Top = currentvpos;
                    pict.Left = marginh;
                    // Titre
                    VLabel lab = new VLabel();
                    lab.Name = "myNewStepLabel" + scan.ToString();
                    lab.Text = _ProgressStats[scan].Title;
                    // Steps are numbered from 1 only when there is more than one step. Example:
                    // the second of three becomes "2. " plus its title.
                    if (_ProgressStats.NbSteps > 1)
                        lab.Text = (scan + 1).ToString() + ". " + lab.Text;
                    lab.Width = panelInfos.Width - marginh * 2 - pictsize;
                    lab.Left = marginh + pictsize;
                    lab.Top = currentvpos;
                    lab.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    lab.TextAlign = ContentAlignment.MiddleLeft;
                    // The current step gets a red bold title, the blinking "WorkingOn" icon and,
                    // if present, an indented, word-wrapped description below it.
                    if (scan == _ProgressStats.CurrentStepIndex)
                    {
                        lab.Font = new Font(lab.Font, FontStyle.Bold);
                        lab.ForeColor = Color.IndianRed;
                        lab.ColorFix = true;
                        using (Graphics g = CreateGraphics())
                        {
                            // Height comes from measuring the wrapped text at the label width,
                            // with 16 pixels as the minimum for both label and icon.
                            lab.Height = (int)g.MeasureString(lab.Text, lab.Font, lab.Width).Height;
                            if (lab.Height < MinLabelHeigh) lab.Height = MinLabelHeigh;
                            pict.Height = lab.Height;
                            if (pict.Height < MinLabelHeigh) pict.Height = MinLabelHeigh;
                        }
                        pict.ImageFromIconPack = "WorkingOn";
                        CurrentWorkingOn = pict;


                        // Only one margin follows the current title, so its description sits
                        // closer to it; the description then adds its own height plus two margins.
                        currentvpos += lab.Height + marginv;
                        panelInfos.Controls.Add(lab);
                        if (_ProgressStats[scan].Description != "")
                        {
                            int descmargin = 24;
                            //description
                            VLabel desclab = new VLabel();
                            desclab.ForeColor = Color.IndianRed;
                            desclab.ColorFix = true;
                            desclab.Name = "myNewStepDescLabel" + scan.ToString();
                            desclab.Width = panelInfos.Width - marginh * 2 - pictsize - descmargin;
                            desclab.MaximumSize = new Size(desclab.Width, 0);
                            desclab.AutoSize = true;
                            desclab.Left = marginh + pictsize + descmargin;
                            desclab.Top = currentvpos;
                            desclab.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            desclab.TextAlign = ContentAlignment.TopLeft;
                            desclab.Text = _ProgressStats[scan].Description;
                            panelInfos.Controls.Add(desclab);
                            currentvpos += desclab.DisplayRectangle.Height + 2 * marginv;
                        }
                    }
                    else
                    {
                        // Steps after the current one stay bold with no icon; earlier steps get
                        // the "Coche" icon.
                        if (scan > _ProgressStats.CurrentStepIndex)
                        {
                            lab.Font = new Font(lab.Font, FontStyle.Bold);
                            pict.ImageFromIconPack = "";
                        }
                        else
                        {
                            pict.ImageFromIconPack = "Coche" ;
                        }
                        using (Graphics g = CreateGraphics())
                        {
                            lab.Height = (int)g.MeasureString(lab.Text, lab.Font, lab.Width).Height;
                        }
                        if (lab.Height < MinLabelHeigh) lab.Height = MinLabelHeigh;
                        pict.Height = lab.Height;
                        if (pict.Height < MinLabelHeigh) pict.Height = MinLabelHeigh;

                        currentvpos += lab.Height + 2 * marginv;
                        panelInfos.Controls.Add(lab);
                    }
                    // A picture is added only when it has an icon name, so later steps show no
                    // picture.
                    if (pict.ImageFromIconPack != "")
                        panelInfos.Controls.Add(pict);
                }
                }
            }
            finally
            {
                panelInfos.ResumeLayout(true);
            }
            }

        }
        void UpdateUI(bool bForce)
        {
            lock (ProgressStatsExclusion)
            {
            // A pending NeedInvalidate from the stats forces a full redraw and is consumed here.
            bForce |= _ProgressStats.NeedInvalidate;
            _ProgressStats.NeedInvalidate = false;
			
		    decimal itemPercPerc=0;
		    int perc=0;
		    int currentstep=0;
		    decimal nextstepdone=0;
			
		    lock(_ProgressStats)
		    {
            // Unchanged percentage without force returns at once, skipping the chart update and
            // the Refresh at the end.
            if (!bForce && (_ProgressStats.PrecisePercentMade == oldperc))
                return;
		    	
            oldperc = _ProgressStats.PrecisePercentMade;
            // PrecisePercentMade is divided by 100 to get the done slice. Example: 3000 gives 30.
            itemPercPerc=(decimal)(oldperc/100d);
            perc = _ProgressStats.PercentMade;
            currentstep=_ProgressStats.CurrentStepIndex;
            if(_ProgressStats.NbSteps>1)
            	nextstepdone=((currentstep+1)*100)/_ProgressStats.NbSteps-itemPercPerc;
		    }
            // The step list is rebuilt only on a step change or a forced update, since
            // WindowOrganize recreates every label.
            if (currentstep != oldstep || bForce)
            {
                // organise l'interface
                WindowOrganize();
                oldstep = currentstep;
            }

            _pievalues[0] = itemPercPerc ;
            _pievalues[1] = nextstepdone ;
            _pievalues[2] = 100-nextstepdone-itemPercPerc;
            m_panelDrawing.Values = _pievalues;

            // Above 95 % the figure is shown in red, otherwise in the highlight colour.
            if (perc > 95)
                vLabel4.ForeColor = Color.IndianRed;
            else
                vLabel4.ForeColor = SystemColors.Highlight;
            vLabel4.Text = perc.ToString() + "%";

			
            m_panelDrawing.Invalidate();            
            }
            this.Refresh();
        }
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null )
				components.Dispose();
			// The timer is created without the components container, so it has to be disposed on
			// its own here.
			if( disposing && vTimerRender != null )
				vTimerRender.Dispose();
			base.Dispose( disposing );
		}
		#region Code généré par le Concepteur de composants

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VProgressControl));
            this.vLabel1 = new MelnoBex.VLabel();
            this.vTimerRender = new MelnoBex.VTimer();
            this.vPanelOperation = new MelnoBex.VPanel();
            this.vSeparator2 = new MelnoBex.VSeparator();
            this.vSeparator1 = new MelnoBex.VSeparator();
            this.MyCancelButton = new MelnoBex.VButton();
            this.panelInfos = new MelnoBex.VPanel();
            this.vPanelImg = new MelnoBex.VPanel();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vLabel4 = new MelnoBex.VLabel();
            this.vPanelWorking = new MelnoBex.VPanel();
            this.vPanel1 = new MelnoBex.VPanel();
            this.vPanelOperation.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.vPanelWorking.SuspendLayout();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            resources.ApplyResources(this.vLabel1, "vLabel1");
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ColorFix = true;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.vLabel1.Name = "vLabel1";
            // 
            // vTimerRender
            // 
            this.vTimerRender.Enabled = true;
            this.vTimerRender.Interval = 50;
            this.vTimerRender.Tick += new System.EventHandler(this.vTimerClignotement_Tick);
            // 
            // vPanelOperation
            // 
            this.vPanelOperation.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelOperation.Controls.Add(this.vSeparator2);
            this.vPanelOperation.Controls.Add(this.vSeparator1);
            this.vPanelOperation.Controls.Add(this.MyCancelButton);
            this.vPanelOperation.Controls.Add(this.panelInfos);
            this.vPanelOperation.Controls.Add(this.vLabel1);
            resources.ApplyResources(this.vPanelOperation, "vPanelOperation");
            this.vPanelOperation.Name = "vPanelOperation";
            // 
            // vSeparator2
            // 
            resources.ApplyResources(this.vSeparator2, "vSeparator2");
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Name = "vSeparator2";
            // 
            // vSeparator1
            // 
            resources.ApplyResources(this.vSeparator1, "vSeparator1");
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Name = "vSeparator1";
            // 
            // MyCancelButton
            // 
            resources.ApplyResources(this.MyCancelButton, "MyCancelButton");
            this.MyCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.MyCancelButton.IconSize = 32;
            this.MyCancelButton.ImageFromIconPack = null;
            this.MyCancelButton.MultiLineLabel = true;
            this.MyCancelButton.Name = "MyCancelButton";
            this.MyCancelButton.Click += new System.EventHandler(this.MyCancelButton_Click);
            // 
            // panelInfos
            // 
            resources.ApplyResources(this.panelInfos, "panelInfos");
            this.panelInfos.BackColor = System.Drawing.SystemColors.Control;
            this.panelInfos.Name = "panelInfos";
            // 
            // vPanelImg
            // 
            this.vPanelImg.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.vPanelImg, "vPanelImg");
            this.vPanelImg.Name = "vPanelImg";
            this.vPanelImg.SizeChanged += new System.EventHandler(this.vPanelImg_SizeChanged);
            // 
            // vGroupBox1
            // 
            resources.ApplyResources(this.vGroupBox1, "vGroupBox1");
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vLabel4);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.TabStop = false;
            // 
            // vLabel4
            // 
            resources.ApplyResources(this.vLabel4, "vLabel4");
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ColorFix = true;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.vLabel4.Name = "vLabel4";
            // 
            // vPanelWorking
            // 
            this.vPanelWorking.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelWorking.Controls.Add(this.vGroupBox1);
            resources.ApplyResources(this.vPanelWorking, "vPanelWorking");
            this.vPanelWorking.Name = "vPanelWorking";
            // 
            // vPanel1
            // 
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Controls.Add(this.vPanelImg);
            this.vPanel1.Controls.Add(this.vPanelWorking);
            resources.ApplyResources(this.vPanel1, "vPanel1");
            this.vPanel1.Name = "vPanel1";
            // 
            // VProgressControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.vPanelOperation);
            this.Name = "VProgressControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ProgressBox_Load);
            this.vPanelOperation.ResumeLayout(false);
            this.vGroupBox1.ResumeLayout(false);
            this.vPanelWorking.ResumeLayout(false);
            this.vPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		
		#endregion
	}
}

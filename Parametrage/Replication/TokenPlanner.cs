/*
 * Lets the user spread replication tokens over replication services, using two tabs that stay in
 * sync. The token tab lists each token, and its service column is edited through a combo of
 * services. The service tab is a grid with one integer column per TokenKind that counts the tokens
 * each service holds. Both lists load from rep_replicateur and rep_token. PopulateByTokenTab
 * recomputes the counts from the token assignments, and PopulateByServiceTab moves tokens so they
 * match edited counts. DistributeTokens turns every token whose service differs from the one it
 * was loaded with into replicator instructions. Tokens can also be imported from an XML file, or
 * all deleted for regeneration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using IOLicence;
using LienSGBDM;
using logger;
using ObnoTor;
using AvTextBox;
using DesignProgress;
using GestionBase;
using Listes;
using LoadResources;
using RepClient;
using RepClient.Utilitaires;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using MelnoBex;
using static MelnoBex.AvComboBoxEnum;
using static RepGestionSQL.SQLDirectReader;
using MelnoBex.Templates;
using Parametrage.Properties;
using System.Linq;
using ParamsControl = TemplateObjet.ParamsControl;

namespace Parametrage.Replication
{
  /// <summary>
  /// Planificateur de déploiement des jetons sur les services de réplication
  /// </summary>
  public class TokenPlanner: VForm
  {
    private VExplainations vExplainations1;
    private VTabControl vTabControl1;
    private VTabPage tabPageParJeton;
    private VTabPage tabPageParService;
    private ListeAvecBouton listeParJetons;
    private BListViewItem bListViewItem1;
    private BColumnHeader bColumnHeader1;
    private BColumnHeader bColumnHeader2;
    private BColumnHeader bColumnHeader3;
    private BColumnHeader bColumnHeader4;
    private VButton buttonRegenerateTokens;
    private VButtonTemplate vButtonTemplate2;
    private VButtonTemplate vButtonTemplate1;
    private VButton vButtonImportToken;
    private ListeAvecBouton listeParServices;
    private BColumnHeader bColumnHeader5;
    /// <summary>
    /// Maps a service id (no_rep_replicateur) to its combo entry. It is rebuilt on each token list
    /// load and read both when token rows are built and when PopulateByServiceTab reassigns tokens.
    /// </summary>
    private Dictionary<String, ComboBoxFormatter> _Services = new Dictionary<string, ComboBoxFormatter>();
    private AvRControlComboBox servicesList = new AvRControlComboBox();
    /// <summary>
    /// Set once the distribution processing completes, so ContainHasBeenModified stops reporting
    /// the reassignments as pending.
    /// </summary>
    private bool haveBeenSaved = false;
    private IContainer components = null;

    /// <summary>
    /// Initialise les objets de l'interface
    /// </summary>
    public TokenPlanner()
    {
      InitializeComponent();

      // The services combo is the token list's only edit control, so editing a token's service
      // column picks a service.
      listeParJetons.ControlSaisies.Clear();
      listeParJetons.ControlSaisies.Add(servicesList);
      listeParJetons.AppelTraitement += new PAppelTraitement(listeParJeton_AppelTraitement);
      // The service column's cell holds a one-element object array with a ComboBoxFormatter, and
      // FormatServiceColumn shows its Libelle.
      bColumnHeader4.procStyle = FormatServiceColumn;
      bColumnHeader5.FormatChamp = ColumnCasing.ProcString;
      bColumnHeader5.procStyle = FormatServiceName;

      // Both lists recompute service counts after they are built, so the counts reflect whichever
      // list finished loading last.
      listeParJetons.ApresConstructionListe += new EventBrowse(listeAvecBouton1_ApresConstructionListe);

      listeParServices.AppelTraitement += new PAppelTraitement(listeParService_AppelTraitement);
      listeParServices.ApresConstructionListe += new EventBrowse(listeAvecBouton1_ApresConstructionListe);
      listeParServices.ControlSaisies.Clear();
      AvRControlNumerique numeric = new AvRControlNumerique();
      listeParServices.ControlSaisies.Add(numeric);

      BColumnHeader newColumn;
      // Adds one editable integer column per TokenKind value, with the kind in Tag; elsewhere, a
      // non-null Tag is how count columns are told apart from the service name column.
      foreach (TokenKind kind in Enum.GetValues(typeof(TokenKind)))
      {
        newColumn = new BColumnHeader();
        newColumn.TitreSuperieur = LoadPack.Translate("Jetons");
        newColumn.Text = EnumDescription.ReturnDescription(kind);
        newColumn.Tag = kind;
        newColumn.Width = 90;
        newColumn.ColonneEdit = true;
        newColumn.FormatChamp = ColumnCasing.Entier;
        listeParServices.Columns.Add(newColumn);
      }
    }

    /// <summary>
    /// S'execute après le remplissage de la liste
    /// </summary>
    private void listeAvecBouton1_ApresConstructionListe(object sender, EventBrowseArgs e)
    {
      PopulateByTokenTab();
    }

    /// <summary>
    /// Rebuilding the token list also triggers PopulateByTokenTab through ApresConstructionListe.
    /// </summary>
    public void Reload()
    {
      listeParJetons.RefreshPageList();
    }

    private string FormatServiceColumn(ParamsControl.IParamsValues UserParams, object[] data)
    {
      ComboBoxFormatter value = (ComboBoxFormatter)data[0];
      return value.Libelle;
    }

    /// <summary>
    /// data is the service row's first cell, {id, label, master id}, so element 1 is the label.
    /// </summary>
    private string FormatServiceName(ParamsControl.IParamsValues UserParams, object[] data)
    {
      return data[1].ToString();
    }

    private string FormatNbTokens(ParamsControl.IParamsValues UserParams, object[] data)
    {
      return data[0].ToString();
    }

    /// <summary>
    /// Méthode remplissant la liste des services de réplication
    /// </summary>
    private void listeParService_AppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items)
    {
      // Element 2 of the first cell holds no_replicateur_maitre; the edit handlers treat a null
      // there as the main service, whose counts absorb other services' changes.
      SQLDirectReader requete = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT r.no_rep_replicateur, r.url, r.port, r.repconf, r.no_replicateur_maitre FROM rep_replicateur AS r");

      requete.DatasTraitment += new DataTraitmentEventHandler(
        delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
          while (SqlDataResult.DataReader.Read())
          {
            RepRemoteConfig conf = new RepRemoteConfig();
            // When repconf cannot be parsed, the default RepRemoteConfig is kept and its alias is
            // compared to "" below.
            try
            {
              conf = SerializableXml<RepRemoteConfig>.LoadFromXML(SqlDataResult.DataReader.GetString(3));
            }
            catch
            {
            }
            String libService = conf.RepAlias;
            // An empty alias falls back to url and port, e.g. url "srv1" and port "9000" give the
            // label "srv1:9000".
            if(libService == "")
              libService = SqlDataResult.DataReader.GetString(1) + ":" + SqlDataResult.DataReader.GetString(2);
            List<BListViewModule> itemData = new List<BListViewModule>();
            itemData.Add(new BListViewModule(new Object[] { SqlDataResult.DataReader.GetString(0), libService, SqlDataResult.DataReader.GetString(4) }));
            // Adds one zero counter per TokenKind column; PopulateByTokenTab later writes the real
            // counts.
            foreach (BColumnHeader column in listeParServices.Columns)
            {
              if (column.Tag != null)
              {
                itemData.Add(new BListViewModule(0));
              }
            }
            Items.Add(new BListViewItem(itemData.ToArray()));
          }
        }
      );

      requete.Execute(Source);
    }

    /// <summary>
    /// Méthode remplissant la liste des jetons et de leur service d'affectation
    /// </summary>
    private void listeParJeton_AppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items)
    {
      // Both the combo and the map are emptied before refilling, because Dictionary.Add throws on
      // a key that is already present.
      servicesList.Clear();
      _Services.Clear();
      List<String> libsServices = new List<string>();
      SQLDirectReader requete = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT r.no_rep_replicateur, r.url, r.port, r.repconf FROM rep_replicateur AS r");

      requete.DatasTraitment += new DataTraitmentEventHandler(
        delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
          while(SqlDataResult.DataReader.Read())
          {
            RepRemoteConfig conf = new RepRemoteConfig();
            try
            {
              conf = SerializableXml<RepRemoteConfig>.LoadFromXML(SqlDataResult.DataReader.GetString(3));
            }
            catch {}
            String libService = conf.RepAlias;
            if (libService == "")
              libService = SqlDataResult.DataReader.GetString(1) + ":" + SqlDataResult.DataReader.GetString(2);
            libsServices.Add(libService);
            _Services.Add(SqlDataResult.DataReader.GetString(0), new ComboBoxFormatter(libService, SqlDataResult.DataReader.GetString(0)));
          }
        }
      );

      requete.Execute(Source);

      // Invoke runs the combo fill on the list control's thread, adding entries in label order:
      // each sorted label adds every service whose Libelle equals it.
      listeParJetons.Invoke(new System.Threading.ThreadStart
      (delegate
        {
          servicesList.Clear();
          libsServices.Sort();
          foreach (String libService in libsServices)
          {
            foreach (KeyValuePair<string, ComboBoxFormatter> repService in _Services)
            {
              if (repService.Value.Libelle == libService)
              {
                servicesList.Add(repService.Value);
              }
            }
          }
        }
      ));

      requete = new SQLDirectReader(SGBDM.ListeConnexions,
        "SELECT t.xml_def, t.no_rep_replicateur FROM rep_token AS t " +
        "LEFT JOIN rep_replicateur AS r ON (r.no_rep_replicateur = t.no_rep_replicateur) " +
        "LEFT JOIN magasin AS m ON (m.no_magasin = r.no_magasin) " +
        "LEFT JOIN societe AS s ON (s.no_societe = m.no_societe)"
      );
      requete.DatasTraitment += new DataTraitmentEventHandler(
        delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
          while (SqlDataResult.DataReader.Read())
          {
            // Row layout: 0 kind text, 1 uid, 2 expiry text, 3 object array holding the chosen
            // service, 4 the token, 5 the service id as loaded. Later code reads the token at
            // Length-2 and the loaded id at Length-1.
            OriginalToken token = OriginalToken.LoadFromXml(SqlDataResult.DataReader.GetString(0));
            string dateExpire = token.DateExpire.ToShortDateString();
            // Any expiry after year 2100 is shown as the translated "Permanente" label.
            if (token.DateExpire.Year > 2100)
              dateExpire = LoadPack.Translate("Permanente");
            BListViewItem item = new BListViewItem(new BListViewModule[] { 
              new BListViewModule(EnumDescription.ReturnDescription(token.Kind)), 
              new BListViewModule(token.Uid), 
              new BListViewModule(dateExpire),
              new BListViewModule(new object[] { _Services[SqlDataResult.DataReader.GetString(1)] }),
              new BListViewModule(token),
              new BListViewModule(SqlDataResult.DataReader.GetString(1))
            });
            Items.Add(item);
          }
        }
      );

      requete.Execute(Source);
    }

    private void buttonRegenerateTokens_Click(object sender, EventArgs e)
    {
      // Continues only on Yes; the request then deletes every row of rep_wanted_token and
      // rep_token (condition "True") through the replicator, and OnEndRegenerateTokens handles the
      // answer.
      if(MessageBox.Show(LoadPack.Translate("Vous êtes sur le point d'invalider tous les jetons déjà émis pour en regénérer des neufs d'après la licence.") + "\n" +
        LoadPack.Translate("Cette opération vous obligera à redistribuer les jetons sur vos sites.") + "\n" +
        LoadPack.Translate("Souhaitez-vous réellement continuer ?"), LoadPack.Translate("Attention !"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        return;

      Instructions instrs = new Instructions();
      instrs.Add(new InstructionDeleteWithCondition("rep_wanted_token", "True"));
      instrs.Add(new InstructionDeleteWithCondition("rep_token", "True"));
      SGBDM.SendToReplicateur(this, LoadPack.Translate("Regénération des jetons..."), RepPriorities.HighPriority, OnEndRegenerateTokens, instrs);
    }

    private void OnEndRegenerateTokens(RepMessage Msg)
    {
      // A non-OK answer is logged, and the list is reloaded in both cases.
      if (Msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
        RensarenLogs.logs.AddError(new RepException(Msg));

      listeParJetons.RefreshPageList();
    }

    private void vButtonTemplate2_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void vButtonImportToken_Click(object sender, EventArgs e)
    {
      OpenFileDialog selectFile = new OpenFileDialog();
      selectFile.Title = LoadPack.Translate("Sélectionnez le fichier contenant les jetons...");
      selectFile.AddExtension = true;
      selectFile.CheckFileExists = true;
      selectFile.DefaultExt = ".xml";
      selectFile.Filter = "Fichiers de jetons|*.xml";
      selectFile.Multiselect = false;
      selectFile.RestoreDirectory = true;

      if (selectFile.ShowDialog() == DialogResult.OK)
      {
        // Runs the import as a three-step Traitment, passes the file path through ContextData, and
        // reloads the list when processing completes.
        Traitment traitment = new Traitment();
        traitment.Title = LoadPack.Translate("Importation de nouveaux jetons...");
        traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des jetons existants"), LoadPack.Translate("Les jetons existants sont chargés en mémoire afin d'éliminer les probabilités de doublons..."), false));
        traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Lecture des jetons du fichier"), LoadPack.Translate("Les jetons du fichier sont lus, décodés, et vérifier pour permettre leur importation..."), false));
        traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement des jetons"), LoadPack.Translate("Les nouveaux jetons lus sont importés dans le système et propagés..."), false));

        traitment.TraitmentProc += new Traitment.TraitmentEventHandler(ImportToken_TraitmentProc);
        traitment.TraitmentComplete +=
          delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
          {
            Reload();
          };

        traitment.ContextData = selectFile.FileName;
        traitment.BeginExecute(this);
      }
    }

    private void ImportToken_TraitmentProc(Traitment Source, ProgressStats Stats)
    {
      List<String> existingToken = new List<string>();

      // Step 0 collects the uids already stored, so tokens from the file that duplicate them are
      // skipped.
      Stats.ChangeToStep(0, 2);
      Stats.CurrentNbMade++;

      SQLDirectReader requete = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT xml_def FROM rep_token");
      requete.DatasTraitment += new DataTraitmentEventHandler(
        delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
          while (SqlDataResult.DataReader.Read())
          {
            Reader.CancelCheck();
            OriginalToken token = OriginalToken.LoadFromXml(SqlDataResult.DataReader.GetString(0));
            existingToken.Add(token.Uid);
          }
        }
      );

      requete.Execute(Source);

      Stats.ChangeToStep(Stats.CurrentStepIndex + 1, 2);
      Stats.CurrentNbMade++;

      try
      {
        using (StreamReader sr = new StreamReader(Source.ContextData as string))
        {
          using (XmlReader xr = XmlReader.Create(sr))
          {
            int numberParse = 0;
            int numberParsed = 0;
            List<OriginalToken> tokenToImport = new List<OriginalToken>();

            // Reads consecutive orgtoken elements; ReadOuterXml moves past each one, and the loop
            // ends at the first content that does not start with "<orgtoken ".
            if (xr.ReadToFollowing("orgtoken"))
            {
              bool found = false;
              do
              {
                Source.CancelCheck();
                String xContent = xr.ReadOuterXml();
                if (xContent.StartsWith("<orgtoken "))
                {
                  found = true;
                  OriginalToken token = OriginalToken.LoadFromXml(xContent);
                  // Keeps only unexpired tokens whose uid is not yet known, and records each kept
                  // uid so repeats within the file are dropped too. For example, three tokens with
                  // one expired and one already stored give numberParse 3 and numberParsed 1.
                  if (token.DateExpire > DateTime.Now && !existingToken.Contains(token.Uid))
                  {
                    tokenToImport.Add(token);
                    existingToken.Add(token.Uid);
                    numberParsed++;
                  }
                  numberParse++;
                }
                else
                  found = false;
              } while (found);
            }

            // Different errors for a file with no orgtoken element at all and for one where every
            // token was expired or already known.
            if (numberParse == 0)
              throw new UEG_Exception(33554582);
            if (numberParsed == 0)
              throw new UEG_Exception(33554583);

            Stats.ChangeToStep(Stats.CurrentStepIndex + 1, 2);
            Stats.CurrentNbMade++;

            Instructions instrs = new Instructions();
            foreach (OriginalToken token in tokenToImport)
            {
              Source.CancelCheck();
              // Every imported token is attached to the current service's NoReplicateur.
              instrs.Add(Add.Token(SGBDM.Replicateur.CurrentService.NoReplicateur, token));
            }

            SGBDM.SendToReplicateur(Source, RepPriorities.HighPriority, instrs);
          }
        }
      }
      catch (Exception e)
      {
        RensarenLogs.logs.AddEntry(LogType.Error, e);
      }
    }
    
    /// <summary>
    /// Vérifie si des modifications sont en cours sur les données
    /// </summary>
    /// <returns></returns>
    protected override bool ContainHasBeenModified()
    {
      // Calling DistributeTokens can change token rows: when the service tab is selected, it first
      // applies the edited counts.
      if(!haveBeenSaved && DistributeTokens().Count > 0)
        return true;
      return base.ContainHasBeenModified();
    }

    private void PopulateByServiceTab()
    {
      // Validate commits any value still being edited before the cells are read.
      listeParServices.ControlSaisies[0].Validate();
      listeParJetons.ControlSaisies[0].Validate();
      // Built as kind → service id → number of tokens of that kind the service should end up with;
      // the += branch only applies when two rows share a service id.
      Dictionary<TokenKind, Dictionary<String, int>> amountOfTokenPerServicePerKind = new Dictionary<TokenKind, Dictionary<string, int>>();
      foreach (BListViewItem item in listeParServices.Items)
      {
        String idSrv = (String)(((object[])item.data[0].donnee) [0]);
        foreach (BColumnHeader column in listeParServices.Columns)
        {
          if (column.Tag != null)
          {
            TokenKind kind = (TokenKind)column.Tag;
            int value = Convert.ToInt32(item.data[column.Index].donnee);
            if (!amountOfTokenPerServicePerKind.ContainsKey(kind))
              amountOfTokenPerServicePerKind.Add(kind, new Dictionary<string, int>());
            if (!amountOfTokenPerServicePerKind[kind].ContainsKey(idSrv))
              amountOfTokenPerServicePerKind[kind].Add(idSrv, value);
            else
              amountOfTokenPerServicePerKind[kind][idSrv] += value;

          }
        }
      }

      int index = 0;
      List<int> tokenToMove = new List<int>();

      // First pass: a token keeps its service while that service still has quota for its kind, and
      // that quota is decremented; every other token is queued by row index.
      foreach (BListViewItem item in listeParJetons.Items)
      {
        OriginalToken token = (OriginalToken)item.data[item.data.Length - 2].donnee;
        String idSrv = ((ComboBoxFormatter)((object[])item.data[3].donnee) [0]).Value.ToString();

        if (amountOfTokenPerServicePerKind.ContainsKey(token.Kind) &&
            amountOfTokenPerServicePerKind[token.Kind].ContainsKey(idSrv) &&
            amountOfTokenPerServicePerKind[token.Kind][idSrv] > 0)
        {
          amountOfTokenPerServicePerKind[token.Kind][idSrv]--;
        }
        else
        {
          tokenToMove.Add(index);
        }
        index++;
      }

      
      // Second pass: each queued token moves to the first service, in dictionary order, with quota
      // left for its kind. Example for one kind: A=1 and B=2 with three tokens all on A gives t1
      // staying on A and t2, t3 moving to B. If no quota is left, the token keeps its service.
      foreach (int idx in tokenToMove)
      {
        OriginalToken token = (OriginalToken)listeParJetons.Items[idx].data[listeParJetons.Items[idx].data.Length - 2].donnee;
        if (amountOfTokenPerServicePerKind.ContainsKey(token.Kind))
        {
          foreach (KeyValuePair<String, int> valuePair in amountOfTokenPerServicePerKind[token.Kind])
          {
            if (valuePair.Value > 0)
            {
              ((object[])listeParJetons.Items[idx].data[3].donnee)[0] = _Services[valuePair.Key];
              amountOfTokenPerServicePerKind[token.Kind][valuePair.Key]--;
              // The break must follow the decrement, because the dictionary being enumerated has
              // just been changed.
              break;
            }
          }
        }
      }

      listeParJetons.Invalidate();
    }

    private void PopulateByTokenTab()
    {
      listeParServices.ControlSaisies[0].Validate();
      listeParJetons.ControlSaisies[0].Validate();

      // Every cell from index 1 onward is a count column, reset to int 0, which the (int) cast
      // below relies on.
      foreach (BListViewItem svcItem in listeParServices.Items)
      {
        for (int i = 1; i < svcItem.data.Length; i++)
          svcItem.data[i].donnee = 0;
      }

      // For each token, finds the service row with a matching id and adds one to the column whose
      // Tag equals the token's kind; tokens whose service has no row are not counted.
      foreach (BListViewItem jetonItem in listeParJetons.Items)
      {
        TokenKind jetonKind = ((OriginalToken)jetonItem.data[jetonItem.data.Length - 2].donnee).Kind;
        foreach (BListViewItem svcItem in listeParServices.Items)
        {
          String jetonSvc = ((ComboBoxFormatter)((object[])jetonItem.data[3].donnee)[0]).Value.ToString();
          if (((object[])svcItem.data[0].donnee)[0].ToString() == jetonSvc)
          {
            foreach (BColumnHeader column in listeParServices.Columns)
            {
              if (column.Tag != null)
              {
                if (jetonKind == (TokenKind)column.Tag)
                {
                  svcItem.data[column.Index].donnee = (int)svcItem.data[column.Index].donnee + 1;
                  break;
                }
              }
            }
            break;
          }
        }
      }

      listeParServices.Invalidate();
    }

    /// <summary>
    /// Liste les modifications à apporter pour respecter la clef de répartition
    /// </summary>
    /// <returns>Listes des instructions réseaux à envoyer</returns>
    private Instructions DistributeTokens() 
    {
      // If the service tab is active, its counts may have been edited, so they are applied to the
      // token rows before comparing.
      if (vTabControl1.SelectedTab == tabPageParService)
      {
        PopulateByServiceTab();
      }
      else
      {
        listeParServices.ControlSaisies[0].Validate();
        listeParJetons.ControlSaisies[0].Validate();
      }

      Instructions instrs = new Instructions(); 
      foreach (BListViewItem item in listeParJetons.Items)
      {
        String originalSvc = (String)item.data[item.data.Length - 1].donnee;
        String updatedSvc = ((ComboBoxFormatter)((object[])item.data[3].donnee)[0]).Value.ToString();
        // Only tokens whose service differs from the one they were loaded with produce an
        // instruction.
        if (originalSvc != updatedSvc)
        {
          OriginalToken token = (OriginalToken)item.data[item.data.Length - 2].donnee;
          // SERVICE tokens are moved with a per-kind transfer between the two services; every
          // other kind updates its rep_token row by uid, with single quotes doubled so the uid
          // stays one literal in the condition.
          if (token.Kind == TokenKind.SERVICE)
          {
            instrs.Add(GestionBase.Add.TokenTransfert(originalSvc, updatedSvc, TokenKind.SERVICE));
          }
          else
          {
            String jetonId = (String)item.data[1].donnee;
            instrs.Add(new InstructionUpdateWithCondition("rep_token",
              new Field[] { new Field("no_rep_replicateur", updatedSvc)},
              String.Format("uid = '{0}'", (jetonId ?? "").Replace("'", "''")), false
            ));
          }
        }
      }
      return instrs;
    }

    /// <summary>
    /// Enregistre la répartition des jetons et ferme la fenêtre
    /// </summary>
    private void vButtonTemplate1_Click(object sender, EventArgs e)
    {
      Instructions instrs = DistributeTokens();
      // With nothing to send, nothing happens and the window stays open.
      if (instrs.Count > 0)
      {
        Traitment evol = new Traitment(LoadPack.Translate("Distribution des jetons"));
        evol.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
        {
          RepMessage answer = SGBDM.SendToReplicateur(Source, RepPriorities.HighPriority, instrs);
          // A non-OK answer is thrown as a RepException so the Traitment reports it.
          if (answer.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
            throw new RepException(answer);
        };
        
        // This handler does not inspect Error: it marks the work as saved and closes the window
        // either way.
        evol.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
          haveBeenSaved = true;
          Close();
        };
        
        evol.BeginExecute(this);
      }
    }

    private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
    {
      // On leaving the service tab, its counts are applied to the tokens; on entering it, counts
      // are recomputed from the tokens.
      if (vTabControl1.SelectedTab == tabPageParJeton)
      {
        PopulateByServiceTab();
      }
      else if (vTabControl1.SelectedTab == tabPageParService)
      {
        PopulateByTokenTab();
      }
    }

    private void listeParServices_ValideEdit(object sender, EventArgsEdit e)
    {
      // The main service row (null master id) rejects edits, because its counts absorb the other
      // rows' changes.
      if (((String)((object[])listeParServices.Items[e.Ligne].data[0].donnee)[2]) == null)
      {
        e.Valide = false; 
      }
      else
      {
        Int32 currentVal = Convert.ToInt32(listeParServices.Items[e.Ligne].data[e.Column.Index].donnee);
        Int32 nextVal = Convert.ToInt32(e.ControlSaisie.Donnee);

        // The change is taken from or given back to the main service's count of the same kind, so
        // the total per kind stays fixed.
        int delta = (nextVal - currentVal);
        if (delta != 0)
        {
          BListViewItem mainRepService = null;
          foreach (BListViewItem svcItem in listeParServices.Items)
          {
            if (((object[])svcItem.data[0].donnee)[2] == null)
            {
              mainRepService = svcItem;
              break;
            }
          }
          // With no main row, the entered value is accepted without any compensation.
          if(mainRepService != null)
          {
            int mainRepSvcAmount = Convert.ToInt32(mainRepService.data[e.Column.Index].donnee);
            // Clamp example: current 1, requested 5 and main holding 2 give delta 4 > 2, so
            // nextVal becomes 2, delta becomes 1 and main keeps 1, and the total stays 3.
            if (mainRepSvcAmount < delta )
            {
              nextVal = mainRepSvcAmount;
              delta = nextVal - currentVal;
            }
            e.ControlSaisie.Donnee = nextVal;
            mainRepService.data[e.Column.Index].donnee = mainRepSvcAmount - delta;
          }
        }
      }
    }

    private void listeParServices_CanEditLine(object sender, EventArgsEdit e)
    {
      // Mirrors ValideEdit: only rows that have a master id can be edited.
      if (((String)((object[])listeParServices.Items[e.Ligne].data[0].donnee)[2]) == null)
        e.Valide = false;
      else
        e.Valide = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Adding columns bColumnHeader3, 1, 2, 4 in that order gives token cells 0 to 3, so index 3 is
    /// the assigned service the code above edits.
    /// </summary>
    private void InitializeComponent()
    {
      vExplainations1 = new VExplainations();
      vTabControl1 = new VTabControl();
      tabPageParJeton = new VTabPage();
      listeParJetons = new ListeAvecBouton();
      bColumnHeader3 = new BColumnHeader();
      bColumnHeader1 = new BColumnHeader();
      bColumnHeader2 = new BColumnHeader();
      bColumnHeader4 = new BColumnHeader();
      tabPageParService = new VTabPage();
      listeParServices = new ListeAvecBouton();
      bColumnHeader5 = new BColumnHeader();
      bListViewItem1 = new BListViewItem();
      buttonRegenerateTokens = new VButton();
      vButtonTemplate2 = new VButtonTemplate();
      vButtonTemplate1 = new VButtonTemplate();
      vButtonImportToken = new VButton();
      vTabControl1.SuspendLayout();
      tabPageParJeton.SuspendLayout();
      tabPageParService.SuspendLayout();
      SuspendLayout();
      // 
      // vExplainations1
      // 
      vExplainations1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      vExplainations1.BackColor = SystemColors.Control;
      vExplainations1.ColorFix = true;
      vExplainations1.ForeColor = SystemColors.Highlight;
      vExplainations1.Image = null;
      vExplainations1.ImageAlign = ContentAlignment.TopLeft;
      vExplainations1.Location = new Point(12, 9);
      vExplainations1.Name = "vExplainations1";
      vExplainations1.Size = new Size(886, 24);
      vExplainations1.TabIndex = 0;
      vExplainations1.Text = "Utilisez le planificateur de déploiement pour distribuer facilement vos jetons sur vos services.";
      vExplainations1.TextAlign = ContentAlignment.MiddleLeft;
      vToolTip.SetToolTip(vExplainations1, "");
      // 
      // vTabControl1
      // 
      vTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      vTabControl1.Controls.Add(tabPageParJeton);
      vTabControl1.Controls.Add(tabPageParService);
      vTabControl1.Location = new Point(12, 36);
      vTabControl1.Name = "vTabControl1";
      vTabControl1.SelectedIndex = 0;
      vTabControl1.Size = new Size(886, 378);
      vTabControl1.TabIndex = 1;
      vToolTip.SetToolTip(vTabControl1, "");
      vTabControl1.SelectedIndexChanged += new EventHandler(vTabControl1_SelectedIndexChanged);
      // 
      // tabPageParJeton
      // 
      tabPageParJeton.Controls.Add(listeParJetons);
      tabPageParJeton.Location = new Point(4, 22);
      tabPageParJeton.Name = "tabPageParJeton";
      tabPageParJeton.Padding = new Padding(3);
      tabPageParJeton.Size = new Size(878, 352);
      tabPageParJeton.TabIndex = 0;
      tabPageParJeton.Text = "Distribution par jeton";
      vToolTip.SetToolTip(tabPageParJeton, "");
      tabPageParJeton.UseVisualStyleBackColor = true;
      // 
      // listeParJetons
      // 
      listeParJetons.AllowDrop = true;
      listeParJetons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      listeParJetons.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
      listeParJetons.BackColor_ligne2 = SystemColors.Window;
      listeParJetons.BCreer = null;
      listeParJetons.BModifier = null;
      listeParJetons.BSelect = null;
      listeParJetons.BSupprimer = null;
      listeParJetons.ColorDisable = SystemColors.GrayText;
      listeParJetons.ColorFondTotal = SystemColors.Window;
      listeParJetons.ColorGrille = Color.LightGray;
      listeParJetons.ColorPreSelectFond = Color.FromArgb(231, 237, 245);
      listeParJetons.ColorSelectContour = SystemColors.Highlight;
      listeParJetons.ColorSelectFond = Color.FromArgb(185, 203, 231);
      listeParJetons.ColorTotal = SystemColors.WindowText;
      listeParJetons.Columns.AddRange(new BColumnHeader[] {
        bColumnHeader3,
        bColumnHeader1,
        bColumnHeader2,
        bColumnHeader4});
      listeParJetons.ForeColor_ligne1 = SystemColors.WindowText;
      listeParJetons.ForeColor_ligne2 = SystemColors.WindowText;
      listeParJetons.Location = new Point(6, 6);
      listeParJetons.Name = "listeParJetons";
      listeParJetons.SaisieBox = true;
      listeParJetons.SelectNiveauTree = 0;
      listeParJetons.Size = new Size(866, 340);
      listeParJetons.TabIndex = 0;
      listeParJetons.TailleHeader = 20;
      listeParJetons.Tailleligne = 18;
      listeParJetons.TailleSupHeader = 20;
      listeParJetons.Text = "listeAvecBouton1";
      vToolTip.SetToolTip(listeParJetons, "");
      listeParJetons.TreeColumn = null;
      listeParJetons.TypeFormSaisie = "";
      // 
      // bColumnHeader3
      // 
      bColumnHeader3.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader3.ColForeColor = Color.Black;
      bColumnHeader3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader3.ForeColor = SystemColors.ControlText;
      bColumnHeader3.IconPackImg = null;
      bColumnHeader3.ImageIndex = 0;
      bColumnHeader3.ListView = listeParJetons;
      bColumnHeader3.MargeColumn = new Rectangle(0, 0, 0, 0);
      bColumnHeader3.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader3.Text = "Type";
      bColumnHeader3.Width = 90;
      // 
      // bColumnHeader1
      // 
      bColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader1.ColForeColor = Color.Black;
      bColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader1.ForeColor = SystemColors.ControlText;
      bColumnHeader1.IconPackImg = null;
      bColumnHeader1.ListView = listeParJetons;
      bColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
      bColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader1.Text = "Identifiant de jeton";
      bColumnHeader1.Width = 120;
      // 
      // bColumnHeader2
      // 
      bColumnHeader2.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader2.ColForeColor = Color.Black;
      bColumnHeader2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader2.ForeColor = SystemColors.ControlText;
      bColumnHeader2.IconPackImg = null;
      bColumnHeader2.ListView = listeParJetons;
      bColumnHeader2.MargeColumn = new Rectangle(0, 0, 0, 0);
      bColumnHeader2.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader2.Text = "Validité";
      bColumnHeader2.Width = 90;
      // 
      // bColumnHeader4
      // 
      bColumnHeader4.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader4.ColForeColor = Color.Black;
      bColumnHeader4.ColonneEdit = true;
      bColumnHeader4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader4.ForeColor = SystemColors.ControlText;
      bColumnHeader4.FormatChamp = ColumnCasing.ProcString;
      bColumnHeader4.IconPackImg = null;
      bColumnHeader4.ListView = listeParJetons;
      bColumnHeader4.MargeColumn = new Rectangle(0, 0, 0, 0);
      bColumnHeader4.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader4.Text = "Affecté au service";
      bColumnHeader4.Width = 180;
      // 
      // tabPageParService
      // 
      tabPageParService.Controls.Add(listeParServices);
      tabPageParService.Location = new Point(4, 22);
      tabPageParService.Name = "tabPageParService";
      tabPageParService.Padding = new Padding(3);
      tabPageParService.Size = new Size(878, 352);
      tabPageParService.TabIndex = 1;
      tabPageParService.Text = "Distribution par service";
      vToolTip.SetToolTip(tabPageParService, "");
      tabPageParService.UseVisualStyleBackColor = true;
      // 
      // listeParServices
      // 
      listeParServices.AllowDrop = true;
      listeParServices.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      listeParServices.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
      listeParServices.BackColor_ligne2 = SystemColors.Window;
      listeParServices.BCreer = null;
      listeParServices.BModifier = null;
      listeParServices.BSelect = null;
      listeParServices.BSupprimer = null;
      listeParServices.ColorDisable = SystemColors.GrayText;
      listeParServices.ColorFondTotal = SystemColors.Window;
      listeParServices.ColorGrille = Color.LightGray;
      listeParServices.ColorPreSelectFond = Color.FromArgb(231, 237, 245);
      listeParServices.ColorSelectContour = SystemColors.Highlight;
      listeParServices.ColorSelectFond = Color.FromArgb(185, 203, 231);
      listeParServices.ColorTotal = SystemColors.WindowText;
      listeParServices.Columns.AddRange(new BColumnHeader[] {
        bColumnHeader5});
      listeParServices.ForeColor_ligne1 = SystemColors.WindowText;
      listeParServices.ForeColor_ligne2 = SystemColors.WindowText;
      listeParServices.Location = new Point(6, 6);
      listeParServices.Name = "listeParServices";
      listeParServices.SaisieBox = true;
      listeParServices.SelectNiveauTree = 0;
      listeParServices.Size = new Size(866, 340);
      listeParServices.TabIndex = 0;
      listeParServices.TailleHeader = 20;
      listeParServices.Tailleligne = 18;
      listeParServices.TailleSupHeader = 20;
      listeParServices.Text = "listeAvecBouton1";
      vToolTip.SetToolTip(listeParServices, "");
      listeParServices.TreeColumn = null;
      listeParServices.TypeFormSaisie = "";
      listeParServices.ValideChampSaisie += new BListView.PEdit(listeParServices_ValideEdit);
      listeParServices.CanEditLine += new BListView.PEdit(listeParServices_CanEditLine);
      // 
      // bColumnHeader5
      // 
      bColumnHeader5.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader5.ColForeColor = Color.Black;
      bColumnHeader5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader5.ForeColor = SystemColors.ControlText;
      bColumnHeader5.IconPackImg = null;
      bColumnHeader5.ImageIndex = 0;
      bColumnHeader5.ListView = listeParServices;
      bColumnHeader5.MargeColumn = new Rectangle(0, 0, 0, 0);
      bColumnHeader5.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      bColumnHeader5.Text = "Service de réplication";
      bColumnHeader5.Width = 180;
      // 
      // bListViewItem1
      // 
      bListViewItem1.CheckTree = CheckState.Unchecked;
      bListViewItem1.Data = "§0";
      // 
      // buttonRegenerateTokens
      // 
      buttonRegenerateTokens.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      buttonRegenerateTokens.IconSize = 32;
      buttonRegenerateTokens.ImageFromIconPack = null;
      buttonRegenerateTokens.Location = new Point(12, 420);
      buttonRegenerateTokens.MultiLineLabel = true;
      buttonRegenerateTokens.Name = "buttonRegenerateTokens";
      buttonRegenerateTokens.Size = new Size(129, 23);
      buttonRegenerateTokens.TabIndex = 2;
      buttonRegenerateTokens.Text = "Regénérer les jetons";
      vToolTip.SetToolTip(buttonRegenerateTokens, "");
      buttonRegenerateTokens.UseVisualStyleBackColor = true;
      buttonRegenerateTokens.Click += new EventHandler(buttonRegenerateTokens_Click);
      // 
      // vButtonTemplate2
      // 
      vButtonTemplate2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      vButtonTemplate2.ButtonTemplate = VButtonTemplateType.Cancel;
      vButtonTemplate2.DialogResult = DialogResult.Cancel;
      vButtonTemplate2.IconSize = 32;
      vButtonTemplate2.Image = null;
      vButtonTemplate2.ImageAlign = ContentAlignment.MiddleLeft;
      vButtonTemplate2.ImageFromIconPack = "Annuler";
      vButtonTemplate2.Location = new Point(823, 420);
      vButtonTemplate2.MultiLineLabel = true;
      vButtonTemplate2.Name = "vButtonTemplate2";
      vButtonTemplate2.Size = new Size(75, 23);
      vButtonTemplate2.TabIndex = 3;
      vButtonTemplate2.Text = "&Annuler";
      vToolTip.SetToolTip(vButtonTemplate2, "Annule la modification des données et revient aux valeurs précédentes");
      vButtonTemplate2.UseVisualStyleBackColor = true;
      vButtonTemplate2.Click += new EventHandler(vButtonTemplate2_Click);
      // 
      // vButtonTemplate1
      // 
      vButtonTemplate1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      vButtonTemplate1.ButtonTemplate = VButtonTemplateType.OK;
      vButtonTemplate1.DialogResult = DialogResult.OK;
      vButtonTemplate1.IconSize = 32;
      vButtonTemplate1.Image = null;
      vButtonTemplate1.ImageAlign = ContentAlignment.MiddleLeft;
      vButtonTemplate1.ImageFromIconPack = "Ok";
      vButtonTemplate1.Location = new Point(742, 420);
      vButtonTemplate1.MultiLineLabel = true;
      vButtonTemplate1.Name = "vButtonTemplate1";
      vButtonTemplate1.Size = new Size(75, 23);
      vButtonTemplate1.TabIndex = 4;
      vButtonTemplate1.Text = "&Valider";
      vToolTip.SetToolTip(vButtonTemplate1, "Valide les modifications et ferme la fenêtre");
      vButtonTemplate1.UseVisualStyleBackColor = true;
      vButtonTemplate1.Click += new EventHandler(vButtonTemplate1_Click);
      // 
      // vButtonImportToken
      // 
      vButtonImportToken.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      vButtonImportToken.IconSize = 32;
      vButtonImportToken.ImageFromIconPack = null;
      vButtonImportToken.Location = new Point(147, 420);
      vButtonImportToken.MultiLineLabel = true;
      vButtonImportToken.Name = "vButtonImportToken";
      vButtonImportToken.Size = new Size(103, 23);
      vButtonImportToken.TabIndex = 5;
      vButtonImportToken.Text = "Importer jeton(s)";
      vToolTip.SetToolTip(vButtonImportToken, "Cliquez ici pour importer un ou plusieurs jetons d'utilisation");
      vButtonImportToken.UseVisualStyleBackColor = true;
      vButtonImportToken.Click += new EventHandler(vButtonImportToken_Click);
      // 
      // TokenPlanner
      // 
      AutoScaleMode = AutoScaleMode.None;
      ClientSize = new Size(910, 455);
      Controls.Add(vButtonImportToken);
      Controls.Add(vButtonTemplate1);
      Controls.Add(vButtonTemplate2);
      Controls.Add(buttonRegenerateTokens);
      Controls.Add(vTabControl1);
      Controls.Add(vExplainations1);
      MinimumSize = new Size(480, 430);
      Name = "TokenPlanner";
      Text = "Planificateur de déploiement de jetons";
      vToolTip.SetToolTip(this, "");
      vTabControl1.ResumeLayout(false);
      tabPageParJeton.ResumeLayout(false);
      tabPageParService.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}

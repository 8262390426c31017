using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace AnalysesParGraph
{
	/// <summary>
	/// Fenêtre "Statistiques par graphiques" du menu Analyses : un onglet par statistique (chiffre
	/// d'affaires et fréquentation, par année, mois, semaine et heure, et le chiffre d'affaires en
	/// temps réel). Une statistique est calculée la première fois que son onglet est montré.
	/// </summary>
	public class StatsWindow : ObnoTor.VForm
	{
		private TabControl _Onglets = new TabControl();

		public StatsWindow()
		{
			Text = LoadPack.Translate("Statistiques par graphiques");
			ClientSize = new Size(800, 560);
			_Onglets.Dock = DockStyle.Fill;
			Controls.Add(_Onglets);

			Ajoute(LoadPack.Translate("C.A. en temps réel"), new CATempsReel());
			Ajoute(LoadPack.Translate("C.A. annuel"), new CA.CAAnnuel());
			Ajoute(LoadPack.Translate("C.A. mensuel"), new CA.CAMensuel());
			Ajoute(LoadPack.Translate("C.A. hebdomadaire"), new CA.CAHebdo());
			Ajoute(LoadPack.Translate("C.A. horaire"), new CA.CAHoraire());
			Ajoute(LoadPack.Translate("Fréquentation annuelle"), new Frequentation.FrequentationAnnuel());
			Ajoute(LoadPack.Translate("Fréquentation mensuelle"), new Frequentation.FrequentationMensuel());
			Ajoute(LoadPack.Translate("Fréquentation hebdomadaire"), new Frequentation.FrequentationHebdo());
			Ajoute(LoadPack.Translate("Fréquentation horaire"), new Frequentation.FrequentationHoraire());

			_Onglets.SelectedIndexChanged += delegate { Calcule(_Onglets.SelectedTab); };
			Shown += delegate { Calcule(_Onglets.SelectedTab); };
		}

		private void Ajoute(string Titre, GraphStat.FilteredStatistique Statistique)
		{
			TabPage page = new TabPage(Titre);
			Statistique.Dock = DockStyle.Fill;
			page.Controls.Add(Statistique);
			_Onglets.TabPages.Add(page);
		}

		private void Calcule(TabPage Page)
		{
			if (Page == null || Page.Tag != null) return;
			Page.Tag = true;
			((GraphStat.FilteredStatistique)Page.Controls[0]).Compute();
		}
	}
}

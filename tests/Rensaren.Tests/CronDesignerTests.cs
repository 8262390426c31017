using CronDesigner.CronTabConfControls;
using RepGestionBase.Utilitaire.TacheCron;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The task designer's configuration controls, driven as CronTabRecord drives them (ICronConfControl).</summary>
    [Collection("Fenêtres")]
    public class CronDesignerTests
    {
        [Fact]
        public void MessageTaskConfigurationIsLoadedAndSavedBack()
        {
            FenetresDeTest.Run(() =>
            {
                CronArgsMessage Saved = new CronArgsMessage();
                Saved.Message = "Inventaire ce soir";
                Saved.SendToAllNetwork = true;

                using (ArgsMessageConf Control = new ArgsMessageConf())
                {
                    ICronConfControl Conf = Control;
                    Conf.PostData("1");
                    Conf.LoadFromString(Saved.ToXml());

                    CronArgsMessage Result = CronArgsMessage.LoadFromXML(Conf.SaveToString());
                    Assert.Equal("Inventaire ce soir", Result.Message);
                    Assert.True(Result.SendToAllNetwork);
                }
            });
        }
    }
}

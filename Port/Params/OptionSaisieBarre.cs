/*
 * Bundles what PrintSaisieBarre passes to its editor: the header number, entry type, user
 * parameters and rights given to the constructor, plus display settings starting from
 * ParametrageEditionSaisieBarre defaults.
 */
using System;
using TemplateObjet.ParamsControl;
using IOLicence;

namespace Port.Params
{
  public class OptionSaisieBarre
  {
    public ParametrageEditionSaisieBarre OptionsEdition = new ParametrageEditionSaisieBarre();

    public String No_Entete; /// Numéro d'entête

    public TypeSaisie TypeSaisie; /// Type

    public IParamsValues UserParam; /// Paramètres utilisateur

    public Rights UserRights;

    public OptionSaisieBarre(String NoEntete, TypeSaisie TypeSaisie, IParamsValues UserParam, Rights UserRights)
    {
      this.No_Entete = NoEntete;
      this.TypeSaisie = TypeSaisie;
      this.UserParam = UserParam;
      this.UserRights = UserRights;
    }
  }
}

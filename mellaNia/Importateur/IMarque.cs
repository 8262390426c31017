/*
 * Sets up the shared import pipeline for brand records. The base class does the processing and
 * reads these overrides for the target table "marque", its name and code columns, and the
 * translated titles. Each inserted brand gets the user's default country. A link row to the
 * current supplier is added to the same instruction.
 */
using LoadResources;
using logger;
using mellaNia.Common;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase.Replication;
using DalvaFen;
using TemplateObjet.ParamsControl;
using RepGestionBase;

namespace mellaNia.Importateur
{
    /// <summary>
    /// Classe pour l'importation des marques
    /// </summary>
    public class IMarque : IBaseGeneral
    {
        public IMarque(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
		}

        public override TImp TypeImport
        {
            get { return TImp.Marque; }
        }

		public override string TitreTraitement
		{
			get { return LoadPack.Translate("Importation des marques"); }
		}

		public override string ActionTraitement
		{
			get { return LoadPack.Translate("Traitement des marques"); }
		}

		public override string Table
		{
			get { return "marque"; }
		}

		public override string Nom
		{
			get { return "nom"; }
		}

		public override string Code
		{
			get { return "code_marque"; }
		}

		protected override void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
		{
			// The country comes from the user's behaviour settings, not from the extracted data.
			Fields.Add(new Field("no_pays", _UserParams.Comportement.PaysDefaut));
		}

		protected override void AddInsert(_ImportBase ImportBase, Instruction Instruction)
		{
			// The link is keyed on _No_Fournisseur, which the base class holds. no_marque is given
			// an empty value here.
			InstInsLien InstInsLien = new InstInsLien("lienfourmarque", new Field[] { new Field("no_marque", ""), new Field("no_fournisseur", _No_Fournisseur) });
			Instruction.Instructions.Add(InstInsLien);
		}
	}
}

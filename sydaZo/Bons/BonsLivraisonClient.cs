/*
 * Builds the data of customer delivery notes: for each parcel, one row per order detail still
 * ordered after cancellations, with delivered quantity, quantity left to deliver, unit price incl.
 * tax and delivered amount. Parcels are given either as objects or as parcel numbers, which
 * OnBuild loads from the database only when no parcel object was given. OnBuild clears several
 * report options, rebuilds the schema through ConstructReportSchema and then fills the DataSet,
 * whose AddData arguments must follow that schema's levels and columns in order. The formatter
 * from CreateDefaultFormater reads Magasin and calls FindColis to get each bon's parcel.
 */
using System;
using InfosReaders;
using sydaZo.GestionCdes;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using RepGestionSQL;
using VReport;
using VReport.Configuration;
using VReport.Formaters;
using VReport.ReportDatas;
using VReport.Constantes;
using LoadResources;

namespace sydaZo.Bons
{
    public class BonsLivraisonClient : VReport.VReport
    {
        /// <summary>
        /// Shop whose name, address and phone fill the sender block of every printed bon; set by
        /// both constructors.
        /// </summary>
        public readonly InfosMagasin Magasin = null;
        /// <summary>
        /// Parcel numbers from the second constructor; read only by OnBuild, and only while _Colis
        /// is still empty.
        /// </summary>
        string[] _NoColis = new string[0];
        /// <summary>
        /// Starts empty so that OnBuild's length test decides whether parcels must be loaded from
        /// _NoColis.
        /// </summary>
        Colis[] _Colis = new Colis[0];
        /// <summary>
        /// Parcels already loaded by the caller; _NoColis stays empty, so OnBuild uses them as
        /// given.
        /// </summary>
        public BonsLivraisonClient(IParamsValues UserParams, InfosMagasin Magasin, params Colis[] Colis)
            : base(UserParams)
        {
            // we have to keep it in case of windows discharge...
            this.Magasin = Magasin;
            _Colis = Colis;
        }

        /// <summary>
        /// Only numbers are kept here, so FindColis finds nothing until OnBuild has loaded the
        /// parcels.
        /// </summary>
        public BonsLivraisonClient(IParamsValues UserParams, InfosMagasin Magasin, params string[] No_Colis)
            : base(UserParams)
        {
            // we have to keep it in case of windows discharge...
            this.Magasin = Magasin;
            _NoColis = No_Colis;
        }

        public override string ToString() { return LoadPack.Translate("Bons de livraison"); }
        public override VReport.Formaters.VReportFormater CreateDefaultFormater()
        { return new PFormatBonLivCli(this); }

        /// <summary>
        /// Linear search comparing each parcel's NoColis with Key.ToString(); returns the first
        /// match, or null when none matches. A null Key throws.
        /// </summary>
        public Colis FindColis(object Key)
        {
            foreach (Colis q in _Colis)
                if (q.NoColis == Key.ToString()) return q;
            return null;
        }

        /// <summary>
        /// OnBuild switches to these steps by index 0 and 1, so their order here must stay loading
        /// first, formatting second.
        /// </summary>
        public override void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
        {
            TraitmentToUpdate.Title = LoadPack.StringFormat("Edition des {0}", this.ToString());
            // create data access stats and description
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des données"),
                LoadPack.Translate("Téléchargement des informations et construction des bons..."), false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise en forme des données"),
                LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"), false));
        }

        protected override VReport.ReportDatas.DataSet OnBuild(ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, System.Globalization.CultureInfo RenderCulture)
        {
            BuildTraitment.Stats.ChangeToStep(0, 3); // create some operations count
            base.SetName(LoadPack.StringFormat("Edition des {0}", this.ToString()));

            // no primary sort
            this.Options &= ~ReportOptions.EnablePrimarySort;
            // do not create business
            this.Options &= ~ReportOptions.EnableBusiness;
            // do not create histogrammes
            this.Options &= ~ReportOptions.PrimaryHistogramme;
            // do not evaluate stats
            this.Options &= ~ReportOptions.EnableCalculStats;
            // do not create automatic agregat (sum line)
            this.Options &= ~ReportOptions.EnableAutomaticAgregate;
            // do not create automatic sort, because results are right already sorted in db
            this.Options |= ReportOptions.NoSort;

            // construct schema
            ConstructReportSchema(BuildTraitment, RenderCulture);

            // attach datas
            DataSet DS = new DataSet(BuildTraitment, SQLLink, this, RenderCulture);

            // load colis if needed
            if (_Colis.Length == 0) _Colis = Colis.CreateFromNosColis(BuildTraitment, SQLLink, UserParams, _NoColis);

            // Walks every detail of the parcel's whole order, so a detail not shipped in this
            // parcel still gets a row with 0 delivered and its remaining quantity. Example:
            // Qte_cde 5 and Qte_annul 2 give 3 > 0, so the row is kept; Qte_cde 5 and Qte_annul 5
            // give 0 and it is skipped.
            foreach (Colis C in _Colis)
                foreach (LigneCommandeClient L in C.Commande)
                    foreach (DetailLigneCommandeClient D in L)
                        if (D.Qte_cde - D.Qte_annul > 0) // Rajoutée car il arrivait que des lignes de commande
                        // totalement annulées soient ajoutées
                        {
                            DetailColis detailcolis = null;
                            // Finds the parcel line for this very order detail, compared with ==;
                            // the first match wins, and null means the detail is not in this
                            // parcel.
                            foreach (DetailColis detc in C)
                                if (detc.DetailCdeClient == D)
                                {
                                    detailcolis = detc;
                                    break;
                                }
                            // Three level keys (parcel number, product, detail number), then the
                            // seven columns in schema order. Example amount: QteLiv 2 at Pvuttc
                            // 19.90 gives 39.80; without a parcel line, quantity and amount are
                            // both 0.
                            DS.AddData(C.NoColis, D.LigneCdeClient.Produit.NoCritmod,
                                D.NoDetail, D.LigneCdeClient.Produit.CodeModele, D.LigneCdeClient.Produit.LibelleInternet,
                                D.Taille.Libelle, detailcolis == null ? 0 : detailcolis.QteLiv, D.Qte_restante,
                                D.Pvuttc, detailcolis == null ? 0 : detailcolis.QteLiv * D.Pvuttc);
                        }
            // Enters the formatting step and counts one operation, as no real work is tracked
            // there.
            BuildTraitment.Stats.ChangeToStep(1, 3);
            BuildTraitment.Stats.CurrentNbMade += 1; // simulate a call
            return DS;
        }

        /// <summary>
        /// Rebuilds the schema from scratch for one culture. A single pos counter orders
        /// everything, so the three levels get 0 to 2 and the seven columns 3 to 9.
        /// </summary>
        protected virtual void ConstructReportSchema(ProgressTraitment LoadTraitment, System.Globalization.CultureInfo Culture)
        {
            int pos;
            ColumnsDesc.Clear();
            LevelsDesc.Clear();
            DetailsDesc.Clear();
            Description[Culture] = LoadPack.Translate(Culture, "Bons de livraison");
            RefTitle[Culture] = LoadPack.Translate(Culture, "No Bon.");

            pos = 0;
            LevelParameter L = null;
            ColumnParameter C = null;

            // A) construct levels params

            // construct no_bon level
            L = new LevelParameter();
            // Top level keyed by parcel number; ProvideTotal gives each bon its own total line.
            L.UID = "{NO_BON}";
            L.Order = pos++;
            L.Type = ElementFieldType.CodeBon;
            L.Title[Culture] = LoadPack.Translate(Culture, "Bon");
            L.ProvideTotal = true;
            LevelsDesc.Add(L);

            L = new LevelParameter();
            // Product level without total, so no per-product subtotal is made.
            L.UID = "{NOCRITMOD}";
            L.Order = pos++;
            L.Type = ElementFieldType.Texte;
            L.Title[Culture] = LoadPack.Translate(Culture, "Produit");
            L.ProvideTotal = false;
            LevelsDesc.Add(L);

            // construct no level
            L = new LevelParameter();
            L.UID = "{NOLIGNE}";
            L.Order = pos++;
            L.Type = ElementFieldType.Texte;
            L.Title[Culture] = LoadPack.Translate(Culture, "Article");
            L.ProvideTotal = true;
            LevelsDesc.Add(L);

            // B) construct columns params

            // construct the main description column
            C = new ColumnParameter();
            C.UID = "{CODE_MODELE}";
            // Text columns use Invariant while quantities and the delivered amount use Sum, so bon
            // totals add those up but never unit prices.
            C.CreateNoFormulaColumns(ElementFieldType.Texte, VReportAgregatMode.Invariant);
            C.Order = pos++; C.ClearZeros = true;
            C.Title[Culture] = LoadPack.Translate(Culture, "Référence");
            C.TextTransformation = TextTransformations.Upper;
            C.NormalStyle.TextStyle = System.Drawing.FontStyle.Bold;
            C.ProvideTotal = true;
            ColumnsDesc.Add(C);

            C = new ColumnParameter();
            C.UID = "{DESC_MODELE}";
            C.CreateNoFormulaColumns(ElementFieldType.Texte, VReportAgregatMode.Invariant);
            C.Order = pos++; C.ClearZeros = true;
            C.Title[Culture] = LoadPack.Translate(Culture, "Description");
            C.TextTransformation = TextTransformations.CapitalizeAllWords;
            C.ProvideTotal = true;
            // Count is read before Add, so it equals this column's index: 1, as only the reference
            // column precedes it.
            AutoSizeableColumn = ColumnsDesc.Count; // next column will be autoamtically resized
            ColumnsDesc.Add(C);

            // construct the size column
            C = new ColumnParameter();
            C.UID = "{TAILLE}";
            C.CreateNoFormulaColumns(ElementFieldType.Texte, VReportAgregatMode.Invariant);
            C.Order = pos++; C.ClearZeros = true;
            C.Title[Culture] = LoadPack.Translate(Culture, "Taille");
            C.TextTransformation = TextTransformations.Upper;
            C.NormalStyle.TextStyle = System.Drawing.FontStyle.Bold;
            C.ProvideTotal = true;
            ColumnsDesc.Add(C);

            // column for delivered quantity
            C = new ColumnParameter();
            C.CreateNoFormulaColumns(ElementFieldType.Quantity, VReportAgregatMode.Sum);
            C.Order = pos++; C.ClearZeros = true;
            C.Title[Culture] = LoadPack.Translate(Culture, "Qté Livrée.");

            C.UID = "{QTY}";

            C.ProvideTotal = true;
            ColumnsDesc.Add(C);

            // column for quantity left to deliver
            C = new ColumnParameter();
            C.CreateNoFormulaColumns(ElementFieldType.Quantity, VReportAgregatMode.Sum);
            C.Order = pos++; C.ClearZeros = true;
            C.Title[Culture] = LoadPack.Translate(Culture, "Reste à Livrer");

            C.UID = "{QTYRAL}";

            C.ProvideTotal = true;
            ColumnsDesc.Add(C);

            // Column For PU TTC
            C = new ColumnParameter();
            C.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Invariant);
            C.Order = pos++; C.ClearZeros = true;
            C.Title[Culture] = LoadPack.Translate(Culture, "P.V.U. TTC");

            C.UID = "{PVUTTC}";

            C.ProvideTotal = true;
            ColumnsDesc.Add(C);

            // Column For delivered amount
            C = new ColumnParameter();
            // Summed per bon, giving the delivered amount shown in the bon's total line.
            C.CreateNoFormulaColumns(ElementFieldType.Money, VReportAgregatMode.Sum);
            C.Order = pos++; C.ClearZeros = true;
            C.Title[Culture] = LoadPack.Translate(Culture, "Montant livré");

            C.UID = "{PVTOTAL}";

            C.ProvideTotal = true;
            ColumnsDesc.Add(C);
        }
    }
}

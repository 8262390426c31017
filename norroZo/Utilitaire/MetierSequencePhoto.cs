/*
 * Manages a photo sequence record and its ordered list of photo rows, built on the
 * CMetier/TClassTable framework. NewClass builds the table tree: a sequencephoto root owning
 * listesequencephoto rows, each with a TPhoto child. Photos added from files or images are
 * resized, encoded and stored as base64 with an MD5 and a byte size, and each change marks the
 * cached photo count stale. Before a load, a SQL count sizes a progress counter, which every photo
 * implementation advances through the reading-context event. Saving renumbers the rows, then sends
 * a link-table update and a reorder block to the replicator before commit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using RepMetier;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using LoadResources;
using logger;
using IOLicence;

namespace norroZo.Utilitaire
{
    public class MetierSequencePhoto : CMetier
    {
        /// <summary>
        /// Serves both as the table key in ChampWhere and as the key for fetching the load
        /// condition in OnAvantLoad.
        /// </summary>
        private const string AliasSequencePhoto = "sequencephoto";

        /// <summary>
        /// Set by NewClass; the accessors dereference it without a null check.
        /// </summary>
        private TClassTable _SequencePhoto = null;
        private bool _OnePictureOnly = false;
        private IParamsValues _ParamsValues = null;
        /// <summary>
        /// Zero means GetPhotoMaxSize falls back to the user parameter.
        /// </summary>
        private int _PhotosSizeMax = 0;
        /// <summary>
        /// Load progress from 0 upward, computed as _CptPhoto * 100 / _NbPhoto in the
        /// reading-context handler.
        /// </summary>
        private int _PercentageLoad = 0;
        private int _NbPhoto = 0;
        private int _CptPhoto = 0;
        /// <summary>
        /// Set in OnAvantSauvegarde when an index changes or a row is deleted, and read after save
        /// to decide whether to send the reorder block.
        /// </summary>
        private bool _ModifOrdre = false;
        /// <summary>
        /// -1 marks the count as stale; loads, adds and deletes reset it so CountPhoto recomputes.
        /// </summary>
        private int _CacheCountPhoto = -1;
        /// <summary>
        /// Link target set by SetLien; a _NoRefLien of 0 means no link update is sent after save.
        /// </summary>
        private string _TableLien = "";
        private string _NomRefLien = "";
        private long _NoRefLien = 0L;

        public bool OnePictureOnly
        {
            get { return _OnePictureOnly; }
            set { _OnePictureOnly = value; }
        }

        public int PercentageLoad
        {
            get { return _PercentageLoad; }
        }

        public int PhotosSizeMax
        {
            get { return _PhotosSizeMax; }
            set { _PhotosSizeMax = value; }
        }

        public MetierSequencePhoto(IParamsValues ParamsValues)
        {
            base.TransactionClient = true;
            base.RepPriorities = DalvaFen.Constantes.RepPriorities.Normal;
            // With ConditionCoupureInstruction, this makes instruction blocks cut at each photo
            // instruction.
            base.TailleBlockInstructions = 1;
            _ParamsValues = ParamsValues;

            EvAvantLoad += OnAvantLoad;
            EvApresLoad += OnApresLoad;
            EvAvantSauvegarde += OnAvantSauvegarde;
            EvApresSauvegardeAvantCommit += OnApresSauvegardeAvantCommit;
        }

        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _SequencePhoto = new TClassTable(Parent, new Ref_SequencePhoto(), ContexteCMetier);
            // The row tree is replaced, so any cached count refers to old rows.
            _CacheCountPhoto = -1;
            return new TClassTable[] { _SequencePhoto };
        }

        protected override bool ConditionCoupureInstruction(Instructions InsTemp, Instruction InsEnCours)
        {
            // Signals a cut in the instruction stream at every instruction on the photo table.
            return InsEnCours.Table == "photo";
        }

        public int GetPhotoMaxSize()
        {
            // For example, 0 returns the DiaporamaInsertPhotoMaxSize parameter, while 800 returns
            // 800.
            if (_PhotosSizeMax == 0)
                return _ParamsValues.Comportement.DiaporamaInsertPhotoMaxSize;
            else
                return _PhotosSizeMax;
        }

        public string GetSequencePhotoNom()
        {
            return (string)_SequencePhoto["nom"];
        }

        public long GetSequencePhotoNoSequencePhoto()
        {
            // An unsaved sequence has no number yet, so this returns 0.
            if (_SequencePhoto["no_sequencephoto"] == null)
                return 0L;
            else
                return (long)_SequencePhoto["no_sequencephoto"];
        }

        public List<Photo> GetPhotos()
        {
            List<Photo> photos = new List<Photo>();
            // Only visible rows are read, and quarantined photos are deleted as a side effect, so
            // calling this marks them for removal at the next save.
            foreach (TClassTable ligne in _SequencePhoto.GetTables("listesequencephoto").A_Afficher)
            {
                TClassTable photo = ligne.GetTable("photo");
                if ((TypeQuarantaine)photo["quarantaine"] == TypeQuarantaine.DeQuarantaine)
                    photos.Add(new Photo(ligne));
                else
                    photo.Delete();
            }
            return photos;
        }

        public Photo GetPhoto(MagicNumber MagicPhoto)
        {
            return new Photo(_SequencePhoto.GetTables("listesequencephoto")[MagicPhoto]);
        }

        public List<string> GetNoPhotos()
        {
            List<string> noPhotos = new List<string>();
            foreach (TClassTable ligne in _SequencePhoto.GetTables("listesequencephoto").A_Afficher)
            {
                // Unlike GetPhotos and CountPhoto, this includes quarantined photos and deletes
                // nothing.
                noPhotos.Add(ligne.GetTable("photo")["no_photo"].ToString());
            }
            return noPhotos;
        }

        public int CountPhoto()
        {
            // Recounts only when stale; if enumeration throws, the cache stays at -1, this call
            // returns 0 and the next call retries.
            if (_CacheCountPhoto < 0)
            {
                int nombre = 0;
                try
                {
                    foreach (TClassTable ligne in _SequencePhoto.GetTables("listesequencephoto").A_Afficher)
                    {
                        TClassTable photo = ligne.GetTable("photo");
                        if ((TypeQuarantaine)photo["quarantaine"] == TypeQuarantaine.DeQuarantaine)
                            nombre++;
                    }
                    _CacheCountPhoto = nombre;
                }
                catch
                {
                    _CacheCountPhoto = -1;
                }
            }
            // A negative cache left by a failure is reported as 0.
            if (_CacheCountPhoto > 0)
                return _CacheCountPhoto;
            else
                return 0;
        }

        /// <summary>
        /// Links an existing photo record by number on the row itself; no image data is read or
        /// encoded.
        /// </summary>
        public MagicNumber AddPhoto(long No_Photo)
        {
            TClassTables lignes = _SequencePhoto.GetTables("listesequencephoto");
            TClassTable ligne = lignes.AddNewClassTable();
            ligne["no_photo"] = No_Photo;
            _CacheCountPhoto = -1;
            return ligne.MagicNumber;
        }

        public MagicNumber AddPhoto()
        {
            TClassTables lignes = _SequencePhoto.GetTables("listesequencephoto");
            TClassTable ligne = lignes.AddNewClassTable();
            _CacheCountPhoto = -1;
            return ligne.MagicNumber;
        }

        public MagicNumber AddPhoto(string FileName)
        {
            // An empty name yields null instead of a row.
            if (FileName == "")
                return null;

            try
            {
                // The source image is disposed when the block ends, after SetImage has encoded it.
                using (Image image = Image.FromFile(FileName))
                {
                    return AddPhoto(image);
                }
            }
            catch (OutOfMemoryException)
            {
                throw new UEG_Exception(16777379, new object[] { LoadPack.Translate("Fichier incompatible") });
            }
        }

        public MagicNumber AddPhoto(Image Photo)
        {
            TClassTables lignes = _SequencePhoto.GetTables("listesequencephoto");
            TClassTable ligne = null;

            // In single-picture mode the last visible row is reused, so the new image replaces the
            // old one; with no rows, a new one is created below.
            if (OnePictureOnly)
            {
                foreach (TClassTable existante in lignes.A_Afficher)
                {
                    ligne = existante;
                }
            }

            if (ligne == null)
            {
                ligne = lignes.AddNewClassTable();
            }

            // The cast holds because Ref_ListeSequencePhoto creates a TPhoto child for each row.
            TPhoto photo = (TPhoto)ligne.GetTable("photo");
            photo.SetImage(Photo, GetPhotoMaxSize());
            _CacheCountPhoto = -1;
            return ligne.MagicNumber;
        }

        public void DeletePhoto(long No_Photo)
        {
            MagicNumber magic = null;
            // Scans all rows, not only visible ones, matching the row-level no_photo that
            // AddPhoto(long) sets; only the first match is deleted.
            foreach (TClassTable ligne in _SequencePhoto.GetTables("listesequencephoto"))
            {
                if (ligne["no_photo"] != null && (long)ligne["no_photo"] == No_Photo)
                {
                    magic = ligne.MagicNumber;
                    break;
                }
            }

            // Deleting after the loop avoids changing the collection while it is being enumerated.
            if (magic != null)
            {
                _SequencePhoto.GetTables("listesequencephoto").Delete(magic);
                _CacheCountPhoto = -1;
            }
        }

        public void DeletePhoto(MagicNumber MagicListPhoto)
        {
            _SequencePhoto.GetTables("listesequencephoto").Delete(MagicListPhoto);
            _CacheCountPhoto = -1;
        }

        public void DeleteAllPhoto()
        {
            _SequencePhoto.GetTables("listesequencephoto").Delete();
            _CacheCountPhoto = -1;
        }

        public void DeleleSequencePhoto()
        {
            // OnApresSauvegardeAvantCommit checks A_Supprimer on this root to clear the link
            // column.
            _SequencePhoto.Delete();
        }

        public void SetSequencePhotoNom(string Nom)
        {
            // The name is normalised, so "  Vacances " is stored as "vacances"; a null name
            // throws.
            _SequencePhoto["nom"] = Nom.Trim().ToLower();
        }

        /// <summary>
        /// The row count does not change, so the count cache is left as is.
        /// </summary>
        public void SetSequencePhotoPhoto(MagicNumber MagicListPhoto, string FileName)
        {
            try
            {
                using (Image image = Image.FromFile(FileName))
                {
                    SetSequencePhotoPhoto(MagicListPhoto, image);
                }
            }
            catch (OutOfMemoryException)
            {
                throw new UEG_Exception(16777379, new object[] { LoadPack.Translate("Fichier incompatible") });
            }
        }

        public void SetSequencePhotoPhoto(MagicNumber MagicListPhoto, Image Photo)
        {
            TClassTable ligne = _SequencePhoto.GetTables("listesequencephoto")[MagicListPhoto];
            TPhoto photo = (TPhoto)ligne.GetTable("photo");
            photo.SetImage(Photo, GetPhotoMaxSize());
        }

        public void SetSequencePhotoPhotoPosition(MagicNumber MagicListPhoto, int Pos, bool Fixe)
        {
            // Moves the row; OnAvantSauvegarde later renumbers the index field to follow the row
            // order.
            _SequencePhoto.GetTables("listesequencephoto").SetTablePosition(MagicListPhoto, Pos, Fixe);
        }

        public void SetLien(string Table, string NomRef, long NoRef)
        {
            _TableLien = Table;
            _NomRefLien = NomRef;
            _NoRefLien = NoRef;
        }

        public void SetLien(string Table, string NomRef, string NoRef)
        {
            // Non-numeric text throws a FormatException, and null converts to 0, which disables
            // the link update.
            SetLien(Table, NomRef, Convert.ToInt64(NoRef));
        }

        public static MetierSequencePhoto LoadFromSequencePhoto(ContexteMetier Contexte, string No_SequencePhoto)
        {
            long noSequencePhoto;
            // A failed parse leaves 0, so the query filters on no_sequencephoto = 0; since the
            // number comes from a long, only digits reach the SQL text.
            long.TryParse(No_SequencePhoto, out noSequencePhoto);
            MetierSequencePhoto sequence = new MetierSequencePhoto(Contexte.UserParam);
            sequence.Load(Contexte, new ChampWhere[]
            {
                new ChampWhere(AliasSequencePhoto, string.Format("sequencephoto.no_sequencephoto = {0}", noSequencePhoto), "", ""),
                new ChampWhere("listesequencephoto", "", "listesequencephoto.index ASC", "")
            });
            return sequence;
        }

        public void Load(ContexteMetier Contexte, string No_SequencePhoto)
        {
            long noSequencePhoto;
            long.TryParse(No_SequencePhoto, out noSequencePhoto);
            base.Load(Contexte, new ChampWhere[]
            {
                new ChampWhere(AliasSequencePhoto, string.Format("sequencephoto.no_sequencephoto = {0}", noSequencePhoto), "", ""),
                new ChampWhere("listesequencephoto", "", "listesequencephoto.index ASC", "")
            });
        }

        public MetierSequencePhoto Clone()
        {
            // The copy gets fresh rows with re-encoded images and no sequence number or link;
            // GetPhotos also deletes quarantined photos in the source.
            MetierSequencePhoto copie = new MetierSequencePhoto(_ParamsValues);
            foreach (Photo photo in GetPhotos())
            {
                copie.AddPhoto(photo.Image);
            }
            copie.SetSequencePhotoNom(GetSequencePhotoNom());
            return copie;
        }

        public override List<int> ListCheckData()
        {
            List<int> erreurs = new List<int>();
            return erreurs;
        }

        public void SetRepPriorities(DalvaFen.Constantes.RepPriorities RepPriorities)
        {
            base.RepPriorities = RepPriorities;
        }

        private void OnAvantLoad(object sender, CMetier.ContexteMetierForLoadEventArgs e)
        {
            _CacheCountPhoto = -1;
            _PercentageLoad = 0;
            // Starts at 1 so the percentage division cannot divide by zero when no condition is
            // found.
            _NbPhoto = 1;
            _CptPhoto = 0;

            string condition = e.ReturnCondition(AliasSequencePhoto);
            if (condition != "")
            {
                // The condition on the sequencephoto alias is rewritten for the row table, so
                // "sequencephoto.no_sequencephoto = 12" becomes "l.no_sequencephoto = 12" and
                // counts that sequence's photo rows.
                SQLDirectReader reader = new SQLDirectReader(e.ContexteMetier.Pool, string.Format("SELECT COUNT(no_photo) FROM listesequencephoto AS l WHERE {0}", condition.Replace("sequencephoto.", "l.")));
                reader.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
                {
                    if (SqlDataResult.DataReader.Read())
                        _NbPhoto = SqlDataResult.DataReader.GetInt32(0);
                };
                reader.Execute(e.ContexteMetier.ProgressTraitment, new object[0]);
            }

            // A sequence with no photos would otherwise make the division below divide by zero.
            if (_NbPhoto == 0)
                _NbPhoto = 1;

            e.ContexteDeLecture.EvContexteDeLecture += (object sender2, EventArgs e2) =>
            {
                _CptPhoto++;
                // For example, 3 events out of 4 counted photos gives 75; more events than counted
                // rows would push it past 100.
                _PercentageLoad = _CptPhoto * 100 / _NbPhoto;
            };
        }

        private void OnApresLoad(object sender, CMetier.ContexteMetierForLoadEventArgs e)
        {
            _CacheCountPhoto = -1;
        }

        private void OnAvantSauvegarde(object sender, CMetier.ContexteMetierEventArgs e)
        {
            int index = 0;
            // The index is renumbered without gaps over the rows not marked for deletion, in
            // enumeration order; for rows A, deleted B and C, A gets 0 and C gets 1.
            foreach (TClassTable ligne in _SequencePhoto.GetTables("listesequencephoto"))
            {
                if (!ligne.A_Supprimer)
                {
                    ligne["index"] = index++;
                    if (ligne.GetIsModifDonnee("index"))
                        _ModifOrdre = true;
                }
                else
                    _ModifOrdre = true;
            }
        }

        private void OnApresSauvegardeAvantCommit(object sender, CMetier.ContexteMetierNoReturnsEventArgs e)
        {
            Instructions instructions = new Instructions();

            // The link row is only updated when SetLien gave a nonzero number.
            if (_NoRefLien != 0L)
            {
                Instruction instruction = null;
                if (_SequencePhoto.A_Supprimer)
                {
                    // "%nil%" clears the link column on the linked row when the sequence is
                    // deleted.
                    instruction = new InsUpdateMagic(_TableLien, new Field[] { new Field("no_sequencephoto", "%nil%") }, _NoRefLien.ToString());
                }
                else
                {
                    Fields champs = new Fields();
                    // A new sequence has no number yet, so its magic field lets the replicator
                    // fill in the number that will be assigned; otherwise the known number is
                    // used, or the column is cleared.
                    MagicField magicField = _SequencePhoto.GetMagicField("no_sequencephoto");
                    if (magicField != null)
                        champs.Add(magicField);
                    else if (_SequencePhoto["no_sequencephoto"] != null)
                        champs.Add(new Field("no_sequencephoto", (long)_SequencePhoto["no_sequencephoto"]));
                    else
                        champs.Add(new Field("no_sequencephoto", "%nil%"));
                    instruction = new InsUpdateMagic(_TableLien, champs, _NoRefLien.ToString());
                }
                instructions.Add(instruction);
            }

            if (_ModifOrdre)
            {
                List<Fields> lignes = new List<Fields>();
                foreach (TClassTable ligne in _SequencePhoto.GetTables("listesequencephoto"))
                {
                    // Every row is included, deleted ones too, with fields built by AutoFields for
                    // this save context.
                    lignes.Add(ligne.AutoFields(e.ContexteDeSauvegarde, true));
                }
                InstBlockLienMagic block = new InstBlockLienMagic("listesequencephoto", lignes.ToArray(), "no_sequencephoto");
                instructions.Add(block);
            }

            // Instructions are sent even when empty, and the handle returned is added to
            // NoReturns.
            e.NoReturns.Add(e.ContexteMetier.SendToReplicateur(instructions, base.RepPriorities, base.JobTypes, null));
        }

        /// <summary>
        /// Read-only view over one list row and its TPhoto child, with MagicRef identifying the
        /// row.
        /// </summary>
        public class Photo
        {
            private TPhoto _Photo;
            private TClassTable _ListeSequencePhoto;

            public MagicNumber MagicRef
            {
                get { return _ListeSequencePhoto.MagicNumber; }
            }

            internal Photo(TClassTable listesequencephoto)
            {
                _ListeSequencePhoto = listesequencephoto;
                _Photo = (TPhoto)listesequencephoto.GetTable("photo");
            }

            public string MD5
            {
                get { return (string)_Photo["md5"]; }
            }

            public int Size
            {
                // The cast throws if size is null.
                get { return (int)_Photo["size"]; }
            }

            public string Data
            {
                get { return (string)_Photo["data"]; }
            }

            public Image Image
            {
                // Decoded lazily by TPhoto from the stored base64 data.
                get { return _Photo.Image; }
            }

            public long No_Photo
            {
                get
                {
                    if (_Photo["no_photo"] == null)
                        return 0L;
                    else
                        return (long)_Photo["no_photo"];
                }
            }

            public TypeQuarantaine Quarantaine
            {
                get { return (TypeQuarantaine)_Photo["quarantaine"]; }
            }
        }

        private class Ref_SequencePhoto : TRefTable
        {
            public Ref_SequencePhoto()
                : base("sequencephoto")
            {
                base.EvConstruction += (object sender, TRefTable.EventArgsConstruction e) =>
                {
                    new TClassTables(e.Parent, new Ref_ListeSequencePhoto());
                    // quarantaine is forced to read access and the default name is the translated
                    // "Diaporama".
                    e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "quarantaine" });
                    e.Parent.SetLecture("nom", LoadPack.Translate("Diaporama"));
                };
            }
        }

        private class Ref_ListeSequencePhoto : TRefTable
        {
            public Ref_ListeSequencePhoto()
                : base("listesequencephoto")
            {
                // Row writes are manual, which fits the explicit block that
                // OnApresSauvegardeAvantCommit builds for these rows.
                TypeInsWrite = TypeInsWrite.Manuel;
                base.EvConstruction += (object sender, TRefTable.EventArgsConstruction e) =>
                {
                    new TPhoto(e.Parent);
                };
            }
        }

        private class TPhoto : TClassTable
        {
            private Image _Image = null;

            public Image Image
            {
                get
                {
                    if (_Image == null)
                    {
                        // Decoded once from the base64 data column and then cached; SetImage
                        // replaces the cached image.
                        _Image = StringSQL.ImgFromSQL((string)base["data"]);
                    }
                    return _Image;
                }
            }

            public TPhoto(TClassTable Parent)
                : base(Parent, new Ref_Photo())
            {
                base.EvImplementation += (object sender, RepMetier.ContexteDeLecture.ContexteDeLectureEventArgs e) =>
                {
                    // Each photo implementation raises the reading-context event, which advances
                    // the load percentage set up in OnAvantLoad.
                    e.ContexteDeLecture.OnEvContexteDeLecture();
                };
            }

            public void SetImage(Image Image, int TailleMax)
            {
                // The resized image replaces the cache, so Image returns it without decoding.
                _Image = LoadPack.RetailImg(Image, TailleMax);
                using (MemoryStream flux = new MemoryStream())
                {
                    ImageFormat format = ImageFormat.Jpeg;
                    // GIF, PNG and icon formats are kept, and any other format, such as BMP, is
                    // saved as JPEG.
                    if (_Image.RawFormat.Guid == ImageFormat.Gif.Guid || _Image.RawFormat.Guid == ImageFormat.Png.Guid || _Image.RawFormat.Guid == ImageFormat.Icon.Guid)
                    {
                        format = _Image.RawFormat;
                    }
                    _Image.Save(flux, format);
                    byte[] donnees = flux.ToArray();
                    // The hash and the size cover the encoded bytes, so a base64 string of 4000
                    // bytes of data records a size of 4000; quarantaine is reset to 0.
                    string hash = Md5Hash.HexaHash(donnees);
                    base["data"] = Convert.ToBase64String(donnees);
                    base["md5"] = hash;
                    base["size"] = donnees.Length;
                    base["quarantaine"] = 0;
                    base.SetCreation();
                }
            }
        }

        private class Ref_Photo : TRefTable
        {
            public Ref_Photo()
                : base("photo")
            {
                TypeInsWrite = TypeInsWrite.Normal;
                base.EvConstruction += (object sender, TRefTable.EventArgsConstruction e) =>
                {
                    // last_modified is forced to read access on every photo row.
                    e.Parent.Comportement.Force(TypeRW.Lecture, new string[] { "last_modified" });
                };
            }
        }
    }
}

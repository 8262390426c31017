/*
 * Holds a typed, XML-serializable list of Instruction objects, and its XmlInclude attributes let
 * XmlSerializer write and read every listed concrete instruction type under one root. Each insert
 * into the list sets that instruction's Parent to the list. Saving uses XmlSerializer over an
 * XmlTextWriter: compact through SaveAsXML and ToXml, or re-indented through SaveToHumanXmlStream.
 * Loading from a string first tries the current root ArrayOfInstruction, then the older
 * OldInstructions root ArrayOfInstruction1. Failures become null, except in the last attempt of
 * LoadFromXMLWithError. A static entry point empties the caches held by several instruction and
 * helper classes.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;

using TemplateObjet;
using RepGestionSQL;

using DalvaFen;
using System.Xml;
using RepGestionBase.Utilitaire;
using System.IO;
using System.Xml.Schema;

namespace RepGestionBase.Replication
{
	/// <SUMMARY>
    /// Liste d'instructions
    /// </SUMMARY>
	[Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(InstPlantAchat))]
	[System.Xml.Serialization.XmlInclude(typeof(InstDeleteLien))]
	[System.Xml.Serialization.XmlInclude(typeof(InstInsLien))]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionDeleteWithCondition))]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionUpdateWithCondition))]
	[System.Xml.Serialization.XmlInclude(typeof(InstInsToUpdate))]
	[System.Xml.Serialization.XmlInclude(typeof(InstQuanrantaineWithCondition))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajDetvte))]
	[System.Xml.Serialization.XmlInclude(typeof(InstInsToLog))]
	[System.Xml.Serialization.XmlInclude(typeof(InstInsertArticleTra))]
	[System.Xml.Serialization.XmlInclude(typeof(InstGeneralResync))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajClient))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajBon))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajCarte))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajPAMP))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajPrix))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajCde))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajInvCode))]
	[System.Xml.Serialization.XmlInclude(typeof(InstSuppMouvement))]
	[System.Xml.Serialization.XmlInclude(typeof(InstArticle))]
	[System.Xml.Serialization.XmlInclude(typeof(InstCommande))]
	[System.Xml.Serialization.XmlInclude(typeof(InstGencod))]
	[System.Xml.Serialization.XmlInclude(typeof(RefXMLField))]
	[System.Xml.Serialization.XmlInclude(typeof(AutoIncrementStringField))]
	[System.Xml.Serialization.XmlInclude(typeof(UField))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajArticle))]
	[System.Xml.Serialization.XmlInclude(typeof(IUDetPlan))]
	[System.Xml.Serialization.XmlInclude(typeof(InsInsertMagic))]
	[System.Xml.Serialization.XmlInclude(typeof(GenerationInst))]
	[System.Xml.Serialization.XmlInclude(typeof(GenPlan))]
	[System.Xml.Serialization.XmlInclude(typeof(InstPostMail))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajPrix_M))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajPAMP_M))]
	[System.Xml.Serialization.XmlInclude(typeof(InsCodeLienClient))]
	[System.Xml.Serialization.XmlInclude(typeof(InstQuarantaineMasse))]
	[System.Xml.Serialization.XmlInclude(typeof(InstDoublon))]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionUpdateMasse))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMaj))]
	[System.Xml.Serialization.XmlInclude(typeof(InstArticleSansPrix))]
	[System.Xml.Serialization.XmlInclude(typeof(InstMajCdeCli))]
	[System.Xml.Serialization.XmlInclude(typeof(InstAnnulationCdeCli))]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionTache))]
	[System.Xml.Serialization.XmlInclude(typeof(DupliqueArticle))]
	[System.Xml.Serialization.XmlInclude(typeof(InstUpdateMagasin))]
	[System.Xml.Serialization.XmlInclude(typeof(InstPrepaInventaire))]
	[System.Xml.Serialization.XmlInclude(typeof(InstInsertToUpdateMagic))]
	[System.Xml.Serialization.XmlInclude(typeof(InstInsertLienMagic))]
	[System.Xml.Serialization.XmlInclude(typeof(InsUpdateMagic))]
	[System.Xml.Serialization.XmlInclude(typeof(InsUpdateConditionMagic))]
	[System.Xml.Serialization.XmlInclude(typeof(InstrCleanRep))]
	[System.Xml.Serialization.XmlInclude(typeof(InstBlockLienMagic))]
	[System.Xml.Serialization.XmlInclude(typeof(InsAddSolde))]
	[XmlRoot("ArrayOfInstruction")]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionDelete))]
    [System.Xml.Serialization.XmlInclude(typeof(InstUpdateNoInterne))]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionIU))]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionInsert))]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionUpdate))]
	[System.Xml.Serialization.XmlInclude(typeof(Instruction))]
	[System.Xml.Serialization.XmlInclude(typeof(InstructionQuarantaine))]
	[System.Xml.Serialization.XmlInclude(typeof(InstInsertMagasin))]
	[System.Xml.Serialization.XmlInclude(typeof(InstPublishCritmod))]
    [System.Xml.Serialization.XmlInclude(typeof(InstInsNotExist))]
	public class Instructions : System.Collections.CollectionBase
	{
		// Marked both NonSerialized and XmlIgnore, so neither binary nor XML serialization writes
		// this reference.
		[NonSerialized, XmlIgnore]
		protected internal Instruction InstructionParent = null;
		
		// XmlSerializer needs this public parameterless constructor to build the list while
		// deserializing.
		public Instructions()
		{
		}
		
		// The setter goes through CollectionBase, which calls OnValidate and OnSet, so a null or
		// non-Instruction value throws ArgumentException; Parent is assigned only by
		// OnInsertComplete, not on replacement.
		public Instruction this[int index]
		{
			get { return (Instruction)this.List[index]; }
			set { this.List[index] = value; }
		}
		
		// Returns the new item's index; the insert hooks run first, so the item's Parent is
		// already this list when the call returns.
		public int Add(Instruction value)
		{
			return this.List.Add(value);
		}

        // Each element is validated and added one at a time, so a null element throws after the
        // earlier ones are already in the list; a null array throws when foreach starts.
        public void Add(Instruction[] value)
        {
            foreach (Instruction Instr in value)
                this.List.Add(Instr);
        }

		// Items stay in the source list too, but their Parent now points to this list; passing
		// this same list throws, because its own enumerator sees the list change under it.
		public void Add(Instructions value)
		{
			foreach (Instruction Instr in value)
				this.List.Add(Instr);
		}
		
		public int IndexOf(Instruction value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, Instruction value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(Instruction value)
		{
			this.List.Remove(value);
		}

		public bool Contains(Instruction value)
		{
			// If value is not of type Instruction, this will return false.
			return (this.List.Contains(value));
		}
		
		// The cast cannot fail here because OnValidate and OnInsert have already rejected anything
		// that is not an Instruction.
		protected override void OnInsertComplete(int index, Object value)
		{
			(value as Instruction).Parent = this;
			base.OnInsertComplete(index, value);
		}
		
		// Also rejects null, since "null is Instruction" is false; the check runs before the item
		// is stored.
		protected override void OnInsert(int index, Object value)
		{
			if (!(value is Instruction))
				throw new System.ArgumentException("value must be of type Instruction.", "value");
		}

		// Remove of an item that is not in the list does nothing, but a non-Instruction or null
		// argument throws here first.
		protected override void OnRemove(int index, Object value)
		{
			if (!(value is Instruction))
				throw new System.ArgumentException("value must be of type Instruction.", "value");
		}
		
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (!(newValue is Instruction))
				throw new System.ArgumentException("newValue must be of type Instruction.", "newValue");
		}
		
		// CollectionBase calls this before Add, Insert, Remove and set, so it is the first of
		// these guards to throw for a wrong type.
		protected override void OnValidate(Object value)
		{
			if (!(value is Instruction))
				throw new System.ArgumentException("value must be of type Instruction.");
		}

		// The output is UTF-8 on one line: Indentation only applies when Formatting is Indented,
		// which is never set here. The stream stays open for the caller.
		public void SaveAsXML(System.IO.Stream s)
		{
			System.Xml.XmlTextWriter writer = new XmlTextWriter(s,System.Text.Encoding.UTF8);
			writer.Indentation = 0;
			// The serializer is built from the runtime type, so an OldInstructions instance is
			// written under its own root ArrayOfInstruction1 with its shorter include list.
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			serializer.Serialize(writer,this);
		}
		
		// Same as the stream overload, but the encoding named in the XML declaration comes from
		// the TextWriter; for the StringWriter in ToXml that is UTF-16.
		public void SaveAsXML(System.IO.TextWriter s)
		{
			System.Xml.XmlTextWriter writer = new XmlTextWriter(s);
			writer.Indentation = 0;
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			serializer.Serialize(writer,this);
		}

		// Serializes compactly through ToXml, parses the result into an XmlDocument, and writes it
		// again with four-space indentation. CloseOutput false keeps the caller's writer open when
		// the using block disposes the XmlWriter.
		public void SaveToHumanXmlStream(TextWriter Stream)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(ToXml());

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = false;
            settings.Encoding = Stream.Encoding;
            settings.NewLineOnAttributes = false;
            settings.Indent = true;
            settings.IndentChars = "    ";

            using (XmlWriter writer = XmlWriter.Create(Stream, settings))
                document.Save(writer);
        }

        // Returns null on any failure and, unlike the string overload, never retries with the
        // older root.
        public static Instructions LoadFromXML(System.IO.Stream s)
        {
            return LoadFromXML(s,typeof(Instructions));
        }
		
        public static Instructions LoadFromXML(System.IO.TextReader s)
        {
            return LoadFromXML(s,typeof(Instructions));
        }

        // Lecteur XML sans traitement de DTD ni résolution d'entités externes
        private static XmlTextReader CreateSafeReader(XmlTextReader reader)
        {
            // Insignificant whitespace is dropped, and Normalization also rejects characters that
            // XML does not allow. A DOCTYPE raises an error, which the catch-all loaders turn into
            // null.
            reader.WhitespaceHandling = WhitespaceHandling.Significant;
            reader.Normalization = true;
            reader.DtdProcessing = DtdProcessing.Prohibit;
            reader.XmlResolver = null;
            return reader;
        }

        // The type t decides which root element and which include list are accepted. Malformed
        // XML, a wrong root or a prohibited DTD all end in the empty catch and give null. The
        // reader is not closed here.
        protected static Instructions LoadFromXML(System.IO.Stream s, Type t)
        {
            XmlSerializer serializer = new XmlSerializer(t);
            try
            {
                // The cast holds for both accepted types, because OldInstructions derives from
                // Instructions.
                return (Instructions)serializer.Deserialize(CreateSafeReader(new XmlTextReader(s)));
            }
            catch { return null; }
        }

        protected static Instructions LoadFromXML(System.IO.TextReader s, Type t)
        {
            XmlSerializer serializer = new XmlSerializer(t);
            try
            {
                return (Instructions)serializer.Deserialize(CreateSafeReader(new XmlTextReader(s)));
            }
            catch { return null; }
        }
  
        protected static Instructions LoadFromXMLWithError(System.IO.TextReader s, Type t)
        {
            //Ne pas intercepter d'exception
            XmlSerializer serializer = new XmlSerializer(t);
            // Any parse or type error reaches the caller, which lets LoadFromXMLWithError report
            // why loading failed.
            return (Instructions)serializer.Deserialize(CreateSafeReader(new XmlTextReader(s)));
        }


        // Example: text rooted at ArrayOfInstruction1 fails the first attempt because of the root
        // mismatch, so the result is null; the second attempt then returns an OldInstructions
        // typed as Instructions. A null DonneeXml throws ArgumentNullException from StringReader,
        // outside any catch.
        public static Instructions LoadFromXML(string DonneeXml)
        {
            Instructions Instrs = LoadFromXML(new StringReader(DonneeXml), typeof(Instructions));
			
            // Si Chargement impossible on teste le chargement des anciens fichiers Instruction
            if(Instrs == null) Instrs = LoadFromXML(new StringReader(DonneeXml), typeof(OldInstructions));
            
            return Instrs;
        }

        // The third attempt repeats the current-format parse without a catch, so the exception
        // raised is the one for ArrayOfInstruction, not for the older root. When the first attempt
        // succeeds, nothing is thrown.
        public static Instructions LoadFromXMLWithError(string DonneeXml)
        {
            Instructions Instrs = LoadFromXML(new StringReader(DonneeXml), typeof(Instructions));

            // Si Chargement impossible on teste le chargement des anciens fichiers Instruction
            if (Instrs == null) Instrs = LoadFromXML(new StringReader(DonneeXml), typeof(OldInstructions));

            // Dernier essai en laissant remonter l'erreur de chargement
            if (Instrs == null) Instrs = LoadFromXMLWithError(new StringReader(DonneeXml), typeof(Instructions));

            return Instrs;
        }

		// Because a StringWriter is used, the returned text declares UTF-16 even though the Stream
		// overload writes UTF-8.
		public string ToXml()
		{
			StringWriter writer = new StringWriter();
			this.SaveAsXML(writer);
			return writer.ToString();
		}
		
		// True only when AutoObject.StaticCompareTo returns 0 for the two lists.
		public bool IsSame(Instructions Other)
		{
			return TemplateObjet.AutoObject.StaticCompareTo(this,Other) == 0;
		}
        
        // Static and instance-free: it only calls the static ClearBuffer of each listed class, and
        // it runs them in this order.
        public static void AppeleMoiApresRestauration()
        {
            // On Efface les buffers au cas où l'on ait quelques idées farfelues !
            InstInsToLog.ClearBuffer();
            InstructionIU.ClearBuffer();
            InstructionInsert.ClearBuffer();
            AutoCodeBarres.ClearBuffer();
            
            // La fonction clear buffer efface les données en cache !
            AutoMulti.ClearBuffer();
            Instruction.ClearBuffer();
			
            ContexteMetier.ClearBuffer();
        }
	}

	/// <SUMMARY>
    /// Liste d'instructions correspond à générations d'instructions 0.9.0
    /// </SUMMARY>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(IUDetPlan))]
    [System.Xml.Serialization.XmlInclude(typeof(InstGeneralResync))]
    [System.Xml.Serialization.XmlInclude(typeof(Instruction))]
    [System.Xml.Serialization.XmlInclude(typeof(InstructionIU))]
    [System.Xml.Serialization.XmlInclude(typeof(InstructionInsert))]
    [System.Xml.Serialization.XmlInclude(typeof(InstructionUpdate))]
    [System.Xml.Serialization.XmlInclude(typeof(InstructionDelete))]
    [System.Xml.Serialization.XmlInclude(typeof(InstructionQuarantaine))]
    [System.Xml.Serialization.XmlInclude(typeof(InstInsertMagasin))]
    [System.Xml.Serialization.XmlInclude(typeof(InstPublishCritmod))]
    [System.Xml.Serialization.XmlInclude(typeof(InstInsNotExist))]
    [System.Xml.Serialization.XmlInclude(typeof(InstUpdateNoInterne))]
    [System.Xml.Serialization.XmlInclude(typeof(InstDeleteLien))]
    [System.Xml.Serialization.XmlInclude(typeof(InstInsLien))]
    [System.Xml.Serialization.XmlInclude(typeof(InstructionDeleteWithCondition))]
    [System.Xml.Serialization.XmlInclude(typeof(InstructionUpdateWithCondition))]
    [System.Xml.Serialization.XmlInclude(typeof(InstInsToUpdate))]
    [System.Xml.Serialization.XmlInclude(typeof(InstQuanrantaineWithCondition))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajDetvte))]
    [System.Xml.Serialization.XmlInclude(typeof(InstInsToLog))]
    [System.Xml.Serialization.XmlInclude(typeof(InstInsertArticleTra))]
    [System.Xml.Serialization.XmlInclude(typeof(InstCommande))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajClient))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajBon))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajCarte))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajPAMP))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajPrix))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajCde))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajInvCode))]
    [System.Xml.Serialization.XmlInclude(typeof(InstSuppMouvement))]
    [System.Xml.Serialization.XmlInclude(typeof(InstArticle))]
    [System.Xml.Serialization.XmlInclude(typeof(InstPlantAchat))]
    [System.Xml.Serialization.XmlInclude(typeof(InstGencod))]
    [System.Xml.Serialization.XmlInclude(typeof(RefXMLField))]
    [System.Xml.Serialization.XmlInclude(typeof(UField))]
    [System.Xml.Serialization.XmlInclude(typeof(InstMajArticle))]
    [System.Xml.Serialization.XmlInclude(typeof(InstPostMail))]
    [System.Xml.Serialization.XmlInclude(typeof(GenerationInst))]
    [System.Xml.Serialization.XmlInclude(typeof(GenPlan))]
    [XmlRoot("ArrayOfInstruction1")]
    public class OldInstructions : Instructions
    {
        // Any direct use produces a compiler warning, while XmlSerializer still calls this
        // constructor when LoadFromXML(string) falls back to the root ArrayOfInstruction1.
        [Obsolete("Ne pas utiliser cette version de Instructions !")]
        public OldInstructions()
            : base()
        {
        }
    }
}

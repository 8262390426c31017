using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TemplateObjet;
using RepGestionSQL;
using DalvaFen;
using NetworkLayer.Comm;
using logger;
using RepGestionBase.Replication;

namespace RepGestionBase.Replication
{   [XmlInclude(typeof(AutoCode))]
    [XmlInclude(typeof(AutoMulti))]
    [XmlInclude(typeof(AutoNumFacture))]
    [XmlInclude(typeof(AutoCalCul))]
    [XmlInclude(typeof(AutoCodeBarres))]
    [Serializable]
    public class AutoCalCuls : List<AutoCalCul>
    {   public AutoCalCuls()
        {   }
    }
}

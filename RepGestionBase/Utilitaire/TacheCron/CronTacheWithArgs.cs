/*
 * Exposes a task's typed configuration as XML text through Config. Setting an empty string creates
 * a default TypeConf, and any other text is parsed with LoadFromXML. The getter serialises
 * _Configuration, so Config must be set before it is read.
 */
using TemplateObjet;
using NetworkLayer.Comm;
using RepGestionSQL;
using DalvaFen;
using logger;

namespace RepGestionBase.Utilitaire.TacheCron
{
    public abstract class CronTacheWithArgs<TypeConf> : CronTache
        where TypeConf : TemplateObjet.SerializableXml<TypeConf>, new()
    {   protected TypeConf _Configuration;

        public override string Config
        {   get
            {   string Retour;

                Retour = _Configuration.ToXml();
                return Retour;
            }
            set
            {   if (value.Length > 0)
                    _Configuration = TemplateObjet.SerializableXml<TypeConf>.LoadFromXML(value);
                else
                    _Configuration = new TypeConf();
            }
        }
    }
}

/*
 * XML-serializable task arguments holding the counter options TacheCompter reads.
 */
namespace melnoZo
{
    public class CronArgsCompter : TemplateObjet.SerializableXml<CronArgsCompter>
    {
        public OptionCompter OptionCompter = new OptionCompter();
    }

   
}

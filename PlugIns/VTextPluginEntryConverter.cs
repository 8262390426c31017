/*
 * Type converter that reports string support in both directions and turns a PluginEntry into its
 * GetUniqueIdentifier text; other destination types go to the base converter.
 */
using System;
using IOLicence;
using LoadResources;
using System.ComponentModel;
using logger;
using TemplateObjet.Interfaces;

namespace PlugIns
{
    public class VTextPluginEntryConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The value must be a PluginEntry or the cast throws; an entry without a type
                // gives "".
                return ((PluginEntry)value).GetUniqueIdentifier();
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }

}

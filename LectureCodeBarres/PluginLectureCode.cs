/*
 * Behaviour plugin that gives its base an empty name and the given type.
 */
using System;
using PlugIns;
using PlugIns.Addons;

namespace LectureCodeBarres
{
    public class PluginLectureCode : PluginComportement
    {
        public PluginLectureCode(Type Type)
            : base("",Type)
        {
        }
    }
}

/*
 * Turns a replication error message into an exception. The exception text comes from the RepError
 * XML carried in StrErr when it parses; otherwise it is StrErr itself, or the answer code when
 * StrErr is empty. The parsed RepError is also kept for GetFormated.
 */
using System;

namespace RepGestionBase
{
    public class RepException : Exception
    {
        public RepClient.RepMessage DistantMsg;
        /// <summary>
        /// Stays null when StrErr does not deserialize as a RepError, so only messages carrying
        /// that XML fill it.
        /// </summary>
        public DalvaFen.RepError RepError = null;
        public RepException(RepClient.RepMessage ErrMsg)
            : base(Format(ErrMsg))
        {
            DistantMsg = ErrMsg;
            try
            {
                RepError = TemplateObjet.SerializableXml<DalvaFen.RepError>.LoadFromXML(ErrMsg.StrErr);
            }
            catch { } // Current version of client (<= 3.0.4.0) can't understand RepError, providing or not, they return AdditionalInfo
        }
        private static string Format(RepClient.RepMessage Message)
        {
            try
            {
                DalvaFen.RepError err = TemplateObjet.SerializableXml<DalvaFen.RepError>.LoadFromXML(Message.StrErr);
                // A base error with a SQL error type gives BaseStringError; every other parsed
                // error gives BaseStringRawError.
                if (err != null)
                {
                    if (err.BaseError)
                    {
                        // If base error don't have sql error code then return only the RawError without Sql error code tag
                        if (err.BaseTypeError != DalvaFen.StringSQL.SqlCommonError.NotSpecified)
                            return err.BaseStringError;
                        return err.BaseStringRawError;
                    }
                    else
                    {
                        return err.BaseStringRawError; 
                    }
                }
            }
            catch { }
            // Reached when StrErr is not a RepError or cannot be parsed; an empty StrErr falls
            // back to the answer code's name.
            if (Message.StrErr != "") return Message.StrErr;
            else                      return Message.AnswerCode.ToString();
        }
        /// <summary>
        /// Depends on RepError, which the constructor sets only when StrErr parsed.
        /// </summary>
        public string GetFormated(string StartOfEachLine)
        {
            return RepError.GetFormated(StartOfEachLine);
        }
    }
}

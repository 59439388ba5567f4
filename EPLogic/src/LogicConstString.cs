/*
 * String literal of a logic expression. LogicItem.ParseVariable builds one from a token that
 * starts with a double quote, strips the quotes, and keeps the text in sValue. GetDataType reports
 * string, so LogicExpItem.Evaluate tries the numeric comparison, then the date comparison, then
 * the string comparison on it. Serialization stores the text under key "d" after the base fields,
 * and Clone fills a new instance through Copy.
 */
using System;
using CyvoLix;

namespace EPLogic
{
    /// <summary>
    /// <para>LogicVariable 객체에서 파생된 것으로 로직수식에서 문자열를 나타냅니다.</para>
    /// </summary>
    [Serializable]
    public class LogicConstString : LogicVariable, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// <para>Value 속성을 수행하는 보조기억.</para>
        /// </summary>
        public string sValue = "";

        /// <summary>
        /// <para>LogicConstString 객체를 만듭니다.</para>
        /// </summary>
        public LogicConstString()
        {
            // NOP
        }

        public override Type GetDataType()
        {
            return typeof(string);
        }

        public override object Value
        {
            get
            {
                return sValue;
            }
            set
            {
                // value.ToString() throws on null, so Value cannot be set to null; any other
                // object is stored as its string form, e.g. 12.5 becomes "12.5".
                sValue = value.ToString();
            }
        }

        public override string ToString()
        {
            return sValue;
        }

        /// <summary>
        /// <para>현재 객체를 평가합니다. 현재 수치(this.Value)를 clsProperty.ToBool() 한 결과를 반환합니다.</para>
        /// </summary>
        public override bool Evaluate()
        {
            return clsProperty.ToBool(this.Value);
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This is the same key "d" that LogicConstNumber uses, but it is read back here with
            // GetString.
            info.AddValue("d", sValue);
        }
        protected LogicConstString(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            sValue = info.GetString("d");
        }

        public override object Clone()
        {
            LogicConstString l = new LogicConstString();
            l.Copy(this);
            return l;
        }

        public override void Copy(LogicExpBase src)
        {
            base.Copy(src);
            LogicConstString l = src as LogicConstString;
            // A source of another type copies only the base fields and leaves sValue as it was.
            if (l != null)
            {
                sValue = l.sValue;
            }
        }
    }
}

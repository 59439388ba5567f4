/*
 * Numeric literal of a logic expression. LogicItem.ParseVariable builds one for a token that
 * starts with a digit or '-', and comparisons read its double in dValue through Value. GetDataType
 * reports double, so LogicExpItem.Evaluate tries the numeric comparison first. Serialization adds
 * the value under key "d" after the base fields. Clone makes an empty instance that Copy fills,
 * base state first.
 */
using System;
using CyvoLix;


namespace EPLogic
{
    /// <summary>
    /// <para>LogicVariable 객체에서 파생된 것으로 로직수식에서 숫자를 나타냅니다.</para>
    /// </summary>
    [Serializable]
    public class LogicConstNumber : LogicVariable, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// <para>Value 속성을 수행하는 보조기억.</para>
        /// </summary>
        public double dValue = 0;

        /// <summary>
        /// <para>LogicConstNumber 객체를 만듭니다.</para>
        /// </summary>
        public LogicConstNumber()
        {
            // NOP
        }

        public override Type GetDataType()
        {
            return typeof(double);
        }

        public override string ToString()
        {
            return dValue.ToString();
        }

        public override object Value
        {
            get
            {
                return this.dValue;
            }
            set
            {
                this.dValue = Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// <para>현재 객체(LogicConstNumber)를 평가합니다. 현재 수치(this.Value)를 clsProperty.ToBool() 한 결과를 반환합니다.</para>
        /// </summary>
        public override bool Evaluate()
        {
            // The Not flag is not consulted here, so the result is clsProperty.ToBool of the
            // number alone.
            return clsProperty.ToBool(this.Value);
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("d", dValue);
        }
        protected LogicConstNumber(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            dValue = info.GetDouble("d");
        }

        public override object Clone()
        {
            LogicConstNumber l = new LogicConstNumber();
            l.Copy(this);
            return l;
        }

        public override void Copy(LogicExpBase src)
        {
            base.Copy(src);
            LogicConstNumber l = src as LogicConstNumber;
            if (l != null)
            {
                dValue = l.dValue;
            }
        }
    }
}

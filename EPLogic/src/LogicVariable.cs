using System;
using CyvoLix;

namespace EPLogic
{
    /// <summary>
    /// <para>로직수식에서 변수를 나타내는 객체입니다.</para>
    /// </summary>
    [Serializable]
    public class LogicVariable : LogicExpBase, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// <para>변수의 이름입니다. 이름이 문자(a-zA-Z) 또는 "_"로 시작해야 합니다.</para>
        /// </summary>
        public string Name = "";

        /// <summary>
        /// <para>Value 속성의 보조기억입니다.</para>
        /// </summary>
        public object Value0 = null;

        /// <summary>
        /// <para>LogicVariable 객체를 만듭니다.</para>
        /// </summary>
        public LogicVariable()
        {
            // NOP
        }

        /// <summary>
        /// <para>Value0 의 형식을 반환합니다. Value0 가 null 이면 double 형식을 반환합니다.</para>
        /// </summary>
        public virtual Type GetDataType()
        {
            if (Value0 == null)
                return typeof(double);
            else
                return Value0.GetType();
        }

        /// <summary>
        /// <para>로직수식에서 변수에 해당하는 실제의 수치를 설정하거나 반환합니다. 실제 평가를 하기전에 변수에 수치를 반드시 대입해 놓아야 합니다.</para>
        /// </summary>
        public virtual object Value
        {
            get
            {
                // Constants override Value to use their own backing field instead of Value0.
                return this.Value0;
            }
            set
            {
                this.Value0 = value;
            }
        }

        public override string ToString()
        {
            if (this.Not)
            {
                return "NOT " + Name;
            }
            return Name;
        }

        /// <summary>
        /// <para>현재 객체를 평가합니다.</para>
        /// <para>- 현재 수치(this.Value)를 clsProperty.ToBool() 한 결과를 반환합니다. 단, this.Not == true이면 반대로 평가합니다.</para>
        /// </summary>
        public override bool Evaluate()
        {
            // Not is applied here, inverting the converted value.
            if (this.Not)
            {
                return !clsProperty.ToBool(Value);
            }

            return clsProperty.ToBool(Value);
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Only Name is added. Value0 is not written, so a restored variable starts without a
            // value and callers assign it again.
            info.AddValue("name", this.Name);
        }
        protected LogicVariable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            this.Name = info.GetString("name");
        }

        public override object Clone()
        {
            LogicVariable l = new LogicVariable();
            l.Copy(this);
            return l;
        }

        public override void Copy(LogicExpBase src)
        {
            base.Copy(src);
            LogicVariable l = src as LogicVariable;
            if (l != null)
            {
                // Copy takes Name only, so a clone also starts with Value0 null.
                this.Name = l.Name;
            }
        }
    }
}

/*
 * Property wrapper that keeps a LogicExp as its oValue. Reads go through ToLogicExp, which turns
 * null or any other object into a new empty LogicExp, so ToString, the display text and
 * serialization always see an expression. setProperty stores only values that
 * PropLogicExpDesc.IsValidValue accepts, and reports whether it did.
 */
using System;
using CyvoLix;

namespace EPLogic
{
    [Serializable]
    public class PropLogicExp : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
    {
        public static LogicExp ToLogicExp(object p)
        {
            if (p == null)
            {
                return new LogicExp();
            }
            else
            {
                if (p is LogicExp)
                {
                    // The stored expression itself is returned, not a copy, so changes made
                    // through it affect this property.
                    return (LogicExp)p;
                }
                else
                {
                    return new LogicExp();
                }
            }
        }

        public PropLogicExp()
            : base()
        {
            oValue = new LogicExp();
        }

        public PropLogicExp(object p)
            : base()
        {
            oValue = ToLogicExp(p);
        }

        public override bool setProperty(object oVal)
        {
            if (PropLogicExpDesc.IsValidValue(oVal))
            {
                this.oValue = oVal;
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            // A value that is not a LogicExp is written as an empty one under key "c".
            LogicExp p0 = ToLogicExp(this.oValue);
            info.AddValue("c", p0, typeof(LogicExp));
        }
        protected PropLogicExp(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            this.oValue = (LogicExp)info.GetValue("c", typeof(LogicExp));
        }

        public object Clone()
        {
            return this.Clone2();
        }

        public override string ToString()
        {
            // An empty expression prints as "[]", and "A AND B" prints as "[{A AND B}]".
            LogicExp p0 = ToLogicExp(this.oValue);
            return p0.ToString();
        }

        public override string ToDispString()
        {
            return this.ToString();
        }
    }
}

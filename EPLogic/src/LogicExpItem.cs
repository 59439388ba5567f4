/*
 * A single comparison "op1 op op2" inside a logic expression, built by LogicItem.Parse from text
 * such as "A>=3" or "A >= 3". Evaluate reads both operands' Value and tries three comparisons in
 * turn: as numbers, then as dates, then as culture-sensitive string order. It moves to the next
 * one whenever a type does not qualify or a conversion throws. When an operand is missing, fixed
 * tables give the result instead. The Not flag inverts every outcome. Serialization and Copy set
 * each operand's Parent to this item.
 */
using System;
using CyvoLix;

namespace EPLogic
{
    /// <summary>
    /// <para>두 개의 변수를 비교하는 형식의 로직수식을 표현하는 클래스입니다. op1 op op2 형식입니다.</para>
    /// </summary>
    [Serializable]
    public class LogicExpItem : LogicExpBase, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// <para>op 의 왼쪽 (좌항) 에 들어가는 변수</para>
        /// </summary>
        public LogicVariable op1 = null;

        /// <summary>
        /// <para>op1과 op2를 연결하는 비교연산자 종류입니다.</para>
        /// </summary>
        public enumLogicOperator op = enumLogicOperator.Eq;

        /// <summary>
        /// <para>op 의 오른쪽 (우항) 에 들어가는 변수</para>
        /// </summary>
        public LogicVariable op2 = null;

        /// <summary>
        /// <para>LogicExpItem 객체를 생성합니다.</para>
        /// </summary>
        public LogicExpItem()
        {
            // NOP
        }

        /// <summary>
        /// <para>비교연산자에 해당하는 문자열 표현으로 반환합니다. p = Eq -> "="와 같이 반환합니다.</para>
        /// </summary>
        /// <param name="p">비교연산자 종류</param>
        public static string OperStr(enumLogicOperator p)
        {
            // Maps the operator to the text used in ToString; a value outside the six known
            // members yields an empty string.
            switch (p)
            {
                case enumLogicOperator.Eq: return "=";
                case enumLogicOperator.Great: return ">";
                case enumLogicOperator.GreatEq: return ">=";
                case enumLogicOperator.Less: return "<";
                case enumLogicOperator.LessQe: return "<=";
                case enumLogicOperator.NotEq: return "<>";
                default: return "";
            }
        }

        /// <summary>
        /// <para>현재 객체를 문자열로 변환합니다. </para>
        /// <para>- "op1 OperStr(op) op2" 형식입니다.</para>
        /// <para>- "NOT op1 OperStr(op) op2" 형식은 this.Not 이 true 인 경우입니다.</para>
        /// <para>단, op1 또는 op2 가 null 이면 그 부분은 ToString() 에 포함되지 않습니다.</para>
        /// </summary>
        public override string ToString()
        {
            string s;
            // Each missing operand is left out of the text, so a variable A alone with Less gives
            // "A <", and no operands gives just "<".
            if (op1 == null)
            {
                if (op2 == null)
                    s = OperStr(op);
                else
                    s = OperStr(op) + " " + op2.ToString();
            }
            else
            {
                if (op2 == null)
                    s = op1.ToString() + " " + OperStr(op);
                else
                    s = op1.ToString() + " " + OperStr(op) + " " + op2.ToString();
            }

            // Only this item's own Not is shown here; a named operand whose Not is set adds its
            // own "NOT " through LogicVariable.ToString.
            if (this.Not)
            {
                s = "NOT " + s;
            }

            return s;
        }

        /// <summary>
        /// <para>현재 객체를 평가합니다.</para>
        /// <para>- op1, op2 가 모두 있으면 수치로 변환하여 비교하고, 실패하면 날짜로 변환하여 비교하며, 그것도 실패하면 문자열로 비교합니다.</para>
        /// <para>- op1 또는 op2 가 null 이면 비교연산자 종류에 따라 정해진 값을 반환합니다.</para>
        /// <para>단, this.Not == true이면 반대로 평가합니다.</para>
        /// </summary>
        public override bool Evaluate()
        {
            if (op1 != null)
            {
                // With both operands present, the comparison stages below run in order, and each
                // one returns as soon as its conversions succeed.
                if (op2 != null)
                {
                    Type t1 = op1.GetDataType();
                    Type t2 = op2.GetDataType();
                    if (t1.IsValueType || t1.Equals(typeof(string)))
                    {
                        if (t2.IsValueType || t2.Equals(typeof(string)))
                        {
                            try
                            {
                                double d1 = Convert.ToDouble(op1.Value);
                                try
                                {
                                    // If only op2 fails to convert, the converted d1 is dropped
                                    // and the date stage starts again from both values.
                                    double d2 = Convert.ToDouble(op2.Value);
                                    switch (op)
                                    {
                                        case enumLogicOperator.Great:
                                            if (this.Not)
                                                return !(d1 > d2);
                                            else
                                                return d1 > d2;
                                        case enumLogicOperator.GreatEq:
                                            if (this.Not)
                                                return !(d1 >= d2);
                                            else
                                                return d1 >= d2;
                                        case enumLogicOperator.Eq:
                                            if (this.Not)
                                                return !(d1 == d2);
                                            else
                                                return d1 == d2;
                                        case enumLogicOperator.Less:
                                            if (this.Not)
                                                return !(d1 < d2);
                                            else
                                                return d1 < d2;
                                        case enumLogicOperator.LessQe:
                                            if (this.Not)
                                                return !(d1 <= d2);
                                            else
                                                return d1 <= d2;
                                        case enumLogicOperator.NotEq:
                                            // NotEq with Not reduces to plain equality, e.g. 3 and
                                            // 3.0 give true.
                                            if (this.Not)
                                                return d1 == d2;
                                            else
                                                return !(d1 == d2);
                                    }
                                }
                                catch
                                {
                                    // 날짜 비교로 넘어갑니다.
                                }
                            }
                            catch
                            {
                                // 날짜 비교로 넘어갑니다.
                            }
                        }
                    }

                    // Dates are tried only when each side is a DateTime or a string, so a
                    // LogicConstNumber operand skips this stage and goes straight to the string
                    // comparison.
                    if (t1.Equals(typeof(DateTime)) || t1.Equals(typeof(string)))
                    {
                        if (t2.Equals(typeof(DateTime)) || t2.Equals(typeof(string)))
                        {
                            try
                            {
                                // Text that Convert.ToDateTime cannot read throws and is caught,
                                // moving on to the string comparison.
                                DateTime d1 = Convert.ToDateTime(op1.Value);
                                try
                                {
                                    DateTime d2 = Convert.ToDateTime(op2.Value);
                                    switch (op)
                                    {
                                        case enumLogicOperator.Great:
                                            if (this.Not)
                                                return !(d1 > d2);
                                            else
                                                return d1 > d2;
                                        case enumLogicOperator.GreatEq:
                                            if (this.Not)
                                                return !(d1 >= d2);
                                            else
                                                return d1 >= d2;
                                        case enumLogicOperator.Eq:
                                            if (this.Not)
                                                return !(d1 == d2);
                                            else
                                                return d1 == d2;
                                        case enumLogicOperator.Less:
                                            if (this.Not)
                                                return !(d1 < d2);
                                            else
                                                return d1 < d2;
                                        case enumLogicOperator.LessQe:
                                            if (this.Not)
                                                return !(d1 <= d2);
                                            else
                                                return d1 <= d2;
                                        case enumLogicOperator.NotEq:
                                            if (this.Not)
                                                return d1 == d2;
                                            else
                                                return !(d1 == d2);
                                    }
                                }
                                catch
                                {
                                    // 문자열 비교로 넘어갑니다.
                                }
                            }
                            catch
                            {
                                // 문자열 비교로 넘어갑니다.
                            }
                        }
                    }

                    // A null Value is compared as the empty string. String.CompareTo orders by the
                    // current culture, so "abc" < "abd" is true.
                    string s1 = "";
                    if (op1.Value != null)
                    {
                        s1 = op1.Value.ToString();
                    }
                    string s2 = "";
                    if (op2.Value != null)
                    {
                        s2 = op2.Value.ToString();
                    }

                    // The Not branches use the complementary test instead of negating, e.g. Great
                    // with Not tests CompareTo <= 0.
                    switch (op)
                    {
                        case enumLogicOperator.Great:
                            if (this.Not)
                                return s1.CompareTo(s2) <= 0;
                            else
                                return s1.CompareTo(s2) > 0;
                        case enumLogicOperator.GreatEq:
                            if (this.Not)
                                return s1.CompareTo(s2) < 0;
                            else
                                return s1.CompareTo(s2) >= 0;
                        case enumLogicOperator.Eq:
                            if (this.Not)
                                return s1.CompareTo(s2) != 0;
                            else
                                return s1.CompareTo(s2) == 0;
                        case enumLogicOperator.Less:
                            if (this.Not)
                                return s1.CompareTo(s2) >= 0;
                            else
                                return s1.CompareTo(s2) < 0;
                        case enumLogicOperator.LessQe:
                            if (this.Not)
                                return s1.CompareTo(s2) > 0;
                            else
                                return s1.CompareTo(s2) <= 0;
                        case enumLogicOperator.NotEq:
                            if (this.Not)
                                return s1.CompareTo(s2) == 0;
                            else
                                return s1.CompareTo(s2) != 0;
                    }
                }
                else
                {
                    // Only op2 is missing. The missing side ranks below any present value, so
                    // Great, GreatEq and NotEq hold and Eq, Less and LessQe do not, before Not
                    // inverts the result.
                    switch (op)
                    {
                        case enumLogicOperator.Great:
                            return !this.Not;
                        case enumLogicOperator.GreatEq:
                            return !this.Not;
                        case enumLogicOperator.Eq:
                            return this.Not;
                        case enumLogicOperator.Less:
                            return this.Not;
                        case enumLogicOperator.LessQe:
                            return this.Not;
                        case enumLogicOperator.NotEq:
                            return !this.Not;
                    }
                }
            }
            else
            {
                if (op2 != null)
                {
                    // Only op1 is missing. It ranks below op2, so Less, LessQe and NotEq hold and
                    // Great, GreatEq and Eq do not.
                    switch (op)
                    {
                        case enumLogicOperator.Great:
                            return this.Not;
                        case enumLogicOperator.GreatEq:
                            return this.Not;
                        case enumLogicOperator.Eq:
                            return this.Not;
                        case enumLogicOperator.Less:
                            return !this.Not;
                        case enumLogicOperator.LessQe:
                            return !this.Not;
                        case enumLogicOperator.NotEq:
                            return !this.Not;
                    }
                }
                else
                {

                    // Both operands are missing and count as equal, so Eq, GreatEq and LessQe hold
                    // while Great, Less and NotEq do not.
                    switch (op)
                    {
                        case enumLogicOperator.Great:
                            return this.Not;
                        case enumLogicOperator.GreatEq:
                            return !this.Not;
                        case enumLogicOperator.Eq:
                            return !this.Not;
                        case enumLogicOperator.Less:
                            return this.Not;
                        case enumLogicOperator.LessQe:
                            return !this.Not;
                        case enumLogicOperator.NotEq:
                            return this.Not;
                    }
                }
            }

            // Reached only when op is none of the six handled members; the result is then just the
            // Not flag.
            return this.Not;
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Missing operands are replaced with empty LogicVariable objects before writing, so
            // the deserializing constructor always finds both keys. This object keeps those
            // replacements afterwards.
            if (op1 == null)
            {
                op1 = new LogicVariable();
                op1.Parent = this;
            }
            if (op2 == null)
            {
                op2 = new LogicVariable();
                op2.Parent = this;
            }
            info.AddValue("op1", op1, typeof(LogicVariable));
            // The operator is written as its integer value and cast back in the constructor, so
            // the enum's member values must stay the same for stored data to read back correctly.
            int n = (int)op;
            info.AddValue("op", n);
            info.AddValue("op2", op2, typeof(LogicVariable));
        }
        protected LogicExpItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Parent is not serialized, so it is linked back to this item for both operands.
            op1 = (LogicVariable)info.GetValue("op1", typeof(LogicVariable));
            op1.Parent = this;
            int n = info.GetInt32("op");
            // An integer that matches no member still casts without error; Evaluate then returns
            // only the Not flag, and OperStr gives an empty string.
            op = (enumLogicOperator)n;
            op2 = (LogicVariable)info.GetValue("op2", typeof(LogicVariable));
            op2.Parent = this;
        }

        public override object Clone()
        {
            // Copy does the work, so any new field must be handled in Copy to reach clones.
            LogicExpItem l = new LogicExpItem();
            l.Copy(this);
            return l;
        }

        public override void Copy(LogicExpBase src)
        {
            // base.Copy runs first, so Not, sExpression and the Variables array come across before
            // the operands are cloned.
            base.Copy(src);
            LogicExpItem l = src as LogicExpItem;
            if (l != null)
            {
                this.op = l.op;
                // A missing operand stays missing in the copy.
                if (l.op1 != null)
                {
                    // Clone is virtual, so a LogicConstNumber or LogicConstString operand keeps
                    // its subclass in the copy.
                    this.op1 = (LogicVariable)l.op1.Clone();
                    this.op1.Parent = this;
                }
                if (l.op2 != null)
                {
                    this.op2 = (LogicVariable)l.op2.Clone();
                    this.op2.Parent = this;
                }
            }
        }
    }
}

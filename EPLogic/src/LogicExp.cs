using System;
using CyvoLix;

namespace EPLogic
{
    /// <summary>
    /// <para>AND 컬렉션 사이에 OR 컬렉션이 있는 형태의 로직 수식입니다. AND 로 연결된 항목들을 LogicItem에 담고, OR로 연결된 항목들을 LogicExp에 담습니다. 최종 결과는 ExpORs[0],ExpANDs[0]이며, 그것에 속해있는 수식들(변수 또는 또다른 로직수식)은 Variables으로 접근하거나 Parent를 이용해 LogicExp.ExpORs[0]를 찾은 후 접근할 수 있습니다.</para>
    /// </summary>
    [Serializable]
    public class LogicExp : LogicExpBase, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// <para>OR 로 연결된 LogicItem이 들어있습니다.</para>
        /// <para>예) 수식, "A AND B OR C AND D" 에서 "C AND D" = ExpORs[1] </para>
        /// </summary>
        public LogicItem[] ExpORs = null;

        /// <summary>
        /// <para>LogicExp 를 생성합니다. </para>
        /// </summary>
        public LogicExp()
        {
            // NOP
        }

        /// <summary>
        /// <para>현재 객체를 로직수식(string)으로 표현합니다.</para>
        /// </summary>
        public override string ToString()
        {
            // The result is always bracketed. For example, "A AND B OR C" prints as "[{A AND B} OR
            // C]". The shown code never leaves ExpORs as an empty array, so index 0 exists
            // whenever ExpORs is non-null.
            string s = "[";
            if (ExpORs != null)
            {
                s += ExpORs[0].ToString();
                for (int i = 1; i < ExpORs.Length; i++)
                {
                    s = s + " OR " + ExpORs[i].ToString();
                }
            }
            else
            {
                // NOP
            }
            s += "]";
            if (this.Not)
            {
                s = "Not " + s;
            }
            else
            {
                // NOP
            }
            return s;
        }

        /// <summary>
        /// <para>현재 객체를 평가합니다.</para>
        /// </summary>
        public override bool Evaluate()
        {
            // This is OR with short-circuit: the first true branch returns, and later branches are
            // not evaluated. If ExpORs is null (empty input, null input or "()"), the loop is
            // skipped and the result is Not, so an empty condition is false unless it is negated.
            if (ExpORs != null)
            {
                for (int i = 0; i < ExpORs.Length; i++)
                {
                    if (ExpORs[i].Evaluate())
                    {
                        return !this.Not;
                    }
                    else
                    {
                        // NOP
                    }
                }
            }
            else
            {
                // NOP
            }
            return this.Not;
        }

        /// <summary>
        /// <para>문자열(수식)에서 공백으로 구분된 요소를 분리해냅니다. 만일 수식이 "A AND B"라면 "A", index=2, "AND", index=6, "B", index=7 과 같이 요소마다 호출합니다. 항상 index에는 다음요소의 시작위치가 대입됩니다.</para>
        /// </summary>
        /// <param name="s">수식 문자열입니다.</param>
        /// <param name="index">검색을 시작할 위치를 인덱스로 지정합니다. 메소드 호출이 종료될 때 다음 요소의 시작점을 대입합니다.</param>
        public static string popElement(string s, ref int index)
        {
            string sElement;

            // Only the space character separates elements. Tabs stay inside an element. Brackets
            // are not separators either, so "A)" comes back as one element and the caller strips
            // the ')'.
            int nEndIndex = s.IndexOf(' ', index);
            // With no further space the rest of the string is the element. If index already equals
            // s.Length, the element is "".
            if (nEndIndex < 0)
            {
                sElement = s.Substring(index);
            }
            else
            {
                sElement = s.Substring(index, nEndIndex - index);
            }

            // Runs of spaces are skipped so index lands on the next element or on s.Length. For
            // example, "A  AND" from 0 gives "A" and index 3.
            index += sElement.Length;
            while (index < s.Length)
            {
                if (s[index] == ' ')
                {
                    index++;
                }
                else
                {
                    break;
                }
            }

            return sElement;
        }

        /// <summary>
        /// <para>해당 문자열이 이름으로 사용될 수 있는 형식인지 검사합니다.</para>
        /// </summary>
        /// <param name="s0">검사할 문자열입니다. </param>
        public static bool IsName(string s0)
        {
            // An empty string is never a name.
            if (s0.Length > 0)
            {
                string s = s0.ToUpper();

                #region 변수명으로 사용가능 문자인지 검사

                {
                    // The test runs on the upper-cased copy, so lower-case letters pass. The first
                    // character must be a letter or '_', and the rest may also be digits. For
                    // example, "_a1" passes, while "1a" and "a-b" fail.
                    if (s[0] == '_' || (s[0] >= 'A' && s[0] <= 'Z'))
                    {
                        int i;
                        for (i = 1; i < s0.Length; i++)
                        {
                            if (s[i] != '_')
                            {
                                if (s[i] < 'A' || s[i] > 'Z')
                                {
                                    if (!(s[i] >= '0' && s[i] <= '9'))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                        // The keywords are compared after ToUpper, so "and" and "Or" are rejected
                        // as well. A standalone NOT is taken as an operator by the parser before
                        // any name check.
                        if (s == "AND" || s == "OR")
                        {
                            return false;
                        }
                        return true;
                    }
                }

                #endregion
            }

            return false;
        }

        /// <summary>
        /// <para>문자열(수식)을 분석하여 객체를 생성합니다.</para>
        /// </summary>
        /// <returns>수식분석의 결과를 반환합니다.</returns>
        /// <param name="s">분석대상의 문자열입니다.</param>
        /// <param name="IsNot">현재 객체의 Not 에 설정될 값입니다. "NOT (...)" 형식으로 하위 객체를 생성할 때 true 입니다.</param>
        /// <param name="index">분석을 시작할 위치를 인덱스로 지정합니다. 메소드 호출이 종료될 때 다음 요소의 시작점을 대입합니다.</param>
        public enmLogicParseError Parse(string s, bool IsNot, ref int index)
        {
            this.Not = IsNot;

            bool endByBracket;

            enmLogicParseError ret = enmLogicParseError.OK;
            // Null input returns OK with no branches built, so Evaluate then yields Not.
            if (s == null)
            {
                return ret;
            }

            while (ret == enmLogicParseError.OK)
            {
                while (index < s.Length)
                {
                    if (s[index] == ' ')
                    {
                        index++;
                    }
                    else
                    {
                        break;
                    }
                }

                if (index >= s.Length)
                {
                    return ret;
                }

                // This ')' closes the bracket whose '(' the calling LogicItem consumed. It is
                // consumed here so the caller resumes after it. It is reached directly for "()" or
                // "A OR )".
                if (s[index] == ')')
                {
                    ++index;
                    return ret;
                }

                // The item is attached before it parses. That way its Parent chain already reaches
                // the top object, and addVariable registers names in the root's Variables.
                LogicItem item = new LogicItem();
                this.addItemOR(item);
                ret = item.Parse(s, false, ref index, out endByBracket);
                // The item returns either at OR (endByBracket false, so the loop starts the next
                // OR branch), at ')' (the group is finished), at the end of the string, or on
                // error.
                if (endByBracket)
                {
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// The array grows by one per call. Parent is set so GetTopObject can climb from the item
        /// to the root.
        /// </summary>
        protected void addItemOR(LogicItem item)
        {
            int n = 0;
            if (ExpORs == null)
            {
                ExpORs = new LogicItem[1];
            }
            else
            {
                n = ExpORs.Length;
                LogicItem[] ExpORs0 = new LogicItem[n + 1];
                for (int i = 0; i < n; i++)
                {
                    ExpORs0[i] = ExpORs[i];
                }
                ExpORs = ExpORs0;
            }
            item.Parent = this;
            ExpORs[n] = item;
        }

        /// <summary>
        /// The keys "nOr" and "or{i}" must match the deserializing constructor, because stored
        /// conditions are read back by these names. Parent is not written.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            int count = 0;
            if (ExpORs != null)
            {
                count = ExpORs.Length;
            }
            info.AddValue("nOr", count);
            for (int i = 0; i < count; i++)
            {
                info.AddValue("or" + i.ToString(), ExpORs[i], typeof(LogicItem));
            }
        }
        protected LogicExp(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Parent is not serialized, so it is restored here. A count of 0 leaves ExpORs null,
            // the same as a never-parsed expression.
            int n = info.GetInt32("nOr");
            if (n > 0)
            {
                ExpORs = new LogicItem[n];
                for (int i = 0; i < n; i++)
                {
                    ExpORs[i] = (LogicItem)info.GetValue("or" + i.ToString(), typeof(LogicItem));
                    ExpORs[i].Parent = this;
                }
            }
        }

        /// <summary>
        /// Each subclass constructs its own type before Copy. Without that, Copy would fill only
        /// the base fields.
        /// </summary>
        public override object Clone()
        {
            LogicExp p = new LogicExp();
            p.Copy(this);
            return p;
        }

        public override void Copy(LogicExpBase src)
        {
            // The base copies Not, sExpression and Variables first. The branches are then cloned
            // and reparented so the copy does not point into the source tree.
            base.Copy(src);
            LogicExp l = src as LogicExp;
            if (l != null)
            {
                if (l.ExpORs == null)
                {
                    ExpORs = null;
                }
                else
                {
                    ExpORs = new LogicItem[l.ExpORs.Length];
                    for (int i = 0; i < l.ExpORs.Length; i++)
                    {
                        ExpORs[i] = (LogicItem)l.ExpORs[i].Clone();
                        ExpORs[i].Parent = this;
                    }
                }
            }
        }
    }
}

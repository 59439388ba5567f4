/*
 * One AND group of a logic expression. LogicExp holds these groups as its OR alternatives. Each
 * group keeps its terms in ExpANDs: variables or constants, LogicExpItem comparisons, or nested
 * LogicExp groups from parentheses. Parse walks the text token by token from a shared index and
 * adds terms with addItemAND until it meets OR, a closing bracket or the end; endByBracket tells
 * the caller which of these stopped it. ParseVariable turns single tokens into operands and
 * registers names in the top object's shared Variables. Evaluate is true only when every term is
 * true, then inverted by Not.
 */
using System;
using CyvoLix;

namespace EPLogic
{
    /// <summary>
    /// <para>AND 로 연결된 형태의 로직수식을 표현하는 클래스입니다. ExpANDs 에 AND로 연결된 항목(LogicExp를 포함)들이 들어있습니다.</para>
    /// </summary>
    [Serializable]
    public class LogicItem : LogicExpBase, System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// <para>AND 로 연결된 항목(LogicExp를 포함)들이 들어있습니다.</para>
        /// <para>예) 수식, "A AND B" 에서 "A" = ExpANDs[0] 이고, "B" = ExpANDs[1] </para>
        /// </summary>
        public LogicExpBase[] ExpANDs = null;

        /// <summary>
        /// <para>LogicItem 객체를 생성합니다.</para>
        /// </summary>
        public LogicItem()
        {
            // NOP
        }

        /// <summary>
        /// <para>현재 객체를 문자열로 변환합니다. 반환형식은 "[NOT ]{A[ AND B...]}" 입니다. A 또는 B, ... 는 "ExpANDs[]" 내용이고, "[NOT ]" 는 "this.Not" 속성을 반영한 것입니다.</para>
        /// </summary>
        public override string ToString()
        {
            string s = "";
            if (ExpANDs != null)
            {
                // A lone variable prints bare; any other content is wrapped in braces, e.g. "A AND
                // B" prints "{A AND B}" and a single comparison prints "{A > 3}".
                if (ExpANDs.Length == 1 && ExpANDs[0] is LogicVariable)
                {
                    s += ExpANDs[0].ToString();
                }
                else
                {
                    // Assumes ExpANDs holds at least one element whenever it is not null.
                    s += ExpANDs[0].ToString();
                    for (int i = 1; i < ExpANDs.Length; i++)
                    {
                        s = s + " AND " + ExpANDs[i].ToString();
                    }

                    s = "{" + s + "}";
                }
            }
            else
            {
                // NOP
            }

            if (this.Not)
            {
                s = "NOT " + s;
            }
            else
            {
                // NOP
            }

            return s;
        }

        /// <summary>
        /// <para>현재 객체를 평가합니다.</para>
        /// <para>- 현재 객체(LogicItem)에 속한 하위객체(Variables[]는 제외)의 Evalute()를 호출했을 때 하나라도 false 이면 false 를 반환합니다. 단, this.Not == true이면 반대로 평가합니다.</para>
        /// </summary>
        public override bool Evaluate()
        {
            // An item with no terms evaluates to its Not flag, so an empty group is false unless
            // negated.
            bool result = false;
            if (ExpANDs != null && ExpANDs.Length > 0)
            {
                result = true;
                for (int i = 0; i < ExpANDs.Length; i++)
                {
                    // Stops at the first false term, so later terms are not evaluated.
                    if (!ExpANDs[i].Evaluate())
                    {
                        result = false;
                        break;
                    }
                }
                if (result)
                    return !this.Not;
            }
            else
            {
                // NOP
            }

            return this.Not;
        }

        /// <summary>
        /// <para>현재 객체에 LogicExpBase 객체를 추가합니다.</para>
        /// </summary>
        protected void addItemAND(LogicExpBase item)
        {
            int n = 0;
            // The array grows by one element per call by copying the existing terms, and the new
            // term's Parent is set to this item.
            if (ExpANDs == null)
            {
                ExpANDs = new LogicExpBase[1];
            }
            else
            {
                n = ExpANDs.Length;
                LogicExpBase[] ExpANDs0 = new LogicExpBase[n + 1];
                for (int i = 0; i < n; i++)
                {
                    ExpANDs0[i] = ExpANDs[i];
                }
                ExpANDs = ExpANDs0;
            }
            item.Parent = this;
            ExpANDs[n] = item;
        }

        /// <summary>
        /// <para>하나의 "요소" 문자열을 가지고 LogicVariable 객체로 변환합니다. 변수명인 경우 최상위 객체의 Variables[] 에 추가합니다.</para>
        /// <para>실패하는 경우 null 을 반환합니다. 유효하지 않은 이름을 가진 파라미터이면 null 을 반환합니다.</para>
        /// </summary>
        /// <param name="s0">로직수식을 해석하면서 추출한 요소입니다. 문자열 상수, 숫자 상수 또는 변수명입니다.</param>
        public LogicVariable ParseVariable(string s0)
        {
            LogicVariable result = null;
            // An empty token yields null at once.
            if (s0.Length == 0)
            {
                return result;
            }
            #region "..." 상수

            // A token starting with a double quote is a string constant. The leading quote is
            // dropped, and a trailing one too if present. So "abc" in quotes gives abc, a token
            // with only an opening quote also gives abc, and a bare pair of quotes gives the empty
            // string. Tokens are cut at spaces before they reach here, so such a constant never
            // holds a space.
            if (s0[0] == '"')
            {
                s0 = s0.Substring(1);
                if (s0.Length > 0 && s0[s0.Length - 1] == '"')
                {
                    // When only the two quotes were given, s0 is now a single quote and becomes
                    // the empty string.
                    if (s0.Length == 1)
                        s0 = "";
                    else
                        s0 = s0.Substring(0, s0.Length - 1);
                }

                // The constant's Parent is this item, and it is not added to Variables, so it is
                // never shared between terms.
                LogicConstString v1 = new LogicConstString();
                v1.Value = s0;
                result = v1;
                result.Parent = this;
            }
            #endregion
            #region 숫자 상수

            else if ((s0[0] >= '0' && s0[0] <= '9') || s0[0] == '-')
            {
                try
                {
                    double d = Convert.ToDouble(s0);

                    LogicConstNumber v1 = new LogicConstNumber();
                    v1.Value = d;
                    result = v1;
                    result.Parent = this;
                }
                catch
                {
                    // NOP
                }
            }
            #endregion

            #region 변수명
            // addVariable matches names case-insensitively and returns the one shared
            // LogicVariable in the top object's Variables. Every use of A or a in the expression
            // therefore reads the Value assigned there. IsName rejects AND and OR in any case.
            if (result == null && LogicExp.IsName(s0))
            {
                result = addVariable(s0);
            }
            #endregion

            return result;
        }

        /// <summary>
        /// <para>문자열(수식)을 분석하여 객체를 생성합니다.</para>
        /// </summary>
        /// <returns>수식분석의 결과를 반환합니다.</returns>
        /// <param name="s">분석대상의 문자열입니다.</param>
        /// <param name="IsNot">현재 객체의 Not 에 설정될 값입니다.</param>
        /// <param name="index">분석을 시작할 위치를 인덱스로 지정합니다. 메소드 호출이 종료될 때 다음 요소의 시작점을 대입합니다.</param>
        /// <param name="endByBracket">분석을 ")" 때문에 종료하게 되면 true 를 반환합니다.</param>
        public enmLogicParseError Parse(string s, bool IsNot, ref int index, out bool endByBracket)
        {
            // bOper holds the pending NOT for the next term. Each NOT token flips it, so "NOT NOT
            // A" leaves A un-negated. It is cleared after each plain term and at AND.
            bool bOper = false;
            this.Not = IsNot;
            endByBracket = false;

            enmLogicParseError ret = enmLogicParseError.OK;

            while (ret == enmLogicParseError.OK)
            {
                // Leading spaces are skipped, and reaching the end of the text ends the group
                // normally with OK.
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

                // A bare closing bracket closes the enclosing LogicExp. It is consumed, and
                // endByBracket tells LogicExp.Parse to return as well.
                if (s[index] == ')')
                {
                    ++index;
                    endByBracket = true;
                    return ret;
                }

                // An opening bracket starts a nested LogicExp, parsed from just after it with the
                // pending NOT as its Not. That call returns once it consumes the matching bracket
                // or reaches the end, and this loop then resumes with the next token.
                if (s[index] == '(')
                {
                    LogicExp exp1 = new LogicExp();
                    this.addItemAND(exp1);
                    ++index;
                    ret = exp1.Parse(s, bOper, ref index);
                }
                else
                {
                    // popElement returns the token up to the next space and leaves index at the
                    // start of the following token.
                    string s0 = LogicExp.popElement(s, ref index);
                    string s0Upper = s0.ToUpper();
                    if (s0Upper == "NOT")
                    {
                        bOper = !bOper;
                    }
                    else if (s0Upper == "AND")
                    {
                        bOper = false;
                        // AND only separates terms here, so it resets the pending NOT and reads
                        // on.
                        continue;
                    }
                    else if (s0Upper == "OR")
                    {
                        // popElement has already consumed OR, so returning here lets
                        // LogicExp.Parse start a new LogicItem for the next alternative.
                        return ret;
                    }
                    else
                    {
                        // exp1 stays null unless the token holds an operator, and that decides
                        // which of the two branches below handles the token.
                        LogicExpItem exp1 = null;
                        LogicVariable variable1 = null;
                        LogicVariable variable2 = null;

                        string varvar = "";
                        #region "{변수명1}{비교조건}{변수명2}" 또는 "{변수명1}{비교조건}{변수명2})" 형식인 경우 변수1=변수명1, 비교조건=비교조건, 변수2=변수명2 형식의 LogicExpItem 객체를 생성합니다.

                        // Looks for a comparison operator inside a token with no spaces, e.g.
                        // "A>=3". The first '=', '<' or '>' found splits it into varvar "A",
                        // operator GreatEq and s0 "3". '<' followed by '>' means NotEq.
                        int i;
                        for (i = 0; i < s0.Length; i++)
                        {
                            if (s0[i] == '=')
                            {
                                varvar = s0.Substring(0, i);
                                exp1 = new LogicExpItem();
                                exp1.op = enumLogicOperator.Eq;

                                // An operator at the very end, as in "A=", leaves s0 empty, which
                                // is reported as InvalidName below.
                                if (i < s0.Length - 1)
                                {
                                    s0 = s0.Substring(i + 1);
                                }
                                else
                                {
                                    s0 = "";
                                }
                                break;
                            }
                            else if (s0[i] == '<')
                            {
                                if (i < s0.Length - 1)
                                {
                                    if (s0[i + 1] == '=')
                                    {
                                        varvar = s0.Substring(0, i);
                                        exp1 = new LogicExpItem();
                                        exp1.op = enumLogicOperator.LessQe;

                                        if (i < s0.Length - 2)
                                        {
                                            s0 = s0.Substring(i + 2);
                                        }
                                        else
                                        {
                                            s0 = "";
                                        }
                                        break;
                                    }
                                    else if (s0[i + 1] == '>')
                                    {
                                        varvar = s0.Substring(0, i);
                                        exp1 = new LogicExpItem();
                                        exp1.op = enumLogicOperator.NotEq;

                                        if (i < s0.Length - 2)
                                        {
                                            s0 = s0.Substring(i + 2);
                                        }
                                        else
                                        {
                                            s0 = "";
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        // A '<' followed by any other character is Less, and the
                                        // rest after '<' is the right operand, e.g. "A<3" gives s0
                                        // "3".
                                        varvar = s0.Substring(0, i);
                                        exp1 = new LogicExpItem();
                                        exp1.op = enumLogicOperator.Less;

                                        s0 = s0.Substring(i + 1);
                                        break;
                                    }
                                }
                                else
                                {
                                    // A '<' as the last character gives Less with an empty right
                                    // side, which fails below.
                                    varvar = s0.Substring(0, i);
                                    exp1 = new LogicExpItem();
                                    exp1.op = enumLogicOperator.Less;

                                    s0 = "";
                                    break;
                                }
                            }
                            else if (s0[i] == '>')
                            {
                                if (i < s0.Length - 1)
                                {
                                    if (s0[i + 1] == '=')
                                    {
                                        varvar = s0.Substring(0, i);
                                        exp1 = new LogicExpItem();
                                        exp1.op = enumLogicOperator.GreatEq;

                                        if (i < s0.Length - 2)
                                        {
                                            s0 = s0.Substring(i + 2);
                                        }
                                        else
                                        {
                                            s0 = "";
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        varvar = s0.Substring(0, i);
                                        exp1 = new LogicExpItem();
                                        exp1.op = enumLogicOperator.Great;

                                        s0 = s0.Substring(i + 1);
                                        break;
                                    }
                                }
                                else
                                {
                                    varvar = s0.Substring(0, i);
                                    exp1 = new LogicExpItem();
                                    exp1.op = enumLogicOperator.Great;

                                    s0 = "";
                                    break;
                                }
                            }
                        }

                        #endregion

                        #region 분리된 "{변수명2}" 또는 "{변수명2})" 처리
                        if (exp1 != null)
                        {
                            // A missing right-hand side gives InvalidName. The while condition
                            // then ends the loop, and the error is returned without adding exp1.
                            if (s0.Length == 0)
                            {
                                ret = enmLogicParseError.InvalidName;
                            }
                            else
                            {
                                // A trailing ')' attached to the right operand, as in "A>3)",
                                // closes the enclosing group. It is stripped only when something
                                // precedes it, so "A>)" leaves ")" and fails as a name.
                                if (s0.Length > 1)
                                {
                                    if (s0[s0.Length - 1] == ')')
                                    {
                                        s0 = s0.Substring(0, s0.Length - 1);
                                        endByBracket = true;
                                    }
                                    else
                                    {
                                        // NOP
                                    }
                                }
                                else
                                {
                                    // NOP
                                }

                                // Either operand may be a name, a number or a quoted string; a
                                // failure on either side gives InvalidName.
                                variable1 = this.ParseVariable(varvar);
                                if (variable1 == null)
                                {
                                    ret = enmLogicParseError.InvalidName;
                                }
                                else
                                {
                                    variable2 = this.ParseVariable(s0);
                                    if (variable2 == null)
                                    {
                                        ret = enmLogicParseError.InvalidName;
                                    }
                                    else
                                    {
                                        exp1.op1 = variable1;
                                        exp1.op2 = variable2;
                                        // The pending NOT negates the comparison, e.g. "NOT A=3"
                                        // is true when A is not 3.
                                        exp1.Not = bOper;
                                        this.addItemAND(exp1);

                                        // When the right operand carried the closing bracket, this
                                        // group ends here; otherwise the loop goes on to an AND,
                                        // an OR or a further term.
                                        if (endByBracket)
                                        {
                                            return ret;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region "{변수명1}" 또는 "{변수명1})" 인 경우
                        else
                        {
                            // The token holds no operator. It is a plain term, possibly followed
                            // by a spaced operator. A bracket attached to it, as in "A)", makes it
                            // the last term of the group.
                            if (s0[s0.Length - 1] == ')')
                            {
                                s0 = s0.Substring(0, s0.Length - 1);
                                variable1 = this.ParseVariable(s0);
                                if (variable1 == null)
                                {
                                    return enmLogicParseError.InvalidName;
                                }

                                // The term before the bracket takes the pending NOT, and
                                // endByBracket is reported.
                                variable1.Not = bOper;
                                addItemAND(variable1);
                                endByBracket = true;
                                return ret;
                            }

                            #region {변수명}
                            variable1 = this.ParseVariable(s0);
                            if (variable1 == null)
                            {
                                return enmLogicParseError.InvalidName;
                            }

                            // The pending NOT is stored on the operand itself; for a named
                            // variable this sets Not on the shared entry in the top object's
                            // Variables.
                            variable1.Not = bOper;
                            #endregion

                            #region {비교조건}{변수명}
                            // At the end of the text the term stands alone and is added as is.
                            if (index >= s.Length)
                            {
                                #region "{변수명}"
                                addItemAND(variable1);

                                return ret;
                                #endregion
                            }
                            else
                            {
                                // The next spaced token decides what the term is. AND adds it and
                                // goes on; OR or ")" add it and return. NOT right after a term is
                                // InvalidName, and anything else must be one of the six comparison
                                // operators.
                                s0 = LogicExp.popElement(s, ref index);
                                s0Upper = s0.ToUpper();

                                if (s0Upper == "NOT")
                                {
                                    return enmLogicParseError.InvalidName;
                                }
                                else if (s0Upper == "AND")
                                {
                                    #region "{변수명} AND ..."
                                    // After this, the flow drops to the NOT reset at the end of
                                    // the branch, and the loop reads the next term.
                                    addItemAND(variable1);
                                    #endregion
                                }
                                else if (s0Upper == "OR")
                                {
                                    #region "{변수명} OR ..."
                                    addItemAND(variable1);
                                    return ret;
                                    #endregion
                                }
                                else if (s0Upper == ")")
                                {
                                    addItemAND(variable1);
                                    endByBracket = true;
                                    return ret;
                                }
                                else
                                {
                                    // Spaced comparison, e.g. "A >= 3": the term becomes op1 and
                                    // the token after the operator becomes op2.
                                    exp1 = new LogicExpItem();
                                    exp1.op1 = variable1;

                                    if (s0Upper == "<")
                                    {
                                        exp1.op = enumLogicOperator.Less;
                                    }
                                    else if (s0Upper == "<=")
                                    {
                                        exp1.op = enumLogicOperator.LessQe;
                                    }
                                    else if (s0Upper == "=")
                                    {
                                        exp1.op = enumLogicOperator.Eq;
                                    }
                                    else if (s0Upper == ">")
                                    {
                                        exp1.op = enumLogicOperator.Great;
                                    }
                                    else if (s0Upper == ">=")
                                    {
                                        exp1.op = enumLogicOperator.GreatEq;
                                    }
                                    else if (s0Upper == "<>")
                                    {
                                        exp1.op = enumLogicOperator.NotEq;
                                    }
                                    else
                                    {
                                        // Any other token in the operator position, such as a
                                        // second name, is InvalidName.
                                        return enmLogicParseError.InvalidName;
                                    }

                                    // An operator at the very end of the text gives an empty token
                                    // here, which ParseVariable rejects, so "A >" is InvalidName.
                                    s0 = LogicExp.popElement(s, ref index);
                                    if (s0.Length > 1)
                                    {
                                        if (s0[s0.Length - 1] == ')')
                                        {
                                            s0 = s0.Substring(0, s0.Length - 1);
                                            endByBracket = true;
                                        }
                                        else
                                        {
                                            // NOP
                                        }
                                    }
                                    else
                                    {
                                        // NOP
                                    }

                                    variable2 = this.ParseVariable(s0);
                                    if (variable2 == null)
                                    {
                                        return enmLogicParseError.InvalidName;
                                    }
                                    exp1.op2 = variable2;
                                    exp1.Not = bOper;
                                    this.addItemAND(exp1);
                                    if (endByBracket)
                                    {
                                        return ret;
                                    }
                                }
                            }
                            #endregion

                        }
                        #endregion
                        // Each completed term clears the pending NOT, so a NOT applies only to the
                        // term it preceded.
                        bOper = false;
                    }
                }
            }

            // Reached only once an error has set ret; successful paths return from inside the
            // loop.
            return ret;
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            int count = 0;
            if (ExpANDs != null)
            {
                count = ExpANDs.Length;
            }
            // Terms are written as "count" plus "and0", "and1" and so on after the base fields,
            // and read back in the same order.
            info.AddValue("count", count);
            for (int i = 0; i < count; i++)
            {
                info.AddValue("and" + i.ToString(), ExpANDs[i], typeof(LogicExpBase));
            }
        }
        protected LogicItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            int n = info.GetInt32("count");
            if (n > 0)
            {
                ExpANDs = new LogicExpBase[n];
                for (int i = 0; i < n; i++)
                {
                    ExpANDs[i] = (LogicExpBase)info.GetValue("and" + i.ToString(), typeof(LogicExpBase));
                    // Parent is not part of the stored data, so each restored term is linked back
                    // to this item.
                    ExpANDs[i].Parent = this;
                }
            }
        }

        public override object Clone()
        {
            LogicItem l = new LogicItem();
            l.Copy(this);
            return l;
        }

        public override void Copy(LogicExpBase src)
        {
            // Terms are cloned through their own virtual Clone, so nested groups, comparisons and
            // constants keep their types and get this item as Parent.
            base.Copy(src);
            LogicItem l = src as LogicItem;
            if (l != null)
            {
                if (l.ExpANDs == null)
                {
                    this.ExpANDs = null;
                }
                else
                {
                    this.ExpANDs = new LogicExpBase[l.ExpANDs.Length];
                    for (int i = 0; i < l.ExpANDs.Length; i++)
                    {
                        this.ExpANDs[i] = (LogicExpBase)l.ExpANDs[i].Clone();
                        this.ExpANDs[i].Parent = this;
                    }
                }
            }
        }
    }
}

using System;
using CyvoLix;

namespace EPLogic
{
    /// <summary>
    /// <para>로직수식의 기본 클래스입니다. LogicVariable, LogicItem, LogicExp 의 상위 클래스입니다.</para>
    /// </summary>
    [Serializable]
    public class LogicExpBase : System.Runtime.Serialization.ISerializable, ICloneable
    {
        /// <summary>
        /// <para>현재 객체가 반전되는 형식인지 여부를 나타내는 값을 반환합니다. true 이면 NOT 입니다.</para>
        /// </summary>
        public bool Not = false;

        /// <summary>
        /// <para>로직수식에 사용된 모든 사용된 변수가 들어있는 컬렉션을 나타냅니다. Value 프로퍼티에 실제 테스트를 수행할 수치를 대입합니다.</para>
        /// </summary>
        public LogicVariable[] Variables = null;

        /// <summary>
        /// <para>현재객체에 대한 상위객체 입니다.</para>
        /// </summary>
        public LogicExpBase Parent = null;

        /// <summary>
        /// <para>로직수식의 문자열 표현을 보관합니다. GetExpression(), SetExpression() 으로 최상위 객체의 값에 접근할 수 있습니다.</para>
        /// </summary>
        public string sExpression = "";

        public LogicExpBase()
        {
            // NOP
        }

        /// <summary>
        /// <para>현재객체가 평가한 결과를 반환합니다.</para>
        /// <para>- 현재 객체가 Variables[]인 경우 = CyvoLix.clsProperty.ToBool() 합니다. 단, this.Not == true이면 반대로 평가합니다.</para>
        /// <para>- 현재 객체가 LogicItem 인 경우 = 현재 객체에 속한 하위객체(Variables[]는 제외)의 Evalute()를 호출했을 때 하나라도 false 이면 false 를 반환합니다. 단, this.Not == true이면 반대로 평가합니다.</para>
        /// <para>- 현재 객체가 LogicExp 인 경우 = 현재 객체에 속한 하위객체(Variables[]는 제외)의 Evalute()를 호출했을 때 하나가 true 이면 true 를 반환합니다. 단, this.Not == true이면 반대로 평가합니다.</para>
        /// </summary>
        public virtual bool Evaluate()
        {
            // A plain base node has no operands, so it evaluates to Not alone.
            return this.Not;
        }
      
        public override string ToString()
        {
            if (this.Not)
            {
                return "NOT";
            }
            return "";
        }

        /// <summary>
        /// <para>현재 객체 상위에 있는 가장 최상위의 객체 (Parent가 없는 객체) 를 반환합니다.</para>
        /// </summary>
        public LogicExpBase GetTopObject()
        {
            // The root is the node whose Parent is null. Parsing relies on it to hold Variables
            // and sExpression.
            LogicExpBase stg = this.Parent;
            if (stg == null)
            {
                return this;
            }

            return stg.GetTopObject();
        }

        /// <summary>
        /// <para>현재 객체가 속한 최상위 객체의 Variables[] 를 반환합니다.</para>
        /// </summary>
        public LogicVariable[] GetVariables()
        {
            // Parse registers variables only on the root, so inner nodes keep Variables null and
            // callers must go through the root.
            LogicExpBase obj = this.GetTopObject();
            return obj.Variables;
        }

        /// <summary>
        /// <para>현재 객체가 속한 최상위 객체의 로직수식 문자열을 반환합니다.</para>
        /// </summary>
        public string GetExpression()
        {
            LogicExpBase obj = this.GetTopObject();
            return obj.sExpression;
        }

        /// <summary>
        /// <para>현재 객체가 속한 최상위 객체에 로직 수식 문자열을 대입합니다.</para>
        /// </summary>
        /// <param name="s">로직수식</param>
        public void SetExpression(string s)
        {
            // The expression text lives on the root only, whichever node this is called on.
            LogicExpBase obj = this.GetTopObject();
            obj.sExpression = s;
        }

        /// <summary>
        /// <para>상위 객체에 이름이 같은 객체가 존재하는지 검색 후 없으면 해당 이름으로 LogicVariable 객체를 만든 후 상위 객체의 Variable[] 에 추가하고, 있으면 이름이 같은 객체를 반환합니다. 수식을 해석하여 객체트리를 만들 때 사용되는 메소드입니다.</para>
        /// </summary>
        protected LogicVariable addVariable(string Name)
        {
            // Names are matched case-insensitively and the first spelling is kept. For example, "a
            // AND A" yields one variable named "a", and the same instance is returned for both
            // uses, so assigning its Value once feeds every occurrence in a parsed tree.
            string Name0 = Name.ToUpper();
            LogicExpBase obj = this.GetTopObject();
            int n = 0;

            // 상위 객체에 이름이 같은 객체가 존재하는지 검색
            if (obj.Variables == null)
            {
                obj.Variables = new LogicVariable[1];
            }
            else
            {
                n = obj.Variables.Length;
                for (int i = 0; i < n; i++)
                {
                    if (obj.Variables[i].Name.ToUpper() == Name0)
                    {
                        return obj.Variables[i];
                    }
                }

                // 이름이 같은 객체가 없는 경우
                // 해당 이름으로 LogicVariable 객체를 만든 후 상위 객체의 Variable[] 에 추가
                LogicVariable[] v1 = new LogicVariable[n + 1];
                for (int i = 0; i < n; i++)
                {
                    v1[i] = obj.Variables[i];
                }
                obj.Variables = v1;
            }

            obj.Variables[n] = new LogicVariable();
            obj.Variables[n].Name = Name;
            // Parent is the calling node, not the root, and GetTopObject from the variable still
            // reaches the root.
            obj.Variables[n].Parent = this;
            return obj.Variables[n];
        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Every subclass writes these keys ("n", "e", "c", "v{i}") through the base call, so
            // subclasses must use other key names. Parent is not written.
            info.AddValue("n", this.Not);
            info.AddValue("e", this.sExpression);

            int count = 0;
            if (Variables != null)
            {
                count = Variables.Length;
            }
            info.AddValue("c", count);
            for (int i = 0; i < count; i++)
            {
                info.AddValue("v" + i.ToString(), this.Variables[i], typeof(LogicVariable));
            }
        }
        protected LogicExpBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Parent is not stored, so it is reattached here to the restored variables.
            this.Not = info.GetBoolean("n");
            this.sExpression = info.GetString("e");
            int count = info.GetInt32("c");
            if (count > 0)
            {
                Variables = new LogicVariable[count];
                for (int i = 0; i < count; i++)
                {
                    Variables[i] = (LogicVariable)info.GetValue("v" + i.ToString(), typeof(LogicVariable));
                    Variables[i].Parent = this;
                }
            }
        }

        public virtual object Clone()
        {
            LogicExpBase l1 = new LogicExpBase();
            l1.Copy(this);
            return l1;
        }

        /// <summary>
        /// Not, sExpression and Variables are replaced from src. A null source list clears this
        /// one, and each cloned variable is reparented to this node.
        /// </summary>
        public virtual void Copy(LogicExpBase src)
        {
            this.Not = src.Not;
            this.sExpression = src.sExpression;
            if (src.Variables != null)
            {
                Variables = new LogicVariable[src.Variables.Length];
                for (int i = 0; i < src.Variables.Length; i++)
                {
                    Variables[i] = (LogicVariable)src.Variables[i].Clone();
                    Variables[i].Parent = this;
                }
            }
            else
            {
                Variables = null;
            }
        }
    }
}

/*
 * Wraps a reflected type from a loaded assembly so that its properties, its events of handler type
 * EventHandler and its own public instance methods can be listed by index, described with CyvoLix
 * descriptor objects, and called on one lazily created instance. LoadInfo must run first. It fills
 * the arrays that the count properties, the Rec accessors, CreateMethod, Invoke and the name-based
 * accessors read; before it runs, every count is zero. The first call that needs the instance
 * creates it from the assembly by the type's full name and keeps it in dllInstance, so later
 * property sets and gets, event adds and removes, and method calls all act on that same object.
 * The static helpers map a Type to a default value or a descriptor without needing an instance.
 */
using System;

using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Reflection;

using CyvoLix;

namespace EPUserFunction
{
    public class DotNetType
    {
        protected Type tp;

        static public bool TypeSupported(Type t)
        {
            // Any struct (Color, Point and DateTime are structs too) or string is accepted; other
            // reference types, Cursor among them, return false.
            if (t.IsValueType) return true;
            if (t.Equals(typeof(string))) return true;
            if (t.Equals(typeof(Color))) return true;
            if (t.Equals(typeof(Point))) return true;
            if (t.Equals(typeof(DateTime))) return true;
            return false;
        }

        static public object DefaultValue(Type t)
        {
            // Type.GetTypeCode reports an enum's underlying type, so an int-based enum gets a
            // boxed int 0, not an enum value. Structs such as Point or Color fall under
            // TypeCode.Object and get null. A null Type gives TypeCode.Empty and so a boxed int 0.
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: return (byte)0;
                case TypeCode.Boolean: return false;
                case TypeCode.Char: return '\0';
                case TypeCode.DateTime: return DateTime.MinValue;
                case TypeCode.DBNull: return System.DBNull.Value;
                case TypeCode.Decimal: return Convert.ToDecimal(0.0);
                case TypeCode.Double: return 0.0;
                case TypeCode.Empty: return 0;
                case TypeCode.Int16: return (short)0;
                case TypeCode.Int32: return 0;
                case TypeCode.Int64: return (long)0;
                case TypeCode.Object: return null;
                case TypeCode.SByte: return (sbyte)0;
                case TypeCode.Single: return Convert.ToSingle(0.0);
                case TypeCode.String: return "";
                case TypeCode.UInt16: return (ushort)0;
                case TypeCode.UInt32: return (uint)0;
                case TypeCode.UInt64: return (ulong)0;
                default: return "";
            }
        }

        /// <summary>
        /// Source for CreateInstance; while it is null no instance can be made and dllInstance
        /// stays null.
        /// </summary>
        protected Assembly a = null;
        protected string AssemblyQualifiedName = "";

        protected PropertyInfo[] propInfos = null;
        /// <summary>
        /// eventInfos is the subset of events whose handler type is exactly EventHandler; events
        /// holds every public event and is also used to recognise add_ and remove_ accessors.
        /// </summary>
        protected EventInfo[] eventInfos = null;
        protected EventInfo[] events = null;
        /// <summary>
        /// methodInfos is the filtered, index-addressable list used by MethodCount, MethodRec,
        /// CreateMethod and Invoke; methods is the raw GetMethods result, including inherited,
        /// static and accessor methods, which the name-based lookups scan.
        /// </summary>
        protected MethodInfo[] methodInfos = null;
        protected MethodInfo[] methods = null;

        /// <summary>
        /// Created on first use by checkInstance and reused by every later call.
        /// </summary>
        protected object dllInstance = null;

        public DotNetType(Assembly ay, Type type)
        {
            a = ay;
            tp = type;
            AssemblyQualifiedName = tp.AssemblyQualifiedName;
        }

        /// <summary>
        /// Describes the idx-th entry of methodInfos, so LoadInfo must have run. Its id is
        /// nBaseIndex + idx, e.g. base 100 and idx 3 gives 103. Each parameter gets a descriptor
        /// numbered by its position from 0, independent of nBaseIndex, and its parameter name is
        /// passed for both name arguments.
        /// </summary>
        public clsMethod CreateMethod(int nBaseIndex, int idx)
        {
            int parasN = 0;
            ParameterInfo[] pinfos = methodInfos[idx].GetParameters();
            if (pinfos != null) parasN = pinfos.Length;
            clsMethod m = new clsMethod(methodInfos[idx].Name, methodInfos[idx].Name, nBaseIndex + idx, parasN);
            for (int i = 0; i < parasN; i++)
            {
                m.DefineParameter(i, pinfos[i].Name, pinfos[i].Name, CreatePropertyDesc(pinfos[i].ParameterType, 0, i));
            }
            return m;
        }

        /// <summary>
        /// Picks a descriptor class by exact type match, in the order shown. Every other type gets
        /// the plain descriptor seeded with DefaultValue, so an int starts at 0 and a string at an
        /// empty string; the stored number is nBaseIndex + idx.
        /// </summary>
        static public clsPropertyDesc CreatePropertyDesc(Type t, int nBaseIndex, int idx)
        {
            if (t.Equals(typeof(Color)))
            {
                return new clsEPcolorDesc(nBaseIndex + idx, false, Color.Black);
            }
            if (t.Equals(typeof(Cursor)))
            {
                return new clsPropCursorDesc(nBaseIndex + idx, false, Cursors.Default);
            }
            if (t.Equals(typeof(Point)))
            {
                return new clsPropPointDesc(nBaseIndex + idx, false, new Point(0, 0));
            }
            if (t.Equals(typeof(Rectangle)))
            {
                return new clsPropRectDesc(nBaseIndex + idx, false, new Rectangle(0, 0, 10, 10));
            }
            if (Type.GetTypeCode(t) == TypeCode.Boolean)
            {
                return new clsPropBoolDesc(nBaseIndex + idx, false, false);
            }
            return new clsPropertyDesc(nBaseIndex + idx, false, DefaultValue(t));
        }

        /// <summary>
        /// idx indexes the propInfos array filled by LoadInfo; the descriptor follows that
        /// property's declared type.
        /// </summary>
        public clsPropertyDesc CreatePropertyDesc(int nBaseIndex, int idx)
        {
            return CreatePropertyDesc(propInfos[idx].PropertyType, nBaseIndex, idx);
        }

        protected void checkInstance()
        {
            // Retried on every call while CreateInstance keeps returning null, e.g. when no
            // assembly was given.
            if (dllInstance == null) dllInstance = CreateInstance();
        }

        /// <summary>
        /// Scans the unfiltered methods array, so setters of inherited properties are reachable
        /// too, and calls the first method named set_ plus the name with v as its only argument. If
        /// LoadInfo has not run or no setter matches, nothing is set and no error is raised, though
        /// the instance is still created.
        /// </summary>
        public void SetProperty(string name, object v)
        {
            int n = TotalMethodCount;
            string s = "set_" + name;
            checkInstance();
            for (int i = 0; i < n; i++)
            {
                if (methods[i].Name == s)
                {
                    object[] ps = new object[1];
                    ps[0] = v;
                    methods[i].Invoke(dllInstance, ps);
                    return;
                }
            }
        }

        /// <summary>
        /// Same lookup as SetProperty with the get_ prefix; null comes back both when no getter
        /// matches and when the getter itself returns null.
        /// </summary>
        public object GetProperty(string name)
        {
            int n = TotalMethodCount;
            string s = "get_" + name;
            checkInstance();
            for (int i = 0; i < n; i++)
            {
                if (methods[i].Name == s)
                {
                    return methods[i].Invoke(dllInstance, null);
                }
            }
            return null;
        }

        /// <summary>
        /// Subscribes v through the event's add_ accessor, so v must be a delegate of that event's
        /// handler type or the reflective call throws; an unknown name is ignored.
        /// </summary>
        public void AddEvent(string name, object v)
        {
            int n = TotalMethodCount;
            string s = "add_" + name;
            checkInstance();
            for (int i = 0; i < n; i++)
            {
                if (methods[i].Name == s)
                {
                    object[] ps = new object[1];
                    ps[0] = v;
                    methods[i].Invoke(dllInstance, ps);
                    return;
                }
            }
        }

        /// <summary>
        /// Mirror of AddEvent through remove_; to detach a handler, v has to equal the delegate
        /// that was added.
        /// </summary>
        public void DelEvent(string name, object v)
        {
            int n = TotalMethodCount;
            string s = "remove_" + name;
            checkInstance();
            for (int i = 0; i < n; i++)
            {
                if (methods[i].Name == s)
                {
                    object[] ps = new object[1];
                    ps[0] = v;
                    methods[i].Invoke(dllInstance, ps);
                    return;
                }
            }
        }

        /// <summary>
        /// idx indexes the filtered methodInfos list, matching the id CreateMethod assigned minus
        /// its base; ps must fit that method's parameters, and any return value is discarded.
        /// </summary>
        public void Invoke(int idx, object[] ps)
        {
            checkInstance();
            methodInfos[idx].Invoke(dllInstance, ps);
        }

        /// <summary>
        /// Looks the type up by full name in the stored assembly and builds it with a public
        /// parameterless constructor; each call yields a new object, so the shared one lives only
        /// in dllInstance.
        /// </summary>
        public object CreateInstance()
        {
            if (a != null)
            {
                return a.CreateInstance(tp.FullName);
            }
            return null;
        }

        public int PropertyCount
        {
            get
            {
                if (propInfos == null) return 0;
                return propInfos.Length;
            }
        }

        public PropertyInfo PropRec(int idx)
        {
            return propInfos[idx];
        }

        public int EventCount
        {
            get
            {
                if (eventInfos == null) return 0;
                return eventInfos.Length;
            }
        }

        public EventInfo EventRec(int idx)
        {
            return eventInfos[idx];
        }

        public int MethodCount
        {
            get
            {
                if (methodInfos == null) return 0;
                return methodInfos.Length;
            }
        }

        public MethodInfo MethodRec(int idx)
        {
            return methodInfos[idx];
        }

        public int TotalMethodCount
        {
            get
            {
                if (methods == null) return 0;
                return methods.Length;
            }
        }

        /// <summary>
        /// Rebuilds every array from the type, so calling it again refreshes them; methodInfos and
        /// eventInfos are reset first because both are grown by appending.
        /// </summary>
        public void LoadInfo()
        {
            methodInfos = null;
            eventInfos = null;
            propInfos = tp.GetProperties();
            events = tp.GetEvents();
            methods = tp.GetMethods();
            if (methods != null)
            {
                int n = 0;
                for (int i = 0; i < methods.Length; i++)
                {
                    // Keeps public instance methods declared by this type itself, dropping those
                    // only inherited from a base type.
                    if (methods[i].IsPublic && (!methods[i].IsStatic) && 
                        methods[i].DeclaringType.Equals(tp) && 
                        methods[i].ReflectedType.Equals(tp))
                    {
                        string s;
                        bool f = true;
                        // A get_ or set_ method is dropped only when the rest of its name matches
                        // a property, e.g. get_Text goes when a Text property exists, while
                        // get_Value with no Value property stays; names of four characters or less
                        // are not tested.
                        if (propInfos != null && (methods[i].Name.Length > 4))
                        {
                            s = methods[i].Name.Substring(0, 4);
                            if (s == "get_" || s == "set_")
                            {
                                s = methods[i].Name.Substring(4);
                                for (int j = 0; j < propInfos.Length; j++)
                                {
                                    if (propInfos[j].Name == s)
                                    {
                                        f = false;
                                        break;
                                    }
                                }
                            }
                        }
                        // add_ and remove_ accessors are matched against the events the same way;
                        // a remove_ name needs more than seven characters.
                        if (f && events != null)
                        {
                            if (methods[i].Name.Length > 4)
                            {
                                s = methods[i].Name.Substring(0, 4);
                                if (s == "add_")
                                {
                                    s = methods[i].Name.Substring(4);
                                    for (int j = 0; j < events.Length; j++)
                                    {
                                        if (events[j].Name == s)
                                        {
                                            f = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (f && (methods[i].Name.Length > 7))
                            {
                                s = methods[i].Name.Substring(0, 7);
                                if (s == "remove_")
                                {
                                    s = methods[i].Name.Substring(7);
                                    for (int j = 0; j < events.Length; j++)
                                    {
                                        if (events[j].Name == s)
                                        {
                                            f = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        
                        // The array grows by one per kept method, copying the first n entries, so
                        // the kept methods stay in GetMethods order.
                        if (f)
                        {
                            if (methodInfos == null)
                            {
                                methodInfos = new MethodInfo[1];
                            }
                            else
                            {
                                MethodInfo[] newMethodInfos = new MethodInfo[n + 1];
                                for (int j = 0; j < n; j++) newMethodInfos[j] = methodInfos[j];
                                methodInfos = newMethodInfos;
                            }
                            methodInfos[n] = methods[i];
                            n++;
                        }
                    }
                }
            }
            if (events != null)
            {
                int n;
                for (int i = 0; i < events.Length; i++)
                {
                    // Only events whose handler type is exactly EventHandler are listed; events of
                    // other delegate types are left out here, though AddEvent and DelEvent still
                    // reach them by name.
                    if (events[i].EventHandlerType.Equals(typeof(EventHandler)))
                    {
                        if (eventInfos == null)
                        {
                            eventInfos = new EventInfo[1];
                            n = 0;
                        }
                        else
                        {
                            // n is the current length, which is the slot the new event fills once
                            // the array has grown by one.
                            n = eventInfos.Length;
                            EventInfo[] newEventInfos = new EventInfo[n + 1];
                            for (int j = 0; j < n; j++) newEventInfos[j] = eventInfos[j];
                            eventInfos = newEventInfos;
                        }
                        eventInfos[n] = events[i];
                    }
                }
            }
        }
    }
}

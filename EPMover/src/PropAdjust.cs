/*
 * Holds a bounce mode as an editable, serializable property, together with a descriptor that lists
 * the five selectable modes and their display names. The value class passes every incoming value
 * through ToBounceType, which checks it against the descriptor's selection table and falls back to
 * Stop. The same table drives validity checks, display strings and selection-index lookups. Enums
 * for hit objects, sides and directions follow.
 */
namespace EPMover
{
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    public class PropBounceType : CyvoLix.clsProperty, ISerializable, ICloneable
    {
        public PropBounceType()
        {
            this.oValue = enmBounceType.Stop;
        }


        public PropBounceType(object p)
        {
            // Unlike setProperty, the constructor never rejects input: anything not in the
            // selection table becomes Stop.
            p = ToBounceType(p);
            this.oValue = p;
        }


        object ICloneable.Clone()
        {
            return this.Clone2();
        }


        public static enmBounceType ToBounceType(object p)
        {
            if (PropBounceTypeDesc.IsValidValue(p)) return (enmBounceType)p;

            return enmBounceType.Stop;
        }

        //==============================================
        // デシリアライズ/シリアライズ処理
        //----------------------------------------------
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            int v;

            // The value is normalized again before writing, so the stream only ever holds the int
            // of a listed mode.
            v = (int)ToBounceType(oValue);
            info.AddValue("d", v);
        }


        protected PropBounceType(SerializationInfo info, StreamingContext context)
        {
            int v = info.GetInt32("d");

            // An unknown stored number, for example 7, fails the table check and is restored as
            // Stop instead of throwing.
            oValue = ToBounceType(v);
        }


        public override bool setProperty(object oVal)
        {
            // Invalid input leaves the current value unchanged and returns false, so callers can
            // detect a rejected edit.
            if (PropBounceTypeDesc.IsValidValue(oVal))
            {
                this.oValue = ToBounceType(oVal);
                return true;
            }

            return false;
        }


        public override object getCoreValue()
        {
            return oValue;
        }


        public override string ToString()
        {
            return this.ToDispString();
        }


        public override string ToDispString()
        {
            return PropBounceTypeDesc.ToString(this.oValue);
        }
    }



    public class PropBounceTypeDesc : CyvoLix.clsPropertyDesc, ICloneable
    {
        /// <summary>
        /// This table is the single list of allowed modes; its order gives the indexes returned by
        /// SelectIndex.
        /// </summary>
        static CyvoLix.stPropertySelection[] selects = new CyvoLix.stPropertySelection[]
        {
            new CyvoLix.stPropertySelection{ sName="None", Value=enmBounceType.None},
            new CyvoLix.stPropertySelection{ sName="Stop", Value=enmBounceType.Stop},
            new CyvoLix.stPropertySelection{ sName="Reverse", Value=enmBounceType.Reverse},
            new CyvoLix.stPropertySelection{ sName="Bounce", Value=enmBounceType.Bounce},
            new CyvoLix.stPropertySelection{ sName="Random", Value=enmBounceType.Random}
        };



        public static string ToString(object v)
        {
            string sDisp;

            sDisp = "";

            // A castable value missing from the table leaves an empty display string; a failed
            // cast shows the exception message as the text.
            try
            {
                enmBounceType pt = (enmBounceType)v;

                for (int i = 0; i < selects.Length; i++)
                {
                    if ((enmBounceType)selects[i].Value == pt)
                    {
                        sDisp = selects[i].sName;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                sDisp = e.Message;
            }

            return sDisp;
        }


        object ICloneable.Clone()
        {
            return this.Clone2();
        }


        protected override void clsInit()
        {
            // The default property starts as Stop, taken from the parameterless PropBounceType
            // constructor.
            objProperty = new PropBounceType();
        }


        public PropBounceTypeDesc()
        {
        }


        public PropBounceTypeDesc(int idx, bool common, object sample) :
            base(idx, common, sample)
        {
        }


        public static bool IsValidValue(object x)
        {
            if (x == null) return false;

            bool ret = false;

            // A failed cast, such as a boxed string, is swallowed, so any non-mode input simply
            // reports false.
            try
            {
                enmBounceType m = (enmBounceType)x;

                for (int i = 0; i < selects.Length; i++)
                {
                    if ((enmBounceType)selects[i].Value == m)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            catch
            {
            }

            return ret;
        }

        public override int SelectIndex()
        {
            // The result is the value's position in the table, for example Bounce gives 3, or -1
            // when the value is not listed.
            enmBounceType p = (enmBounceType)this.objProperty.getValue();

            for (int i = 0; i < selects.Length; i++)
            {
                if ((enmBounceType)selects[i].Value == p)
                {
                    return i;
                }
            }

            return -1;
        }


        public override CyvoLix.stPropertySelection[] GetSelectionList()
        {
            return selects;
        }


        public override bool allowInPlaceEditing()
        {
            return false;
        }


        public override string ToDispString()
        {
            return ToString(objProperty.getCoreValue());
        }
    }


    public enum enmBounceType
    {
        /// <summary>
        /// Serialization stores these as ints (None=0 through Random=4), so reordering members
        /// changes the meaning of saved data.
        /// </summary>
        None, Stop, Reverse, Bounce, Random
    }

    public enum enmHitObject
    {
        Left, Top, Right, Bottom, Object
    }

    public enum enmHitSide
    {
        Left, Top, Right, Bottom
    }

    public enum enmHitType
    {
        /// <summary>
        /// The eight directions are listed in rotational order, each neighbour 45 degrees apart,
        /// starting from Right.
        /// </summary>
        Right, Right_Bottom, Bottom, Bottom_Left, Left, Left_Top, Top, Top_Right
    }

}

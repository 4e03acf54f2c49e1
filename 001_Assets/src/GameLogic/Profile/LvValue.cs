/*
 * Stores profile values as pairs: Logic holds the game-state value and Visual holds what is shown,
 * and Sync copies Logic over Visual. Each subclass supplies only two conversions, one from a raw
 * JSON value to T and one from T to an int for saving. Enums such as LockStatus and LevelStateType
 * are therefore stored as their integer values.
 */
using System.Collections.Generic;
using MiniJSON;

namespace GameLogic
{
    public class IntLvValue : LvValue<int>
    {
        public IntLvValue()
        {
        }

        protected override int ConvertFunc(object obj)
        {
            return obj.ConvertInt();
        }

        protected override int SerializeFunc(int obj)
        {
            return obj;
        }
    }

    public class LevelStateTypeLvValue : LvValue<LevelStateType>
    {
        public LevelStateTypeLvValue()
        {
        }

        public LevelStateTypeLvValue(LevelStateType levelStateType) : base(levelStateType)
        {
        }

        protected override LevelStateType ConvertFunc(object obj)
        {
            return (LevelStateType)obj.ConvertInt();
        }

        protected override int SerializeFunc(LevelStateType obj)
        {
            return (int)obj;
        }
    }

    public class LockStatusLvValue : LvValue<LockStatus>
    {
        public LockStatusLvValue()
        {
        }

        public LockStatusLvValue(LockStatus lockStatus) : base(lockStatus)
        {
        }

        protected override LockStatus ConvertFunc(object obj)
        {
            return (LockStatus)obj.ConvertInt();
        }

        protected override int SerializeFunc(LockStatus obj)
        {
            return (int)obj;
        }
    }

    public abstract class LvValue<T> : IDeserializable, ISerializable
    {
        private const string LogicParam = "logic";
        private const string VisualParam = "visual";

        public T Logic;
        public T Visual;

        protected abstract T ConvertFunc(object obj);
        protected abstract int SerializeFunc(T obj);

        /// <summary>
        /// The default constructor runs the subclass ConvertFunc on a boxed 0 from inside the base
        /// constructor. Each subclass therefore starts at whatever its conversion makes of 0, such
        /// as the enum member with value 0. Overrides must not rely on their own instance state,
        /// because the subclass constructor has not run yet.
        /// </summary>
        protected LvValue()
        {
            Logic = ConvertFunc(0);
            Visual = ConvertFunc(0);
        }

        protected LvValue(T value)
        {
            Logic = value;
            Visual = value;
        }

        public void Deserialize(Dictionary<string, object> dict)
        {
            // Logic and Visual are read under separate keys, so a saved pair keeps any difference
            // between them until Sync is called.
            MiniJsonHelper.Deserialize<T>(dict, ref Logic, LogicParam, ConvertFunc);
            MiniJsonHelper.Deserialize<T>(dict, ref Visual, VisualParam, ConvertFunc);
        }

        public void Serialize(Dictionary<string, object> dict)
        {
            dict.Add(LogicParam, Logic, SerializeFunc);
            dict.Add(VisualParam, Visual, SerializeFunc);
        }

        public void Sync()
        {
            Visual = Logic;
        }
    }
}

/*
 * Holds one level's saved progress: its two-part index, a state type and a score. Deserialize and
 * Serialize map the three fields to and from a dictionary under fixed keys, each through a
 * MiniJsonHelper converter for its type.
 */
using System.Collections.Generic;
using MiniJSON;

namespace GameLogic
{
    public class LevelState : IDeserializable, ISerializable
    {
        private const string LevelIndexParam = "levelIndex";
        private const string StateTypeParam = "stateType";
        private const string ScoreParam = "score";

        public Index2<LevelSet> LevelIndex;
        public LevelStateTypeLvValue StateType;
        public IntLvValue Score;

        /// <summary>
        /// Used when the fields are filled later by Deserialize.
        /// </summary>
        public LevelState()
        {
        }

        public LevelState(Index2<LevelSet> levelIndex, LevelStateType stateTypeLogic)
        {
            LevelIndex = levelIndex;
            StateType = new LevelStateTypeLvValue(stateTypeLogic);
            // A new level state starts with a fresh score value.
            Score = new IntLvValue();
        }

        public void Deserialize(Dictionary<string, object> dict)
        {
            dict.Deserialize(ref LevelIndex, LevelIndexParam, MiniJsonHelper.ConvertType<Index2<LevelSet>>);
            dict.Deserialize(ref StateType, StateTypeParam, MiniJsonHelper.ConvertType<LevelStateTypeLvValue>);
            dict.Deserialize(ref Score, ScoreParam, MiniJsonHelper.ConvertType<IntLvValue>);
        }

        public void Serialize(Dictionary<string, object> dict)
        {
            dict.Add(LevelIndexParam, LevelIndex, MiniJsonHelper.SerializeType<Index2<LevelSet>>);
            dict.Add(StateTypeParam, StateType, MiniJsonHelper.SerializeType<LevelStateTypeLvValue>);
            dict.Add(ScoreParam, Score, MiniJsonHelper.SerializeType<IntLvValue>);
        }
    }
}

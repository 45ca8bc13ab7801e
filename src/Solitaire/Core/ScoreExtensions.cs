/*
 * Extension methods that give named, by-reference access to the generic value and flag slots of a
 * Score. Each one returns a ref, so the caller can both read and assign through it: ss.Score() =
 * 120 stores 120 in Value1Int32, and ss.GameCompleted() = 1 sets Flag1.
 */
using static BrasaRix.Scores;

namespace Solitaire.Core
{
    public static class ScoreExtensions
    {
        public static ref int Score(this Score ss)
        {
            return ref ss.Value1Int32;
        }

        public static ref int GameTimeDeciSecs(this Score ss)
        {
            return ref ss.Value2Int32;
        }

        public static ref uint GameSeed(this Score ss)
        {
            return ref ss.Value3Uint32;
        }

        public static ref sbyte GameCompleted(this Score ss)
        {
            return ref ss.Flag1;
        }

        public static ref sbyte GameStartedWithSeed(this Score ss)
        {
            return ref ss.Flag2;
        }

        public static ref sbyte LastAddedFlag(this Score ss)
        {
            return ref ss.Flag3;
        }

        public static ref sbyte GameSpeedPlus1(this Score ss)
        {
            return ref ss.Flag4;
        }
    }
}

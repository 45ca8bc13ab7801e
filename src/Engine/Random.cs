/*
 * Wraps a RandomKit generator that supplies raw 32-bit values, and builds bounded integers, banded
 * floats, coin flips and signs from them. Every derived method draws through Unsigned, so one seed
 * fixes the whole sequence. RandomMain holds one shared Random and forwards each static call to
 * it, so all callers advance a single common sequence. Calling InitWithSeed again with the same
 * value replays that sequence, while Init reseeds it unpredictably.
 */
using System;
using System.Security.Cryptography;

namespace Engine
{
    public class Random
    {
        private bool _debugOn;
        private RandomKit _rk;

        /// <summary>
        /// Seeds from RandomKit.Randomseed, so each instance made this way starts on a different
        /// sequence.
        /// </summary>
        public Random()
        {
            _rk = new RandomKit();
            Init();
        }

        /// <summary>
        /// With the same seed, every method below returns the same sequence of results.
        /// </summary>
        public Random(uint seed)
        {
            _rk = new RandomKit();
            InitWithSeed(seed);
        }

        // Init with a random seed
        public void Init()
        {
            if (_debugOn)
            {
                Log.Info("Init with random seed.");
            }
            _rk.Randomseed();
        }

        // Init with seed
        public void InitWithSeed(uint seed)
        {
            if (_debugOn)
            {
                Log.Info("Init with seed: " + seed);
            }
            _rk.Seed(seed);
        }

        // Returns a 32 bit unsigned random number
        public uint Unsigned()
        {
            return _rk.Random();
        }

        // Returns a 31 bit signed random number
        public int Signed()
        {
            uint max = Int32.MaxValue;

            // The modulus is Int32.MaxValue - 1 = 2147483646, so results run from 0 to 2147483645
            // and are never negative. Number and Bool rely on that.
            return (int)(Unsigned() % (max - 1));
        }

        /// <summary>
        /// Returns a value in [0, |num|) whose step depends on the band num falls in. For example,
        /// num = 0.5 gives max = 5000 and results from 0.0000 to 0.4999 in steps of 0.0001, while
        /// num = 250 reaches the last band and gives whole numbers 0..249. A num smaller than one
        /// step of its band truncates max to 0 and returns 0 before the modulus runs. With sign
        /// set, a second draw negates the result half the time.
        /// </summary>
        public float Float(float num, bool sign)
        {
            int max;
            float res = 0.0f;

            if (num < 0.0f)
            {
                num = -num;
            }

            if (num < 0.01f)
            {
                max = (int)(num * 1000000.0f);
                if (max == 0)
                {
                    return 0.0f;
                }
                res = (float)((float)(Unsigned() % max) * 0.000001);
            }
            else if (num < 0.1f)
            {
                max = (int)(num * 100000.0f);
                if (max == 0)
                {
                    return 0.0f;
                }
                res = (float)((float)(Unsigned() % max) * 0.00001);
            }
            else if (num < 1.0f)
            {
                max = (int)((float)num * 10000.0f);
                if (max == 0)
                {
                    return 0.0f;
                }
                res = (float)((Unsigned() % max) * 0.0001f);
            }
            else if (num < 10.0f)
            {
                max = (int)((float)num * 1000.0f);
                if (max == 0)
                {
                    return 0.0f;
                }
                res = (Unsigned() % max) * 0.001f;
            }
            else if (num < 100.0f)
            {
                max = (int)((float)num * 100.0f);
                if (max == 0)
                {
                    return 0.0f;
                }
                res = (Unsigned() % max) * 0.01f;
            }
            else
            {
                max = (int)num;
                if (max == 0)
                {
                    return 0.0f;
                }
                res = (Unsigned() % max);
            }

            // This check only writes to the log; the value is still returned.
            if ((res < 0.0f) || (res >= num))
            {
                Log.Error("Function not working properly");
            }

            if (sign)
            {
                if ((Unsigned() % 2) == 0)
                {
                    res = -res;
                }
            }

            return res;
        }

        // Returns -1 or 1
        public sbyte Sign()
        {
            // Unsigned % 2 is 0 or 1, and times 2 minus 1 maps these to -1 or 1.
            return (sbyte)((Unsigned() % 2) * 2 - 1);
        }

        /// <summary>
        /// True with probability chance/(chance+1), because it is false only when the draw modulo
        /// chance+1 is 0. Chance(1) is a coin flip and Chance(3) is true 3 times in 4. Any value
        /// below 1 always gives false.
        /// </summary>
        public bool Chance(int chance)
        {
            if (chance < 1)
            {
                return false;
            }

            return ((Unsigned() % (chance + 1)) > 0);
        }


        public float Range(int min, int max, bool sign)
        {
            // An empty or reversed range returns min itself, negated half the time when sign is
            // set.
            if (min >= max)
            {
                if (sign)
                {
                    if (Chance(1))
                    {
                        return min;
                    }
                    else
                    {
                        return -min;
                    }
                }
                else
                {
                    return min;
                }
            }
            else
            {
                // Number(max - min) lies in 0..max-min-1, so the result is in [min, max); min 5
                // and max 8 give 5, 6 or 7. The int becomes a float on return.
                int res = Number(max - min) + min;

                if (sign)
                {
                    if (Chance(1))
                    {
                        res = -res;
                    }
                }

                return res;
            }
        }
        public float RangeFloat(float min, float max, bool sign)
        {
            if (min >= max)
            {
                if (sign)
                {
                    if (Chance(1))
                    {
                        return min;
                    }
                    else
                    {
                        return -min;
                    }
                }
                else
                {
                    return min;
                }
            }
            else
            {
                // Float(max - min, false) lies below max - min, using the step of that width's
                // band, so the result is in [min, max) before the optional sign flip.
                float res = Float(max - min, false) + min;

                if (sign)
                {
                    if (Chance(1))
                    {
                        res = -res;
                    }
                }

                return res;
            }
        }

        public int Number(int max)
        {
            // Signed is never negative, so for a positive max the result is in 0..max-1. A max of
            // 0 throws DivideByZeroException.
            return Signed() % max;
        }

        public uint UnsignedNumber(uint max)
        {
            // A max of 0 throws DivideByZeroException here too.
            return Unsigned() % max;
        }
    }

    public static class RandomMain
    {
        /// <summary>
        /// Built with the random-seed constructor when RandomMain is first used. Call InitWithSeed
        /// to get a repeatable run.
        /// </summary>
        private static Random _random = new Random();

        public static void Init()
        {
            _random.Init();
        }

        public static void InitWithSeed(uint seed)
        {
            _random.InitWithSeed(seed);
        }
        public static uint Unsigned()
        {
            return _random.Unsigned();
        }

        public static int Signed()
        {
            return _random.Signed();
        }

        public static float Float(float num, bool sign)
        {
            return _random.Float(num, sign);
        }

        public static sbyte Sign()
        {
            return _random.Sign();
        }

        public static bool Chance(int chance)
        {
            return _random.Chance(chance);
        }

        public static float Range(int min, int max, bool sign)
        {
            return _random.Range(min, max, sign);
        }

        public static float RangeFloat(float min, float max, bool sign)
        {
            return _random.RangeFloat(min, max, sign);
        }

        public static int Number(int max)
        {
            return _random.Number(max);
        }

        public static uint UnsignedNumber(uint max)
        {
            return _random.UnsignedNumber(max);
        }

        public static bool Bool()
        {
            // Number(2) is 0 or 1, so this is a fair coin flip.
            return Number(2) == 1;
        }
    }
}

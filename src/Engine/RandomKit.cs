using System;
using System.Security.Cryptography;

namespace Engine
{
    /// <summary>
    /// Mersenne Twister (MT19937) generator: 624 words of state and a block of 624 outputs per
    /// regeneration.
    /// </summary>
    class RandomKit
    {

        //
        // Constants used in the original C implementation
        //
        const int STATE_LEN = 624;
        const int N = 624;
        const int M = 397;
        const uint MATRIX_A = 0x9908b0dfu;
        const uint UPPER_MASK = 0x80000000u;
        const uint LOWER_MASK = 0x7fffffffu;



        // Holds the state of the RandomKit
        // This is the internal equivilant of rk_state
        State _state = new State
        {
            Key = new uint[STATE_LEN],
            Pos = 0,
            HasGauss = false,
            Gauss = 0.0
        };

        //
        // Initializes the internal state with the given seed
        //
        public void Seed(uint seed)
        {
            RkSeed(seed, ref _state);
        }

        //
        // Initializes the internal state from the cryptographic
        // random number generator
        //

        public void Randomseed()
        {
            RkRandomseed(ref _state);
        }


        //
        // Generates the internal 32 bit random number
        //
        public uint Random()
        {
            return RkRandom(ref _state);
        }

        //
        // Seeds the 624 state words based on the seed value
        //
        // Equivilent to rk_seed
        //
        void RkSeed(uint seed, ref State state)
        {
            seed = (uint)(seed & 0xffffffffUL);

            for (ulong pos = 0; pos < N; pos++)
            {
                state.Key[pos] = seed;
                // Standard MT19937 initialisation. Each word is derived from the previous word and
                // its index, computed in 64 bits and truncated to 32.
                seed = (uint)((1812433253UL * (seed ^ (seed >> 30)) + pos + 1) & 0xffffffffUL);
            }
            // Pos = N forces the first Random call to regenerate the whole block before any
            // output.
            state.Pos = N;
            state.HasGauss = false;
        }

        //
        // Hashes a 32 bit key
        //
        uint RkHash(uint key)
        {
            key += ~(key << 15);
            key ^= (key >> 10);
            key += (key << 3);
            key ^= (key >> 6);
            key += ~(key << 11);
            key ^= (key >> 16);
            return key;
        }

        //
        // Seeds from the cryptographic randomness source
        //
        // Equivilent to rk_randomseed
        void RkRandomseed(ref State state)
        {
            RkDevfill(state.Key);
            // Setting the top bit of Key[0] ensures the state is never all zero, which would make
            // every output zero.
            state.Key[0] |= 0x80000000U;

            state.Pos = N;
            state.HasGauss = false;
        }

        // Generates a 32 bit random integer from the current state
        //
        // Equivilent to rk_random
        uint RkRandom(ref State state)
        {
            uint y;

            // All 624 words have been consumed, so the block is regenerated in place.
            if (state.Pos == N)
            {
                int i = 0;
                // For i < 227, i + M still reads words that have not been regenerated in this
                // pass.
                for (; i < N - M; i++)
                {
                    y = (state.Key[i] & UPPER_MASK) | (state.Key[i + 1] & LOWER_MASK);
                    // -(y & 1) & MATRIX_A is MATRIX_A when y is odd and 0 otherwise, which avoids
                    // a branch.
                    state.Key[i] = (uint)(state.Key[i + M] ^ (y >> 1) ^ (-(int)(y & 1UL) &
                        (long)MATRIX_A));
                }
                // i + (M - N) is i - 227, which reads words already regenerated in this pass.
                for (; i < N - 1; i++)
                {
                    y = (state.Key[i] & UPPER_MASK) | (state.Key[i + 1] & LOWER_MASK);
                    state.Key[i] = (uint)(state.Key[i + (M - N)] ^ (y >> 1) ^ (-(int)(y & 1UL) &
                        (long)MATRIX_A));
                }
                // The last word wraps around and pairs with Key[0].
                y = (state.Key[N - 1] & UPPER_MASK) | (state.Key[0] & LOWER_MASK);
                state.Key[N - 1] = (uint)(state.Key[M - 1] ^ (y >> 1) ^
                        (-((int)y & 1) & MATRIX_A));
                state.Pos = 0;
            }
            y = state.Key[state.Pos++];

            // Tempering scrambles the output bits only; the stored state word is unchanged.
            y ^= (y >> 11);
            y ^= (y << 7) & 0x9d2c5680u;
            y ^= (y << 15) & 0xefc60000u;
            y ^= (y >> 18);

            return y;
        }

        // Random 31 bit integer (sign bit excluded)
        //
        // Equivilent to rk_long
        int RkLong(ref State state)
        {
            return (int)(RkUlong(ref state) >> 1);
        }

        // Returns the value from rk_random
        // Equivilent of rk_ulong
        uint RkUlong(ref State state)
        {
            return RkRandom(ref state);
        }

        // Bounded integer at max
        uint RkInterval(uint max, ref State state)
        {
            uint mask = max;
            uint value;

            if (max == 0)
            {
                return 0;
            }

            // Smallest bit mask covering max
            mask |= mask >> 1;
            mask |= mask >> 2;
            mask |= mask >> 4;
            mask |= mask >> 8;
            mask |= mask >> 16;

            // Retry loop/rejection method. No bias
            do
            {
                value = RkUlong(ref state) & mask;
            } while (value > max);

            return value;
        }

        // Bounded 53 bit random double
        //
        // Equivilent to rk_double
        double RkDouble(ref State state)
        {
            uint a = RkRandom(ref state) >> 5;
            int b = (int)(RkRandom(ref state) >> 6);
            // Combines 27 bits and 26 bits as a * 2^26 + b, then divides by 2^53 to give a double
            // in [0, 1).
            return ((int)(a) * 67108864.0 + b) / 9007199254740992.0;
        }

        //
        // Fills the buffer from the random state
        // buffer :: Values to be filled
        // state :: Position
        //
        // Equivilent to rk_fill
        void RkFill(uint[] buffer, ref State state)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                uint random = RkRandom(ref state);
                byte[] halves = new byte[4]
                {
                    (byte)(random & 255),
                    (byte)((random >> 8) & 255),
                    (byte)((random >> 16) & 255),
                    (byte)((random >> 24) & 255)
                };

                buffer[i] = BitConverter.ToUInt32(halves, 0);
            }
        }

        // The cryptographic RNG used as our seed source
        static private RNGCryptoServiceProvider _rng = new RNGCryptoServiceProvider();

        //
        // Fills the buffer from the cryptographic random source
        // buffer :: Values to be filled
        //
        // Equivilent to rk_devfill
        void RkDevfill(uint[] buffer)
        {
            // Four bytes per state word. BitConverter reads them in platform byte order.
            byte[] bytes = new byte[4 * buffer.Length];

            _rng.GetBytes(bytes);

            // Store the bytes into the reference buffer
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = BitConverter.ToUInt32(bytes, i * 4);
            }
        }

        // Equivilent to rk_altfill
        void RkAltfill(uint[] buffer, ref State state)
        {
            RkDevfill(buffer);
            RkFill(buffer, ref state);
        }

        // Gaussian distributed numbers
        // Equivilent to rk_gauss
        double RkGauss(ref State state)
        {
            // The polar method yields two values per accepted pair. The second is cached and
            // returned by the next call.
            if (state.HasGauss)
            {
                // Discard our Gauss, as we've already used it
                state.HasGauss = false;
                return state.Gauss;
            }
            else
            {
                double f, x1, x2, r2;
                // Generate values within unit circle within -1 - 1 (not including -1)
                do
                {
                    x1 = 2.0 * RkDouble(ref state) - 1.0;
                    x2 = 2.0 * RkDouble(ref state) - 1.0;
                    r2 = x1 * x1 + x2 * x2;
                } while (r2 >= 1.0 || r2 == 0.0);

                // Normalise the random variable with the box muller methhod
                f = System.Math.Sqrt(-2.0 * System.Math.Log(r2) / r2);
                //Sets our previous Gaussian
                state.HasGauss = true;
                //Saves our Gaussian
                state.Gauss = f * x1;
                return f * x2;
            }
        }

        //
        // The internal state of the RK.
        //

        struct State
        {
            public uint[] Key;
            public int Pos;
            public bool HasGauss;
            public double Gauss;
        }
    }
}

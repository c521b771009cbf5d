/*
 * Shared random source that seeds itself with a default Random on first use unless Seed was
 * called; NextNumber() returns 0 to 65535 and NextNumber(ceiling) returns 0 to ceiling-1.
 */
using System;

namespace PelvoTro
{
    static class RandomNumbers
    {
        private static Random r;
        
        static internal int NextNumber()
        {
            if (r == null) Seed();
            return r.Next(65536);
        }

        static internal int NextNumber(int ceiling)
        {
            if (r == null) Seed();
            return r.Next(ceiling);
        }

        static internal void Seed() { r = new Random(); }

        static internal void Seed(int seed) { r = new Random(seed); }
    }
}

/*
 * Wraps a single unsigned 32-bit integer in a struct named size_t.
 */
using System;

namespace FFmpeg.AutoGen
{
    public struct size_t
    {
        public UInt32 value;
    }
}

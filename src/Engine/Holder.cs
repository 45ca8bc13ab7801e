using System;
using System.Reflection;

namespace Engine
{
    // simple class to hold any type in an reference type
    // no longer need ref or out parameters

    /// <summary>
    /// Base Holder Class
    /// </summary>
    public class Holder<T>
    {
        /// <summary>
        /// The single shared slot. Every holder reference sees the same value, so a callee can
        /// write back through it without ref or out parameters.
        /// </summary>
        private T _value;

        /// <summary>
        /// Holder Class Constructor
        /// </summary>
        /// <param name="value">The value to store in the holder</param>
        public Holder(T value)
        {
            // For a struct T the value is copied in, and later changes to the caller's variable
            // are not seen. For a class T the holder shares the same object.
            _value = value;
        }

        /// <summary>
        /// Accessor for the T value
        /// </summary>
        public T Value
        {
            // When T is a struct this returns a copy, so changing a field of the result does not
            // change the stored value.
            get => _value;
            // Replace the whole value through this setter. Everyone holding this Holder reference
            // sees the new value at once.
            set => _value = value;
        }

        /// <summary>
        /// Convert the holder to a string value
        /// </summary>
        /// <returns>The string representation of the holder content</returns>
        public override string ToString()
        {
            // Requires a non-null value. StringHolder built with its default argument holds null
            // here, and so does any other class T stored as null.
            return _value.ToString();
        }

        /// <summary>
        /// Implicit Conversion from Holder to T
        /// </summary>
        /// <param name="h">The Holder</param>
        public static implicit operator T(Holder<T> h) { return h._value; }
    }

    // convenience classes

    /// <summary>
    /// Special holder class for booleans
    /// </summary>
    [Obfuscation]
    public class BoolHolder : Holder<bool>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public BoolHolder(bool value = default) : base(value) { }
    }

    /// <summary>
    /// Special holder class for signed bytes
    /// </summary>
    [Obfuscation]
    public class SByteHolder : Holder<sbyte>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public SByteHolder(sbyte value = default) : base(value) { }
    }

    /// <summary>
    /// Special holder class for unsigned bytes
    /// </summary>
    [Obfuscation]
    public class ByteHolder : Holder<byte>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public ByteHolder(byte value = default) : base(value) { }
    }


    /// <summary>
    /// Special holder class for signed 32-bit integers
    /// </summary>
    [Obfuscation]
    public class IntHolder : Holder<int>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public IntHolder(int value = 0) : base(value) { }
    }


    /// <summary>
    /// Special holder class for unsigned 32-bit integers
    /// </summary>
    [Obfuscation]
    public class UIntHolder : Holder<uint>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public UIntHolder(uint value = 0) : base(value) { }
    }


    /// <summary>
    /// Special holder class for signed 16-bit integers
    /// </summary>
    [Obfuscation]
    public class ShortHolder : Holder<short>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public ShortHolder(short value = 0) : base(value) { }
    }


    /// <summary>
    /// Special holder class for unsigned 16-bit integers
    /// </summary>
    [Obfuscation]
    public class UShortHolder : Holder<ushort>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public UShortHolder(ushort value = 0) : base(value) { }
    }


    /// <summary>
    /// Special holder class for signed 64-bit integers
    /// </summary>
    [Obfuscation]
    public class LongHolder : Holder<long>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public LongHolder(long value = 0) : base(value) { }
    }


    /// <summary>
    /// Special holder class for unsigned 64-bit integers
    /// </summary>
    [Obfuscation]
    public class ULongHolder : Holder<ulong>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public ULongHolder(ulong value = 0) : base(value) { }
    }


    /// <summary>
    /// Special holder class for single-precision floats
    /// </summary>
    [Obfuscation]
    public class FloatHolder : Holder<float>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public FloatHolder(float value = 0) : base(value) { }
    }


    /// <summary>
    /// Special holder class for double-precision floats
    /// </summary>
    [Obfuscation]
    public class DoubleHolder : Holder<double>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public DoubleHolder(double value = 0) : base(value) { }
    }

    /// <summary>
    /// Special holder class for a ColourRGB
    /// </summary>
    [Obfuscation]
    public class ColourRGBHolder : Holder<ColourRGB>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public ColourRGBHolder(ColourRGB value = default) : base(value) { }
    }

    /// <summary>
    /// Special holder class for a ColourRGBA
    /// </summary>
    [Obfuscation]
    public class ColourRGBAHolder : Holder<ColourRGBA>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public ColourRGBAHolder(ColourRGBA value = default) : base(value) { }
    }

    /// <summary>
    /// Special holder class for a string
    /// </summary>
    [Obfuscation]
    public class StringHolder : Holder<string>
    {
        /// <summary>
        /// Constructor of the the holder
        /// </summary>
        /// <param name="value">The initial value</param>
        public StringHolder(string value = default) : base(value) { }
    }
}

namespace Engine
{
	/// <summary>
	/// A bool stored in exactly one byte, so structs holding it keep a fixed binary size.
	/// </summary>
	public struct BoolOneByte
	{
		public byte Value;

		public static implicit operator bool(BoolOneByte b) { return b.Value != 0; }

		public static implicit operator BoolOneByte(bool b) { return new BoolOneByte { Value = (byte)(b ? 1 : 0) }; }

		public static explicit operator BoolOneByte(byte b) { return new BoolOneByte { Value = b }; }

		public override string ToString() { return ((bool)this).ToString(); }
	}
}

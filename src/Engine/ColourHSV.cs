namespace Engine
{
	/// <summary>
	/// Hue in degrees (0..360), saturation and value in 0..1.
	/// </summary>
	public struct ColourHSV
	{
		public float H;
		public float S;
		public float V;

		public ColourHSV(float h, float s, float v)
		{
			H = h;
			S = s;
			V = v;
		}

		public void CopyFrom(in ColourHSV col)
		{
			H = col.H;
			S = col.S;
			V = col.V;
		}

		public bool Is(in ColourHSV col) { return H == col.H && S == col.S && V == col.V; }
	}
}
